using SimpleJSON;
using UnityEngine;

/// <summary>
/// Values of config/environment, such as the ad service's keys per platform.
/// </summary>
public class EnvironmentManager : MonoBehaviourSingleton<EnvironmentManager>
{
	public JSONNode GetConfigValue(string key)
	{
		return JSONNode.Parse(Resources.Load<TextAsset>("config/environment").text)[key];
	}
}
