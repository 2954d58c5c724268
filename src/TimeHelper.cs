/// <summary>
/// Seconds between server time and an event's time.
/// </summary>
public static class TimeHelper
{
	public static int GetTimeElapsedSinceEvent(int eventTime)
	{
		return TimeManager.instance.serverTime - eventTime;
	}

	public static int GetTimeRemainingUntilEvent(int eventTime)
	{
		return eventTime - TimeManager.instance.serverTime;
	}
}
