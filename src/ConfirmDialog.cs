using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A message with accept, cancel and close buttons; with no UI toolkit here it is shown as a log line.
/// </summary>
public class ConfirmDialog : MonoBehaviour
{
	public class Options
	{
		public string messageText;
		public string acceptButtonText;
		public string cancelButtonText;
		public Sprite acceptButtonIconSprite;
		public UnityAction acceptButtonCallback;
		public UnityAction cancelButtonCallback;
		public UnityAction closeButtonCallback;
		public bool forceClose;
	}

	public Options options { get; private set; }

	public void Populate(Options options)
	{
		this.options = options;
		Debug.Log("Dialog: " + options.messageText + " [" + options.acceptButtonText + "]" + (options.cancelButtonText != null ? " [" + options.cancelButtonText + "]" : ""));
	}

	/// <summary>Closes the dialog only when forceClose is set.</summary>
	public void OnAcceptButtonClicked()
	{
		Run(options.acceptButtonCallback, options.forceClose);
	}

	public void OnCancelButtonClicked()
	{
		Run(options.cancelButtonCallback, true);
	}

	public void OnCloseButtonClicked()
	{
		Run(options.closeButtonCallback, true);
	}

	private void Run(UnityAction callback, bool close)
	{
		if (callback != null)
		{
			callback();
		}
		if (close)
		{
			DialogManager.instance.CloseDialog(this);
		}
	}
}
