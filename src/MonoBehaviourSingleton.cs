using UnityEngine;

/// <summary>
/// One live instance of T, made on first use when the scene holds none; views read isDirty.
/// </summary>
public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviourSingleton<T>, new()
{
	private static T m_instance;

	public bool isDirty { get; set; }

	public static T instance
	{
		get
		{
			if (m_instance == null)
			{
				new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return m_instance;
		}
	}

	protected virtual void Awake()
	{
		if (m_instance == null)
		{
			m_instance = (T)this;
			DontDestroyOnLoad(gameObject);
		}
	}

	public void SetDirty()
	{
		isDirty = true;
	}
}
