// Stand-in for the Supersonic ads SDK (an ad service, not rebuilt here): rewarded video and offerwall
// that always play through, with the SDK's events queued and raised by SupersonicEvents next frame.
using System.Collections.Generic;
using UnityEngine;

/// <summary>The SDK's agent: starts the session, inits and shows ads, hands out offerwall credits.</summary>
public class Supersonic
{
	public static Supersonic Agent { get; } = new Supersonic();

	/// <summary>Whether a video is ready; a test may take it away.</summary>
	public bool rewardedVideoAvailable;

	private bool m_offerwallReady;
	private int m_pendingCredits;
	private int m_totalCredits;

	/// <summary>A new session: nothing initialized, no pending events or credits.</summary>
	public void start()
	{
		SupersonicEvents.s_queue.Clear();
		rewardedVideoAvailable = m_offerwallReady = false;
		m_pendingCredits = m_totalCredits = 0;
		if (Object.FindObjectsOfType<SupersonicEvents>().Length == 0)
		{
			new GameObject("SupersonicEvents").AddComponent<SupersonicEvents>();
		}
	}

	public void initRewardedVideo(string appKey, string userId)
	{
		rewardedVideoAvailable = !string.IsNullOrEmpty(appKey);
		SupersonicEvents.QueueInit(false, rewardedVideoAvailable ? null : new SupersonicError(505, "Invalid app key"));
	}

	public void initOfferwall(string appKey, string userId)
	{
		m_offerwallReady = !string.IsNullOrEmpty(appKey);
		SupersonicEvents.QueueInit(true, m_offerwallReady ? null : new SupersonicError(505, "Invalid app key"));
	}

	public void showRewardedVideo()
	{
		SupersonicEvents.QueueRewardedVideo(rewardedVideoAvailable ? null : new SupersonicError(509, "No ads to show"));
	}

	public bool isRewardedVideoAvailable()
	{
		return rewardedVideoAvailable;
	}

	public void showOfferwall()
	{
		SupersonicEvents.QueueOfferwall(m_offerwallReady ? null : new SupersonicError(508, "Offerwall not initialized"));
	}

	/// <summary>Records credits that the ad network granted this user.</summary>
	public void AddOfferwallCredits(int credits)
	{
		m_pendingCredits += credits;
	}

	public void getOfferwallCredits()
	{
		if (m_pendingCredits > 0)
		{
			m_totalCredits += m_pendingCredits;
			SupersonicEvents.QueueCredits(new Dictionary<string, object> { { "credits", m_pendingCredits }, { "totalCredits", m_totalCredits } });
			m_pendingCredits = 0;
		}
	}
}

/// <summary>The SDK's settings.</summary>
public class SupersonicConfig
{
	public static SupersonicConfig Instance { get; } = new SupersonicConfig();

	public void setClientSideCallbacks(bool status)
	{
	}
}

/// <summary>An SDK error.</summary>
public class SupersonicError
{
	private readonly int m_code;
	private readonly string m_description;

	public SupersonicError(int code, string description)
	{
		m_code = code;
		m_description = description;
	}

	public string getDescription()
	{
		return m_description;
	}

	public override string ToString()
	{
		return m_code + " : " + m_description;
	}
}

/// <summary>The placement a rewarded video was watched in.</summary>
public class SupersonicPlacement
{
	public string name;
}
