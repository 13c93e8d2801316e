// The game's WJ helpers: objects and components found below a parent, prefabs from Resources, random
// numbers, a guard against repeated clicks, today's date, screenshots written to real files, the game's
// message box (MessageBox, with an OK button), and the platform services (ads, purchases, reward
// videos, share, e-mail, rating, events...), handed on to the platform (PlatformServices).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Most members forward to PlatformServices, either as typed calls (Purchase, Restore, reward-video
/// state) or as named commands through Call and Ask with their arguments passed on. The rest keep
/// two pieces of state of their own: click times per key for CanClick, and the last screenshot,
/// which GetLastScreenshotTexture2D captures on demand and the save methods write as PNG into the
/// temporary folder unless another path is given.
/// </summary>
public static class WJUtils
{
	public delegate void OnActionCallbackDelegate(int callbackTag, string callbackValue);

	public enum ChartboostLocation { LevelComplete }

	/// <summary>
	/// Key to the realtimeSinceStartup of its last accepted click; entries are only ever added or
	/// overwritten.
	/// </summary>
	static readonly Dictionary<string, float> s_LastClicks = new Dictionary<string, float>();
	/// <summary>
	/// Null until a capture or CaptureScreenFromFile; ReleaseLastScreenshot sets it back to null so
	/// the next read captures again.
	/// </summary>
	static Texture2D s_LastScreenshot;

	/// <summary>A reward video closed: (lock key, 1 when rewarded).</summary>
	public static event Action<string, int> OnGetFreeRewardVideoClose
	{
		// Handlers attach straight to PlatformServices.RewardVideoClosed, so removing one needs
		// the same delegate that was added.
		add { PlatformServices.RewardVideoClosed += value; }
		remove { PlatformServices.RewardVideoClosed -= value; }
	}

	public static GameObject FindGameObjectByName(GameObject parent, string name)
	{
		if (parent == null) return null;
		Transform t = parent.transform.Find(name);
		return t != null ? t.gameObject : null;
	}

	/// <summary>The nearest object of that name below the parent, inactive ones too; else what Transform.Find gives (a placeholder under a placeholder).</summary>
	public static GameObject FindGameObjectByNameInAllChildren(GameObject parent, string name)
	{
		if (parent == null) return null;
		// Breadth-first: each level of children is checked before any deeper one, so of two
		// matches the shallower wins; iterating a Transform includes inactive children.
		Queue<Transform> open = new Queue<Transform>();
		open.Enqueue(parent.transform);
		while (open.Count > 0)
		{
			foreach (Transform child in open.Dequeue())
			{
				if (child.name == name) return child.gameObject;
				open.Enqueue(child);
			}
		}
		// Reached only when no descendant has exactly this name; Transform.Find can still resolve
		// a path such as "a/b" from the direct children.
		return FindGameObjectByName(parent, name);
	}

