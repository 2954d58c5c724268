using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// The host's part, as the Unity player plays it: the scene's GameManager, then frames with the real
/// elapsed time, about 60 a second. A line with a button's text presses it on the dialog on top,
/// between frames, as the player's UI would; an empty line or the end of standard input quits.
/// </summary>
public static class Program
{
	public static void Main()
	{
		new GameObject("GameManager").AddComponent<GameManager>();
		Task<string> input = Task.Run(() => Console.ReadLine());
		Stopwatch clock = Stopwatch.StartNew();
		double last = 0;
		while (true)
		{
			if (input.IsCompleted)
			{
				if (string.IsNullOrEmpty(input.Result))
				{
					break;
				}
				Press(input.Result);
				input = Task.Run(() => Console.ReadLine());
			}
			Thread.Sleep(16);
			double now = clock.Elapsed.TotalSeconds;
			PlayerLoop.RunFrame((float)(now - last));
			last = now;
		}
		PlayerLoop.SendApplicationQuit();
	}

	private static void Press(string buttonText)
	{
		List<ConfirmDialog> dialogs = DialogManager.instance.dialogs;
		if (dialogs.Count == 0)
		{
			return;
		}
		ConfirmDialog top = dialogs[dialogs.Count - 1];
		if (buttonText == top.options.acceptButtonText)
		{
			top.OnAcceptButtonClicked();
		}
		else if (buttonText == top.options.cancelButtonText)
		{
			top.OnCancelButtonClicked();
		}
	}
}
