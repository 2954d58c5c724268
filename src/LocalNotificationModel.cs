/*
 * Describes a scheduled local notification; sorting orders notifications by fire date, earliest
 * first.
 */
using System;
using System.Collections;

public class LocalNotificationModel : IComparable
{
	// NOTE - this is a simplified version of UnityEngine.iPhoneNotification

	public LocalNotificationType type;
	public DateTime fireDate;
	public string message;
	public IDictionary userInfo;
	
	public int CompareTo(object obj)
	{
		int compareValue = 0;
		// Any object that is not a LocalNotificationModel compares as equal.
		LocalNotificationModel otherNotification = obj as LocalNotificationModel;
		if (otherNotification != null)
		{
			compareValue = fireDate.CompareTo(otherNotification.fireDate);
		}
		return compareValue;
	}
}
