/*
 * Builds the Resources path sprites/atlas/name, or sprites/name with no atlas, and loads that
 * sprite.
 */
using UnityEngine;

/// <summary>
/// Sprites from Resources/sprites.
/// </summary>
public class SpriteManager : MonoBehaviourSingleton<SpriteManager>
{
	public Sprite GetSprite(string spriteName, string atlasName)
	{
		return Resources.Load<Sprite>("sprites/" + (string.IsNullOrEmpty(atlasName) ? "" : atlasName + "/") + spriteName);
	}
}
