// Stand-in for the Unity engine: the frame loop that the host drives. It is this stand-in's own.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Runs frames: moves the clock, starts new behaviours, updates the live ones. While the application
	/// is paused it is suspended, as a player is: time passes, but nothing runs.
	/// </summary>
	public static class PlayerLoop
	{
		internal static readonly List<Component> s_components = new List<Component>();
		private static bool s_paused;

		public static void RunFrame(float deltaTime)
		{
			Time.realtimeSinceStartup += deltaTime;
			if (s_paused)
			{
				return;
			}
			foreach (MonoBehaviour behaviour in Live())
			{
				if (!behaviour.m_started && behaviour)
				{
					behaviour.m_started = true;
					behaviour.SendMessage("Start");
				}
			}
			foreach (MonoBehaviour behaviour in Live())
			{
				if (behaviour.m_started && behaviour && behaviour.enabled)
				{
					behaviour.SendMessage("Update");
				}
			}
		}

		public static void SendApplicationPause(bool paused)
		{
			s_paused = paused;
			foreach (MonoBehaviour behaviour in Live())
			{
				behaviour.SendMessage("OnApplicationPause", paused);
			}
		}

		public static void SendApplicationQuit()
		{
			foreach (MonoBehaviour behaviour in Live())
			{
				behaviour.SendMessage("OnApplicationQuit");
			}
		}

		private static List<MonoBehaviour> Live()
		{
			return s_components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
		}
	}
}
