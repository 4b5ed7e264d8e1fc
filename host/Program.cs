// The start: builds the scene, then reads one command a line, presses the scene's button it names,
// runs the frames it takes, and prints the screen as text.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the game from text commands: Main builds the scene, then Command presses one button by
/// calling the game's script directly and steps the engine by hand with Engine.Frame, and Screen
/// renders what scene lookups find.
/// </summary>
public static class Program {
	/// <summary>
	/// Returned for an unknown command, a wrong word count, or seconds that do not parse or are
	/// negative.
	/// </summary>
	const string Usage = "usage: start | left S | right S | up S | down S | fire S | wait S | replay | next | rate   (S: seconds)";

	/// <summary>
	/// Each input line is echoed so a log shows what led to each screen; the loop ends when
	/// ReadLine gives null at the end of input.
	/// </summary>
	public static void Main() {
		Scene.Build();
		Console.WriteLine(Screen());
		string line;
		while ((line = Console.ReadLine()) != null) {
			Console.WriteLine("> " + line);
			string answer = Command(line);
			if (answer != null) Console.WriteLine(answer);
			Console.WriteLine(Screen());
		}
	}

	/// <summary>Does what one button does, as long as it can be pressed; returns what to print besides the screen.</summary>
	public static string Command(string line) {
		// Runs of spaces give no empty words, so a blank line has none and falls to Usage.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		bool timed = words.Length > 0 && "left right up down fire wait".Split(' ').Contains(words[0]);
		float seconds = 0;
		// Timed commands need exactly two words and the others one; seconds are read with the
		// invariant culture, so 0.5 parses on any locale, while "wait -1" and "start 3" both give
		// Usage.
		if (words.Length != (timed ? 2 : 1) || timed && (!float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0)) return Usage;
		GameObject mission = GameObject.Find("Mission");
		// Find sees only active objects, while FindChild also finds an inactive Canvas, so
		// missionOn is false both with no mission and while its Canvas is off.
		GameObject canvas = mission == null ? null : mission.transform.FindChild("Canvas").gameObject;
		bool missionOn = canvas != null && ButtonsOn(canvas.transform);
		bool endOn = Scene.EndGame.activeSelf;
		End end = Scene.EndGame.GetComponent<End>();
		switch (words[0]) {
			case "start":
				if (GameObject.Find("StartPage") == null) return Off(words[0]);
				Scene.Camera.GetComponent<MoveCamera>().StatToPlay();
				break;
			case "left":
			case "right":
				if (!missionOn) return Off(words[0]);
				// The direction is held only for the frames Run plays, then set back to 0 so the
				// tank stops; the command returns here and skips the extra frame at the end.
				mission.GetComponent<GamePlay>().Direction(words[0] == "left" ? -1 : 1);
				Run(seconds);
				mission.GetComponent<GamePlay>().Direction(0);
				return null;
			case "up":
			case "down":
				if (!missionOn) return Off(words[0]);
				mission.GetComponent<GamePlay>().Degree(words[0] == "up" ? 1 : -1);
				Run(seconds);
				mission.GetComponent<GamePlay>().Degree(0);
				return null;
			case "fire":
				if (!missionOn) return Off(words[0]);
				Canvas_PowerPrice power = canvas.GetComponent<Canvas_PowerPrice>();
				// TabDown starts the press and TabUp ends it after the held seconds; the break
				// then plays one more frame.
				power.TabDown();
				Run(seconds);
				power.TabUp();
				power.UI_StatusOff();
				break;
			case "wait":
				Run(seconds);
				return null;
			case "replay":
				if (!endOn) return Off(words[0]);
				end.Replay();
				break;
			case "next":
				// Next needs both the end screen and its Button_Next child active.
				if (!endOn || !Scene.EndGame.transform.FindChild("FadeBG/Image/Button_Next").gameObject.activeSelf) return Off(words[0]);
				end.Next();
				break;
			case "rate":
				if (!endOn) return Off(words[0]);
				end.RateGame();
				break;
			default:
				return Usage;
		}
		// Commands that break out play one frame, so the press shows in the screen printed after
		// it.
		Engine.Frame();
		return null;
	}

	static string Off(string button) { return "the " + button + " button is off"; }

