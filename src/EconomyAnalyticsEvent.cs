/// <summary>
/// An economy transaction for analytics.
/// </summary>
public class EconomyAnalyticsEvent
{
	public string type;
	public string summary;
	public string context;
}
