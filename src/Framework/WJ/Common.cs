// The game's common helpers: named sounds ("Common:button1", "BGM:001"...) played through WJSound2D
// from the clip of that path in Resources ("Common/button1"), prefabs instantiated under a parent,
// and the purchase and get-free questions, answered from the store items (StoreTemplate) and the
// platform (PlatformServices).
using System;
using DG.Tweening;
using UnityEngine;

public static class Common
{
	static int s_BackgroundId;

	static string ClipPath(string soundKey) { return soundKey.Replace(':', '/'); }

	/// <summary>Plays a named sound; with single, not while it already plays. Returns the effect's id for WJSound2D.FindEffect.</summary>
	public static int PlaySoundEffect(string soundKey, float delay = 0f, bool loop = false, float volume = 1f, bool single = false, Action onFinished = null)
	{
		if (single && IsPlaySoundEffect(soundKey)) return 0;
		return WJSound2D.PlayEffect(ClipPath(soundKey), loop, volume, delay, onFinished);
	}

	public static bool IsPlaySoundEffect(string soundKey) { return WJSound2D.FindEffect(ClipPath(soundKey)) != null; }

	public static void StopSoundEffect(string soundKey) { WJSound2D.StopEffect(ClipPath(soundKey)); }

	/// <summary>The background music: one looping sound at a time.</summary>
	public static void PlayBackground(string soundKey, float volume)
	{
		WJSound2D.StopEffect(s_BackgroundId);
		s_BackgroundId = PlaySoundEffect(soundKey, 0f, true, volume);
	}

	public static void playSoundFadeIn(string soundKey, bool loop, float duration)
	{
		AudioSource source = WJSound2D.FindEffect(PlaySoundEffect(soundKey, 0f, loop, 0f)).Source;
		DOTween.To(() => source.volume, v => source.volume = v, 1f, duration);
	}

	public static void stopSoundFadeOut(string soundKey, float duration)
	{
		WJSound2D.PlayingEffectInfo info = WJSound2D.FindEffect(ClipPath(soundKey));
		if (info == null) return;
		DOTween.To(() => info.Source.volume, v => info.Source.volume = v, 0f, duration).OnComplete(() => WJSound2D.StopEffect(info.Id));
	}

	/// <summary>A Resources prefab instantiated under the parent; with resetTransform, at the parent's origin, unrotated and unscaled.</summary>
	public static GameObject InstantiateDump(string path, GameObject parent, bool resetTransform = false)
	{
		GameObject go = WJUtils.InstantiatePrefab(path, parent);
		if (go != null && resetTransform)
		{
			GameUtils.ResetTransform(go);
		}
		return go;
	}

	// ---- purchases and get-free ----

	static bool IsStoreItemPurchased(string storeKey)
	{
		StoreTemplate st = StoreTemplate.Tem(storeKey);
		return st != null && PlatformServices.IsPurchased(st.IapId);
	}

	/// <summary>The full version ("full") is bought.</summary>
	public static bool IsInAppPurchased() { return IsStoreItemPurchased("full"); }
	public static bool IsItemPurchased() { return IsInAppPurchased() || IsStoreItemPurchased("itempack"); }
	public static bool IsGamePurchased() { return IsInAppPurchased() || IsStoreItemPurchased("gamepack"); }
	public static bool IsDressPurchased() { return IsInAppPurchased() || IsStoreItemPurchased("dress"); }
	public static bool IsAdsRemoved() { return IsInAppPurchased() || IsStoreItemPurchased("noads"); }
	public static bool isInAppPurchasedByKey(string storeKey) { return IsInAppPurchased() || IsStoreItemPurchased(storeKey); }

	public static string GetProductPriceByIapId(string iapId) { return PlatformServices.GetPrice(iapId); }

	public static bool isGameGetFreeEnable() { return PlatformServices.Ask("isGameGetFreeEnable"); }
	public static bool isGetFreeUnlocked(string lockKey) { return WJUtils.IsGetFreeUnlocked(lockKey); }

	public static void ShowChartBoost(bool gameOver, bool canGoStore, WJUtils.ChartboostLocation location) { PlatformServices.Call("ShowChartBoost", gameOver, canGoStore, location); }
	public static void ShowAdsLastPos() { PlatformServices.Call("ShowAdsLastPos"); }
	public static void ShowFirstTimeRate() { PlatformServices.Call("ShowFirstTimeRate"); }
}
