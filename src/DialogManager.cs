using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stack of open dialogs, the newest on top.
/// </summary>
public class DialogManager : MonoBehaviourSingleton<DialogManager>
{
	public List<ConfirmDialog> dialogs { get; private set; } = new List<ConfirmDialog>();

	public T StackDialog<T>(bool modal) where T : ConfirmDialog, new()
	{
		T dialog = new GameObject(typeof(T).Name).AddComponent<T>();
		dialogs.Add(dialog);
		return dialog;
	}

	public void CloseDialog(ConfirmDialog dialog)
	{
		dialogs.Remove(dialog);
		Destroy(dialog.gameObject);
	}
}
