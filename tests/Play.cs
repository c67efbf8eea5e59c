using System.Linq;
using UnityEngine;

// What a user does and sees, for the tests: frames, clicks on what the screen shows.
public static class Play
{
	public static void Run(float seconds, float step = 0.02f)
	{
		for (float t = 0; t < seconds - 1e-4f; t += step)
			Engine.Step(step);
	}

	public static GUILine Shown(string text)
	{
		return Engine.Screen.FirstOrDefault(line => line.text == text);
	}

	// Clicks the middle of the control that shows text, and plays the frame that takes the click.
	public static void Click(string text)
	{
		Rect rect = Shown(text).rect;
		Engine.Click(rect.x + rect.width / 2, rect.y + rect.height / 2);
		Engine.Step(0.02f);
	}
}
