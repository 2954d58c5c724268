/// <summary>
/// A confirm dialog with the mascot in a pose.
/// </summary>
public class FancyConfirmDialog : ConfirmDialog
{
	public UncleSamState state { get; private set; }

	public void Populate(Options options, UncleSamState state)
	{
		this.state = state;
		Populate(options);
	}
}
