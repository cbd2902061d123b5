// The start: one scene, 60 frames a second, one input per line of standard input. It ends at the
// end of input or when the game quits.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Scene scene = new Scene();
		BlockingCollection<string> lines = new BlockingCollection<string>();
		new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null)
				lines.Add(line);
			lines.CompleteAdding();
		}) { IsBackground = true }.Start();

		// Typed at a terminal, frames run in real time; piped input runs one frame a line at once,
		// and the frames of a wait in real time.
		bool realTime = !Console.IsInputRedirected;
		DateTime nextFrame = DateTime.UtcNow;
		int waitFrames = 0;
		while (!EngineHost.quit)
		{
			string line;
			bool paced = realTime || waitFrames > 0;
			if (waitFrames > 0)
				waitFrames--;
			else if (lines.TryTake(out line, realTime ? 0 : Timeout.Infinite))
				waitFrames = scene.Input(line);
			else if (lines.IsCompleted)
				break;
			scene.Step();

			nextFrame = (paced ? nextFrame : DateTime.UtcNow) + TimeSpan.FromSeconds(1.0 / 60.0);
			TimeSpan sleep = nextFrame - DateTime.UtcNow;
			if (paced && sleep > TimeSpan.Zero)
				Thread.Sleep(sleep);
		}
	}
}
