using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The analytics service is not here: each event is written to the log.
/// </summary>
public class KongregateManager : MonoBehaviourSingleton<KongregateManager>
{
	public void AddAnalyticsEvent(string eventName, Dictionary<string, object> fields)
	{
		Debug.Log("Analytics " + eventName + " " + JsonConvert.SerializeObject(fields));
	}
}
