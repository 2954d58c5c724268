using System;
using UnityEngine;

/// <summary>
/// Server time in Unix seconds; with no time server, the device clock read at Awake stands in.
/// </summary>
public class TimeManager : MonoBehaviourSingleton<TimeManager>
{
	private int m_startTime;
	private float m_startRealtime;

	protected override void Awake()
	{
		base.Awake();
		m_startTime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		m_startRealtime = Time.realtimeSinceStartup;
	}

	public int serverTime
	{
		get { return m_startTime + (int)(Time.realtimeSinceStartup - m_startRealtime); }
	}
}
