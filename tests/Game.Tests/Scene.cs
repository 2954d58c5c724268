using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on an empty scene with no player preferences.</summary>
public abstract class Scene
{
	protected Scene()
	{
		foreach (Component component in Object.FindObjectsOfType<Component>())
		{
			Object.Destroy(component.gameObject);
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

	protected static void Frames(int count, float deltaTime = 0.1f)
	{
		for (int i = 0; i < count; i++)
		{
			PlayerLoop.RunFrame(deltaTime);
		}
	}
}