	static void Run(float seconds) {
		// The frame count is seconds over the 0.02 s frame, rounded: 1.5 s gives 75 frames, and 0
		// gives none.
		for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--) Engine.Frame();
	}

	/// <summary>The mission's buttons answer while its Canvas is active with its GraphicRaycaster enabled.</summary>
	public static bool ButtonsOn(Transform canvas) { return canvas.gameObject.activeSelf && canvas.GetComponent<GraphicRaycaster>().enabled; }

	public static int LitBars(Transform canvas) {
		// Counts which of the bars Pow1 to Pow7 have their Image enabled, giving 0 to 7.
		return Enumerable.Range(1, 7).Count(i => canvas.FindChild("Shoot_Button/ImageBar/ImagePowBG/Pow" + i).GetComponent<Image>().enabled);
	}

	/// <summary>A damage number's digits: the names of its sprites.</summary>
	public static string Digits(Animation number) {
		Transform digits = number.transform.GetChild(0);
		// The first child holds one sprite per digit; children whose sprites are named 1, 2 and 0
		// read as 120.
		return string.Concat(Enumerable.Range(0, digits.childCount).Select(i => digits.GetChild(i).GetComponent<SpriteRenderer>().sprite.name));
	}

	/// <summary>
	/// Rounds to one decimal; adding 0 turns a negative zero into 0, so -0.04 prints as 0.0 rather
	/// than -0.0.
	/// </summary>
	static string At(Vector3 p) { return string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0})", Math.Round(p.x, 1) + 0, Math.Round(p.y, 1) + 0); }

	/// <summary>The screen as text: the mission's state, each tank, shell, explosion and damage number, and the end screen.</summary>
	public static string Screen() {
		var screen = new System.Text.StringBuilder();
		screen.AppendFormat(CultureInfo.InvariantCulture, "t={0:0.00}s camera {1}", Time.time, At(Scene.Camera.transform.position));
		GameObject mission = GameObject.Find("Mission");
		if (GameObject.Find("StartPage") != null) screen.Append("  [start page]");
		if (mission != null) {
			Transform canvas = mission.transform.FindChild("Canvas");
			screen.AppendFormat("  IsPlayer={0}  power {1}/7  buttons {2}", mission.GetComponent<GamePlay>().IsPlayer, LitBars(canvas), ButtonsOn(canvas) ? "on" : "off");
		}
		// The barrel angle is the Gun's local z rotation, read back in 0 to 360.
		foreach (Tank_Manage tank in UnityEngine.Object.FindObjectsOfType<Tank_Manage>())
			screen.AppendFormat(CultureInfo.InvariantCulture, "\n  {0} at {1} facing {2} barrel {3:0.0} HP {4}", tank.name, At(tank.transform.position),
				tank.GetComponent<Tank_Control>().TurnRight ? "right" : "left", tank.transform.FindChild("Degree45/Gun").localEulerAngles.z, tank.CurrentHP);
		BulletManage[] shells = UnityEngine.Object.FindObjectsOfType<BulletManage>();
		// Shells are told apart by name: each Bullet is listed with its place, while scan shells
		// are only counted.
		foreach (BulletManage shell in shells.Where(s => s.name == "Bullet")) screen.Append("\n  Bullet at " + At(shell.transform.position));
		if (shells.Any(s => s.name == "BulletScan")) screen.Append("\n  scan shells in flight: " + shells.Count(s => s.name == "BulletScan"));
		foreach (ExplodeRemove boom in UnityEngine.Object.FindObjectsOfType<ExplodeRemove>()) screen.Append("\n  Explosion at " + At(boom.transform.position));
		string[] numbers = UnityEngine.Object.FindObjectsOfType<Animation>().Select(Digits).ToArray();
		if (numbers.Length > 0) screen.Append("\n  damage numbers, newest last: " + string.Join(" ", numbers));
		if (Scene.EndGame.activeSelf) {
			screen.Append("\n  END: " + Scene.EndGame.transform.FindChild("FadeBG/Image/Text").GetComponent<Text>().text);
			if (Scene.EndGame.transform.FindChild("FadeBG/Image/Button_Next").gameObject.activeSelf) screen.Append("  [Next]");
		}
		return screen.ToString();
	}
}
