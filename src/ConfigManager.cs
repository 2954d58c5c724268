using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Loads JSON configs from Resources once and keeps them.
/// </summary>
public class ConfigManager : MonoBehaviourSingleton<ConfigManager>
{
	private Dictionary<string, object> m_configs = new Dictionary<string, object>();

	/// <summary>Null, logged, when the file is missing.</summary>
	public T GetConfig<T>(string folder, string configName)
	{
		string path = folder + "/" + configName;
		object config;
		if (!m_configs.TryGetValue(path, out config))
		{
			TextAsset asset = Resources.Load<TextAsset>(path);
			if (asset == null)
			{
				Debug.LogError("config " + path + " not found.");
				return default(T);
			}
			config = JsonConvert.DeserializeObject<T>(asset.text, JsonUtil.converters);
			m_configs[path] = config;
		}
		return (T)config;
	}
}
