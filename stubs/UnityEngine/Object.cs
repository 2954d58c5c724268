// Stand-in for the Unity engine (not rebuilt here): objects, components and behaviours, with the
// messages Unity sends them found by reflection and coroutines that run to their end at once.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Base of everything in the scene; a destroyed object compares equal to null.</summary>
	public class Object
	{
		public string name;
		internal bool m_destroyed;

		private static bool IsNull(Object obj)
		{
			return ReferenceEquals(obj, null) || obj.m_destroyed;
		}

		public static implicit operator bool(Object obj)
		{
			return !IsNull(obj);
		}

		public static bool operator ==(Object a, Object b)
		{
			return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Object && this == (Object)other;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static void Destroy(Object obj)
		{
			if (IsNull(obj))
			{
				return;
			}
			GameObject gameObject = obj as GameObject;
			if (gameObject != null)
			{
				foreach (Component component in gameObject.m_components.ToList())
				{
					Destroy(component);
				}
			}
			Behaviour behaviour = obj as Behaviour;
			if (behaviour != null && behaviour.enabled)
			{
				behaviour.SendMessage("OnDisable");
			}
			obj.m_destroyed = true;
			PlayerLoop.s_components.Remove(obj as Component);
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			// There is a single scene here, so nothing is ever unloaded.
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return PlayerLoop.s_components.OfType<T>().ToArray();
		}
	}

	/// <summary>A named holder of components.</summary>
	public class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.name = name;
			component.gameObject = this;
			m_components.Add(component);
			PlayerLoop.s_components.Add(component);
			component.SendMessage("Awake");
			Behaviour behaviour = component as Behaviour;
			if (behaviour != null && behaviour.enabled)
			{
				component.SendMessage("OnEnable");
			}
			return component;
		}
	}

	/// <summary>A part of a game object.</summary>
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal bool m_started;

		internal object SendMessage(string message, params object[] args)
		{
			for (Type type = GetType(); type != null; type = type.BaseType)
			{
				MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args.Select(a => a.GetType()).ToArray(), null);
				if (method != null)
				{
					return method.Invoke(this, args);
				}
			}
			return null;
		}
	}

	/// <summary>A component that can be switched on and off.</summary>
	public class Behaviour : Component
	{
		private bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled != value)
				{
					m_enabled = value;
					SendMessage(value ? "OnEnable" : "OnDisable");
				}
			}
		}
	}

	/// <summary>A finished coroutine; yielding it just goes on.</summary>
	public class Coroutine
	{
		internal bool m_stopped;
	}

	/// <summary>A scripted behaviour.</summary>
	public class MonoBehaviour : Behaviour
	{
		private readonly List<Coroutine> m_running = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine();
			m_running.Add(coroutine);
			while (!coroutine.m_stopped && routine.MoveNext())
			{
			}
			m_running.Remove(coroutine);
			return coroutine;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine coroutine in m_running)
			{
				coroutine.m_stopped = true;
			}
		}
	}
}
