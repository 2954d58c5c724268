/*
 * Keeps a rolling queue of breadcrumbs and appends them, oldest first, to each message SendLog
 * writes.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Keeps the last breadcrumbs and logs them with each report.
/// </summary>
public class LogManager : MonoBehaviourSingleton<LogManager>
{
	private const int MAX_BREADCRUMBS = 10;

	private Queue<string> m_breadcrumbs = new Queue<string>();

	public void AddBreadcrumb(string breadcrumb)
	{
		m_breadcrumbs.Enqueue(breadcrumb);
		// At most 10 stay: the 11th one added drops the oldest.
		if (m_breadcrumbs.Count > MAX_BREADCRUMBS)
		{
			m_breadcrumbs.Dequeue();
		}
	}

	public void SendLog(string logName, string stackTrace, LogType logType, Dictionary<string, string> data)
	{
		// The breadcrumbs are not cleared after sending.
		string message = logName + " " + JsonConvert.SerializeObject(data) + " breadcrumbs: " + string.Join(" > ", m_breadcrumbs);
		// Error, Assert, Exception and any other type go to LogError.
		if (logType == LogType.Log)
		{
			Debug.Log(message);
		}
		else if (logType == LogType.Warning)
		{
			Debug.LogWarning(message);
		}
		else
		{
			Debug.LogError(message);
		}
	}
}
