// Stand-in for the platform services behind the game's WJUtils and Common (the native SDK of ads,
// in-app purchase, reward videos, sign-in, Chartboost, more-games, share, e-mail, rating, Umeng
// events, notifications, the for-parents dialog, game center and OpenURL): none of them is here.
// Each call is logged and nothing is shown; the answers are those of a build without the services:
// nothing purchased, no price, no reward video ready, no ads or buttons visible. A purchase or a
// restore never succeeds, and no reward video closes by itself. Only a test's own call
// (MarkPurchased, WatchRewardVideo) marks a product purchased or a video watched; it then fires
// the callbacks the game listens to.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PlatformServices
{
	static readonly HashSet<string> s_Purchased = new HashSet<string>();
	static readonly HashSet<string> s_GetFreeUnlocked = new HashSet<string>();
	static readonly List<(string productId, int tag, Action<int, string> callback)> s_PendingPurchases = new List<(string, int, Action<int, string>)>();
	static string s_LastRewardVideoKey = string.Empty;

	/// <summary>A reward video closed: (lock key, 1 when rewarded).</summary>
	public static event Action<string, int> RewardVideoClosed;

	static PlatformServices()
	{
		EngineLoop.OnReset += () =>
		{
			s_Purchased.Clear();
			s_GetFreeUnlocked.Clear();
			s_PendingPurchases.Clear();
			s_LastRewardVideoKey = string.Empty;
			RewardVideoClosed = null;
		};
	}

	/// <summary>A service call: logged, nothing shown.</summary>
	public static void Call(string service, params object[] args)
	{
		Debug.Log("Platform (no service here): " + service + "(" + string.Join(", ", args) + ")");
	}

	/// <summary>A question to a service that is not here: logged, answered no.</summary>
	public static bool Ask(string service, params object[] args)
	{
		Call(service, args);
		return false;
	}

	public static bool IsPurchased(string productId) { return productId != null && s_Purchased.Contains(productId); }

	public static string GetPrice(string productId) { return string.Empty; }

	/// <summary>Asks the store to buy: there is no store, so it waits for ever (unless a test marks the product purchased).</summary>
	public static void Purchase(int tag, string productId, Action<int, string> callback)
	{
		Call("InAppPurchase", tag, productId);
		if (callback != null) s_PendingPurchases.Add((productId, tag, callback));
	}

	public static void Restore(int tag, Action<int, string> callback) { Call("InAppRestore", tag); }

	public static bool IsGetFreeUnlocked(string lockKey) { return lockKey != null && s_GetFreeUnlocked.Contains(lockKey); }

	public static void SetGetFreeUnlocked(string lockKey, bool unlocked)
	{
		if (unlocked) s_GetFreeUnlocked.Add(lockKey); else s_GetFreeUnlocked.Remove(lockKey);
	}

	public static void PlayRewardVideo(string lockKey)
	{
		s_LastRewardVideoKey = lockKey;
		Call("PlayGetFreeRewardVideo", lockKey);
	}

	public static string LastRewardVideoKey { get { return s_LastRewardVideoKey; } }

	/// <summary>Test hook: the store reports the product bought; the purchases waiting for it get their callback.</summary>
	public static void MarkPurchased(string productId)
	{
		s_Purchased.Add(productId);
		foreach (var p in s_PendingPurchases.ToArray())
		{
			if (p.productId != productId) continue;
			s_PendingPurchases.Remove(p);
			p.callback(p.tag, productId);
		}
	}

	/// <summary>Test hook: a reward video for the lock key was watched to the end; the key is unlocked and the close event fires.</summary>
	public static void WatchRewardVideo(string lockKey)
	{
		s_LastRewardVideoKey = lockKey;
		s_GetFreeUnlocked.Add(lockKey);
		if (RewardVideoClosed != null) RewardVideoClosed(lockKey, 1);
	}
}
