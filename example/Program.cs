using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// The host's part, as the Unity player plays it: the scene's GameManager, then frames with the real
/// elapsed time, about 60 a second, until a line or the end of standard input arrives; then quit.
/// </summary>
public static class Program
{
	public static void Main()
	{
		new GameObject("GameManager").AddComponent<GameManager>();
		Task<string> input = Task.Run(() => Console.ReadLine());
		Stopwatch clock = Stopwatch.StartNew();
		double last = 0;
		while (!input.IsCompleted)
		{
			Thread.Sleep(16);
			double now = clock.Elapsed.TotalSeconds;
			PlayerLoop.RunFrame((float)(now - last));
			last = now;
		}
		PlayerLoop.SendApplicationQuit();
	}
}