	public static T FindComponent<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = FindGameObjectByNameInAllChildren(parent, name);
		return go != null ? go.GetComponent<T>() : null;
	}

	public static GameObject InstantiatePrefab(string path, GameObject parent = null)
	{
		GameObject prefab = Resources.Load<GameObject>(path);
		if (prefab == null) return null;
		// False keeps the prefab's local position, rotation and scale under the new parent instead
		// of its world ones; with no parent the copy sits at the scene root.
		return UnityEngine.Object.Instantiate(prefab, parent != null ? parent.transform : null, false);
	}

	/// <summary>
	/// The int Range excludes max: RandomInt(3) gives 0, 1 or 2.
	/// </summary>
	public static int RandomInt(int max) { return UnityEngine.Random.Range(0, max); }

	/// <summary>False when the same key was clicked less than the given seconds ago.</summary>
	public static bool CanClick(string key, float seconds = 0.5f)
	{
		float now = Time.realtimeSinceStartup;
		float last;
		// With the default 0.5 s, clicks at 10.0 and 10.3 give true then false; a refused click
		// leaves the stored time, so one at 10.6 passes.
		if (s_LastClicks.TryGetValue(key, out last) && now - last < seconds) return false;
		s_LastClicks[key] = now;
		return true;
	}

	public static string GetSystemYMD() { return DateTime.Now.ToString("yyyyMMdd"); }

	/// <summary>
	/// 160 dpi is one pixel per dp: at 320 dpi, (10, 20) dp becomes (20, 40) pixels; Screen.dpi is
	/// 0 when unknown, which gives zero.
	/// </summary>
	public static Vector2 Dp2Pixel(Vector2 dp) { return dp * (Screen.dpi / 160f); }

	public static string GetThisAppVerName() { return Application.version; }

	public static string GetTemporaryFolderPath() { return Application.temporaryCachePath + "/"; }

	// ---- screenshots ----

	public static Texture2D ClipCaptureScreenTexture(int x, int y, int width, int height)
	{
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		// Reads from the active render target (the screen when none is set), with x and y counted
		// from its bottom-left corner.
		tex.ReadPixels(new Rect(x, y, width, height), 0, 0);
		tex.Apply();
		return tex;
	}

	/// <summary>The last screenshot; the screen is captured when there is none.</summary>
	public static Texture2D GetLastScreenshotTexture2D()
	{
		if (s_LastScreenshot == null) s_LastScreenshot = ClipCaptureScreenTexture(0, 0, Screen.width, Screen.height);
		return s_LastScreenshot;
	}

	public static void CaptureScreenFromFile(string path) { s_LastScreenshot = GameUtils.GetTexture(path); }

	public static void ReleaseLastScreenshot() { s_LastScreenshot = null; }

	public static string SaveLastScreenshot(bool captureNow) { return SaveLastScreenshot(GetTemporaryFolderPath() + "screenshot.png", captureNow); }

	public static string SaveLastScreenshot(string path, bool captureNow)
	{
		// Dropping the cached texture makes the read below capture the screen afresh.
		if (captureNow) s_LastScreenshot = null;
		SaveTextureToDisk(GetLastScreenshotTexture2D(), path);
		return path;
	}

	public static void SaveTextureToDisk(Texture2D texture, string path) { File.WriteAllBytes(path, texture.EncodeToPNG()); }

	/// <summary>
	/// The screenshot is first written to screenshot.png in the temporary folder, and that file's
	/// path goes to the platform with the album name.
	/// </summary>
	public static void SaveLastScreenshotToSystemAlbum(string album) { PlatformServices.Call("SaveLastScreenshotToSystemAlbum", album, SaveLastScreenshot(false)); }

	// ---- platform services ----

	public static void InAppPurchase(int tag, string iapId, OnActionCallbackDelegate callback)
	{
		// The callback is rewrapped as Action<int, string> on the same target; a null callback
		// stays null.
		PlatformServices.Purchase(tag, iapId, callback == null ? null : new Action<int, string>(callback));
	}

	public static void InAppRestore(int tag, OnActionCallbackDelegate callback)
	{
		PlatformServices.Restore(tag, callback == null ? null : new Action<int, string>(callback));
	}

	public static bool IsGetFreeRewardVideoReady(bool load, string lockKey) { return PlatformServices.Ask("IsGetFreeRewardVideoReady", load, lockKey); }
	public static void PlayGetFreeRewardVideo(string lockKey, bool showLoading) { PlatformServices.PlayRewardVideo(lockKey); }
	public static string GetLastRewardVideoLockKey() { return PlatformServices.LastRewardVideoKey; }
	public static bool IsGetFreeUnlocked(string lockKey) { return PlatformServices.IsGetFreeUnlocked(lockKey); }
	public static void SetGetFreeUnlocked(string lockKey, bool unlocked) { PlatformServices.SetGetFreeUnlocked(lockKey, unlocked); }

	public static bool IsAdsVisible() { return PlatformServices.Ask("IsAdsVisible"); }
	public static void HideAds() { PlatformServices.Call("HideAds"); }
	public static void ShowChartboostOnPlayButton() { PlatformServices.Call("ShowChartboostOnPlayButton"); }
	public static bool IsMoreGameEnabled() { return PlatformServices.Ask("IsMoreGameEnabled"); }
	public static void ShowMoreGameDialog(string appId, string url) { PlatformServices.Call("ShowMoreGameDialog", appId, url); }

	public static void ShowMoreGameButton(int x, int y, int width, int height, string appId, string url, char style, bool animated)
	{
		PlatformServices.Call("ShowMoreGameButton", x, y, width, height, appId, url, style, animated);
	}

	public static void HideMoreGameButton() { PlatformServices.Call("HideMoreGameButton"); }
	public static void ShowHuaweiSignInButton() { PlatformServices.Call("ShowHuaweiSignInButton"); }
	public static void HideHuaweiSignInButton() { PlatformServices.Call("HideHuaweiSignInButton"); }
	public static void ShowForParentDialog(string appId, string url) { PlatformServices.Call("ShowForParentDialog", appId, url); }
	public static void GameCenterShowLeaderBoard() { PlatformServices.Call("GameCenterShowLeaderBoard"); }
	public static void RegisterNotification() { PlatformServices.Call("RegisterNotification"); }
	public static void OpenURL(string url) { PlatformServices.Call("OpenURL", url); }
	public static void PromptForRating(string title, string message, string url) { PlatformServices.Call("PromptForRating", title, message, url); }
	public static void SendEMail(string mail) { PlatformServices.Call("SendEMail", mail); }
	public static void SharePhoto(string path, string text, string appId) { PlatformServices.Call("SharePhoto", path, text, appId); }
	public static void UmengEvent(string eventId, string value = null) { PlatformServices.Call("UmengEvent", eventId, value); }
	/// <summary>
	/// Only the OK button is asked for, passed as the Result value cast to int.
	/// </summary>
	public static void ShowMessageBox(string text) { MessageBox.Popup(text, (int)MessageBox.Result.OK); }
}
