using System.Collections.Generic;

/// <summary>
/// An effect type with its options, as EffectManager applies it.
/// </summary>
public class EffectConfig
{
	public string effectType;
	public Dictionary<string, object> effectOptions;
}
