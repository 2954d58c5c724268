using UnityEngine.Events;

/// <summary>
/// Opens the fancy confirm and alert dialogs.
/// </summary>
public static class DialogHelper
{
	public static FancyConfirmDialog DisplayFancyConfirm(ConfirmDialog.Options options, UncleSamState state)
	{
		FancyConfirmDialog dialog = DialogManager.instance.StackDialog<FancyConfirmDialog>(true);
		dialog.Populate(options, state);
		return dialog;
	}

	/// <summary>One OK button that runs the callback.</summary>
	public static FancyConfirmDialog DisplayFancyAlert(UncleSamState state, string text, UnityAction callback = null)
	{
		ConfirmDialog.Options options = new ConfirmDialog.Options
		{
			messageText = text,
			acceptButtonText = LocalizationManager.instance.GetText("OK"),
			acceptButtonCallback = callback,
			forceClose = true
		};
		return DisplayFancyConfirm(options, state);
	}
}
