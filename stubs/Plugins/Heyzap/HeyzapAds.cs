// Stands in for the Heyzap ads SDK: records what it was asked; fetch loads an ad of its tag, available until show uses it up and prints its states.
using System;
using System.Collections.Generic;
using UnityEngine;

public class HeyzapAds
{
	public const int FLAG_NO_OPTIONS = 0;

	public static void start(string publisherId, int options)
	{
	}
}

/// <summary>The ads of one kind: the calls made, the tags loaded by fetch, and the states a shown ad reports.</summary>
public class HZAds
{
	readonly string[] shownStates;
	internal Action<string, string> listener;
	public readonly HashSet<string> Available = new HashSet<string>();
	public readonly List<string> Calls = new List<string>();

	internal HZAds(params string[] shownStates)
	{
		this.shownStates = shownStates;
	}

	internal void Fetch(string tag)
	{
		Calls.Add("fetch " + tag);
		Available.Add(tag);
	}

	/// <summary>An available ad is used up and reports its states (printed to the log); otherwise "failed".</summary>
	internal void Show(string tag)
	{
		Calls.Add("show " + tag);
		foreach (string state in Available.Remove(tag) ? shownStates : new[] { "failed" })
		{
			Debug.Log("Ad " + tag + ": " + state);
			listener?.Invoke(state, tag);
		}
	}
}

public class HZIncentivizedAd
{
	public delegate void AdDisplayListener(string adState, string adTag);

	public static readonly HZAds Ads = new HZAds("show", "incentivized_result_complete", "hide");

	public static void setDisplayListener(AdDisplayListener listener) { Ads.listener = listener.Invoke; }
	public static void fetch(string tag) { Ads.Fetch(tag); }
	public static bool isAvailable(string tag) { return Ads.Available.Contains(tag); }
	public static void show(string tag) { Ads.Show(tag); }
}

public class HZInterstitialAd
{
	public delegate void AdDisplayListener(string adState, string adTag);

	public static readonly HZAds Ads = new HZAds("show", "hide");

	public static void setDisplayListener(AdDisplayListener listener) { Ads.listener = listener.Invoke; }
	public static void fetch(string tag) { Ads.Fetch(tag); }
	public static bool isAvailable(string tag) { return Ads.Available.Contains(tag); }
	public static void show(string tag) { Ads.Show(tag); }
}
