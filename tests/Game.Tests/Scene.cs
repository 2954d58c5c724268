using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on an empty scene with no player preferences.</summary>
public abstract class Scene
{
	protected Scene()
	{
		foreach (Component component in UnityEngine.Object.FindObjectsOfType<Component>())
		{
			UnityEngine.Object.Destroy(component.gameObject);
		}
		PlayerPrefs.DeleteAll();
	}

	/// <summary>Puts the game in the scene and runs the frame that boots it.</summary>
	protected static UserModel Boot()
	{
		new GameObject("Game").AddComponent<GameManager>();
		Frames(1);
		return UserManager.instance.GetUser();
	}

	/// <summary>What the action printed.</summary>
	protected static string Output(Action action)
	{
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	/// <summary>The dialog on top, or null.</summary>
	protected static ConfirmDialog TopDialog()
	{
		return DialogManager.instance.dialogs.Count > 0 ? DialogManager.instance.dialogs[DialogManager.instance.dialogs.Count - 1] : null;
	}

	/// <summary>Quits, as the player does, and starts the game again with its save.</summary>
	protected static UserModel Restart()
	{
		PlayerLoop.SendApplicationQuit();
		foreach (Component component in UnityEngine.Object.FindObjectsOfType<Component>())
		{
			UnityEngine.Object.Destroy(component.gameObject);
		}
		return Boot();
	}

	protected static void Frames(int count, float deltaTime = 0.25f)
	{
		for (int i = 0; i < count; i++)
		{
			PlayerLoop.RunFrame(deltaTime);
		}
	}
}
