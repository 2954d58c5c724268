/// <summary>
/// The mascot's pose in a dialog.
/// </summary>
public enum UncleSamState
{
	CTA_Idle,
	Neutral_Idle,
	Neutral_Hatsoff,
	Aggressive_Idle
}
