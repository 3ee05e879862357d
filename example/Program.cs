/*
 * Drives a built level from standard input until it closes. It prints each change on the jumbotron
 * and HUD as it happens, and ends with a line giving the level state, timer, position, altitude
 * and speed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The start: builds the level named on the command line, then reads key lines from standard input,
/// "&lt;seconds&gt; [KEY ...]" with KeyCode names, holds those keys for that long and prints what the
/// jumbotron and the HUD show.
/// </summary>
static class Program
{
	static int Main(string[] args)
	{
		if (args.Length != 1 || Array.IndexOf(Level.Goals, args[0]) < 0)
		{
			Console.Error.WriteLine("usage: dotnet run --project example -- <" + string.Join("|", Level.Goals) + "> < keys");
			// Bad usage exits with 2 before anything is built.
			return 2;
		}
		Level level = Level.Build(args[0]);

		Dictionary<string, string> shown = new Dictionary<string, string>();
		level.afterFrame = () =>
		{
			Show(shown, "goal", level.jumbotron.goalLabel.text);
			Show(shown, "message", level.jumbotron.messageLabel.text);
			Show(shown, "fanfare", level.jumbotron.fanfareLabel.text);
			Show(shown, "tutorial", level.jumbotron.tutorial.activeSelf ? "shown" : "hidden");
			// The bonus counts as empty while its alpha is 0.01 or less, so hidden text is not
			// printed.
			Show(shown, "bonus", level.bonus.color.a > 0.01f ? level.bonus.text : string.Empty);
			// Every 50 frames of 0.02 s, once a second of game time, prints the gauges.
			if (Math.Round(Time.time / Time.fixedDeltaTime) % 50 == 0)
				Console.WriteLine("[{0,6:F2}] altimeter {1}  speedometer {2}", Time.time, level.altimeter.text, level.speedometer.text);
		};

		for (string line; (line = Console.ReadLine()) != null;)
		{
			string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			// Blank lines and lines starting with # are skipped. Key names parse without regard to
			// case, and seconds use the invariant culture.
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			List<KeyCode> keys = new List<KeyCode>();
			for (int i = 1; i < words.Length; i++) keys.Add((KeyCode)Enum.Parse(typeof(KeyCode), words[i], true));
			level.Run(float.Parse(words[0], System.Globalization.CultureInfo.InvariantCulture), keys.ToArray());
		}

		FcgCar car = level.car;
		Console.WriteLine("level {0}, timer {1:F2}, position {2}, altitude {3:F1}, speed {4:F1}",
			level.levelStateMachine.GetLevelState(), level.jumbotron.timer.GetTime(),
			car.transform.position, car.GetAltitude(), car.GetSpeed().magnitude);
		return 0;
	}

	static void Show(Dictionary<string, string> shown, string name, string text)
	{
		string before;
		// A name seen for the first time prints only when its text is not empty; after that, only
		// changes print.
		if (shown.TryGetValue(name, out before) ? before == text : text == string.Empty) return;
		shown[name] = text;
		Console.WriteLine("[{0,6:F2}] {1}: {2}", Time.time, name, text == string.Empty ? "-" : text);
	}
}
