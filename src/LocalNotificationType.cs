/// <summary>
/// Kind of a local notification.
/// </summary>
public enum LocalNotificationType
{
	Default
}
