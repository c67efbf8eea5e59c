// The start: one Instant Race, printing what the screen shows once a simulated second and whenever
// it changes, until the race has finished and its results are recorded.
using System;
using Boo.Lang.Runtime;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		const float step = 0.02f;
		RaceLevel level = RaceLevel.Build();
		string last = "";
		float finishedAt = -1;
		for (int frame = 1; finishedAt < 0 || Time.time < finishedAt + 8; frame++)
		{
			level.Frame(step);
			string shown = level.Shown();
			if (shown != last || frame % 50 == 0)
				Console.Write("[" + Time.time.ToString("0.00") + " s]\n" + shown);
			last = shown;
			if (finishedAt < 0 && object.Equals(RuntimeServices.GetProperty(level.control, "resultsRecorded"), 1))
				finishedAt = Time.time;
		}
		Console.WriteLine("Results recorded: PlayerPoints " + PlayerPrefs.GetInt("PlayerPoints") + ", lap record on track 0 " + PlayerPrefs.GetFloat("lapRecord0").ToString("0.0") + " s");
	}
}
