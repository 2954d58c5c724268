using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Texts from localization/en, with each {name} replaced by its parameter.
/// </summary>
public class LocalizationManager : MonoBehaviourSingleton<LocalizationManager>
{
	private Dictionary<string, string> m_texts;

	/// <summary>A missing key gives the key back, logged.</summary>
	public string GetText(string key, Dictionary<string, string> parameters = null)
	{
		if (m_texts == null)
		{
			m_texts = JsonConvert.DeserializeObject<Dictionary<string, string>>(Resources.Load<TextAsset>("localization/en").text);
		}
		string text;
		if (!m_texts.TryGetValue(key, out text))
		{
			Debug.LogWarning("no text for " + key + ".");
			return key;
		}
		if (parameters != null)
		{
			foreach (KeyValuePair<string, string> parameter in parameters)
			{
				text = text.Replace("{" + parameter.Key + "}", parameter.Value);
			}
		}
		return text;
	}
}
