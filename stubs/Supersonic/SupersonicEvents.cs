// Stand-in for the Supersonic ads SDK: the events it raises, one frame after the call that caused them.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Raises the SDK's queued events in its Update.</summary>
public class SupersonicEvents : MonoBehaviour
{
	internal static readonly Queue<Action> s_queue = new Queue<Action>();

	public static event Action onRewardedVideoInitSuccessEvent;
	public static event Action<SupersonicError> onRewardedVideoInitFailEvent;
	public static event Action onRewardedVideoAdOpenedEvent;
	public static event Action<SupersonicPlacement> onRewardedVideoAdRewardedEvent;
	public static event Action onRewardedVideoAdClosedEvent;
	public static event Action<SupersonicError> onRewardedVideoShowFailEvent;
	public static event Action<bool> onVideoAvailabilityChangedEvent;
	public static event Action onVideoStartEvent;
	public static event Action onVideoEndEvent;
	public static event Action onOfferwallInitSuccessEvent;
	public static event Action<SupersonicError> onOfferwallInitFailEvent;
	public static event Action onOfferwallOpenedEvent;
	public static event Action<Dictionary<string, object>> onOfferwallAdCreditedEvent;
	public static event Action onOfferwallClosedEvent;
	public static event Action<SupersonicError> onOfferwallShowFailEvent;
	public static event Action<SupersonicError> onGetOfferwallCreditsFailEvent;

	internal static void QueueInit(bool offerwall, SupersonicError error)
	{
		s_queue.Enqueue(() =>
		{
			if (offerwall && error == null)
			{
				onOfferwallInitSuccessEvent?.Invoke();
			}
			else if (offerwall)
			{
				onOfferwallInitFailEvent?.Invoke(error);
			}
			else if (error == null)
			{
				onRewardedVideoInitSuccessEvent?.Invoke();
				onVideoAvailabilityChangedEvent?.Invoke(true);
			}
			else
			{
				onRewardedVideoInitFailEvent?.Invoke(error);
			}
		});
	}

	internal static void QueueRewardedVideo(SupersonicError error)
	{
		s_queue.Enqueue(() =>
		{
			if (error != null)
			{
				onRewardedVideoShowFailEvent?.Invoke(error);
				return;
			}
			// The whole video plays out at once: opened, started, ended, rewarded and closed all
			// fire in the same frame, whereas a real rewarded video raises these events over the
			// length of the video.
			onRewardedVideoAdOpenedEvent?.Invoke();
			onVideoStartEvent?.Invoke();
			onVideoEndEvent?.Invoke();
			onRewardedVideoAdRewardedEvent?.Invoke(new SupersonicPlacement { name = "DefaultRewardedVideo" });
			onRewardedVideoAdClosedEvent?.Invoke();
		});
	}

	internal static void QueueOfferwall(SupersonicError error)
	{
		s_queue.Enqueue(() =>
		{
			if (error != null)
			{
				onOfferwallShowFailEvent?.Invoke(error);
				return;
			}
			onOfferwallOpenedEvent?.Invoke();
			onOfferwallClosedEvent?.Invoke();
		});
	}

	internal static void QueueCredits(Dictionary<string, object> credits)
	{
		s_queue.Enqueue(() => onOfferwallAdCreditedEvent?.Invoke(credits));
	}

	private void Update()
	{
		for (int count = s_queue.Count; count > 0; count--)
		{
			s_queue.Dequeue()();
		}
	}
}
