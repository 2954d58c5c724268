// Stand-in for the Unity engine: assets loaded from the Resources folder beside the program.
using System;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text;
	}

	public class Sprite : Object
	{
	}

	/// <summary>Text assets come from .json or .txt files, sprites from .png files.</summary>
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			string basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			Object asset = null;
			if (typeof(T) == typeof(TextAsset))
			{
				string file = File.Exists(basePath + ".json") ? basePath + ".json" : basePath + ".txt";
				if (File.Exists(file))
				{
					asset = new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
				}
			}
			else if (typeof(T) == typeof(Sprite) && File.Exists(basePath + ".png"))
			{
				asset = new Sprite { name = Path.GetFileName(path) };
			}
			return asset as T;
		}
	}
}
