/*
 * Drives the built scene from typed lines. Each line is split into a command and numbers, turned
 * into presses, key holds, button messages, pause or quit, and then followed by engine frames of
 * 1/30 s so the effect takes place. The constructor maps tap names to methods, begins the engine
 * and runs one frame before any command. Main sets the screen size, builds the scene, and feeds
 * input lines to Run until the game ends or input runs out.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>Plays the scene with the stand-in's player loop, 30 frames to a second, from typed commands.</summary>
public class Player
{
	public const string Usage = "commands: wait S | touch X Y | release | drag X1 Y1 X2 Y2 | tap book|left|right|exit|ok|yes|no|free|more | back | pause | resume | show | quit";
	public readonly GameScene scene;
	/// <summary>Each button's method, by the name that tap takes, the object that holds it, and the button object (none for more).</summary>
	readonly Dictionary<string, (GameObject holder, string method, GameObject button)> buttons;

	public Player(GameScene scene)
	{
		this.scene = scene;
		scriptMenuCtrl menu = scene.menu.GetComponent<scriptMenuCtrl>();
		// Every entry except more sends to the menu object; more goes to the chartboost object and
		// has no button, so Run skips the on-screen check for it.
		buttons = new Dictionary<string, (GameObject, string, GameObject)>
		{
			["book"] = (scene.menu, "openMenu", menu.buttonBook), ["left"] = (scene.menu, "viewLevelDown", menu.buttonLeft),
			["right"] = (scene.menu, "viewLevelUp", menu.buttonRight), ["exit"] = (scene.menu, "closeMenu", menu.buttonExit),
			["ok"] = (scene.menu, "closeDialog", menu.dialogBoxBtnPositive), ["yes"] = (scene.menu, "goRating", menu.dialogAskBtnYes),
			["no"] = (scene.menu, "closeAskDialog", menu.dialogAskBtnNo), ["free"] = (scene.menu, "freeGames", menu.btnFreeGame),
			["more"] = (scene.chartboost, "ShowMoreGames", null),
		};
		Engine.Begin();
		Frames(1);
	}

	public void Frames(int count)
	{
		// The loop stops early once the engine has ended, so a wait after quitting runs no further
		// frames.
		for (int i = 0; i < count && !Engine.ended; i++)
			Engine.Frame(1f / 30);
	}

	/// <summary>Runs one command line; false once the game has ended.</summary>
	public bool Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// A word that is not a number becomes NaN and keeps its place, so n[i] always matches word
		// i + 1.
		float[] n = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : float.NaN).ToArray();
		string command = words.FirstOrDefault();
		// Only real numbers are counted, so "touch 10 abc" gives count 1, fails the touch shape
		// and prints the usage.
		int count = n.Count(v => !float.IsNaN(v));
		// The wait runs the seconds times 30, rounded: wait 0.1 is 3 frames, wait 2.6 is 78 and
		// wait 0.04 is 1.
		if (command == "wait" && count == 1)
			Frames((int)Math.Round(n[0] * 30));
		else if (command == "touch" && count == 2)
		{
			Input.Press(n[0], n[1]);
			Frames(1);
		}
		else if (command == "release" && words.Length == 1)
		{
			Input.Lift();
			Frames(1);
		}
		else if (command == "drag" && count == 4)
		{
			// Six presses at 0, 1/5 … 5/5 of the way, one frame each, then a lift and one more
			// frame; for example, drag 0 0 100 50 presses at (0, 0), (20, 10) and on up to (100,
			// 50).
			for (int step = 0; step <= 5; step++)
			{
				Input.Press(n[0] + (n[2] - n[0]) * step / 5, n[1] + (n[3] - n[1]) * step / 5);
				Frames(1);
			}
			Input.Lift();
			Frames(1);
		}
		else if (command == "tap" && words.Length == 2 && buttons.TryGetValue(words[1], out var tap))
		{
			// A button parked behind the background can't be touched.
			if (tap.button != null && tap.button.transform.position.z >= scene.background.transform.position.z)
				Console.WriteLine("the button " + words[1] + " is not on screen");
			else
			{
				// SendMessage calls the named method on the holder directly, without any touch,
				// and one frame then lets it act.
				tap.holder.SendMessage(tap.method);
				Frames(1);
			}
		}
		else if (command == "back" && words.Length == 1)
		{
			// Escape is down for one frame and is released with no further frame.
			Input.HoldKey(KeyCode.Escape, true);
			Frames(1);
			Input.HoldKey(KeyCode.Escape, false);
		}
		else if (command == "pause" && words.Length == 1)
			Engine.Pause(true);
		else if (command == "resume" && words.Length == 1)
		{
			Engine.Pause(false);
			Frames(1);
		}
		else if (command == "quit" && words.Length == 1)
			Engine.Quit();
		else if (command == "show" && words.Length == 1)
			Show();
		else
			Console.WriteLine(Usage);
		// This returns false once the engine has ended, which stops Main's read loop.
		return !Engine.ended;
	}

	/// <summary>Where a world position appears on the screen, in the pixels that touch takes.</summary>
	public static Vector3 OnScreen(GameObject go) => Camera.mainCamera.WorldToScreenPoint(go.transform.position);

	/// <summary>Prints each active object of the scene with its screen position and what it shows.</summary>
	void Show()
	{
		foreach (GameObject go in Engine.Objects.Where(g => g.activeInHierarchy))
		{
			Vector3 p = OnScreen(go);
			string shows = string.Concat(go.GetComponent<SpriteText>() is SpriteText t ? " text \"" + t.Text + "\"" : "",
				go.GetComponent<UIButton>() is UIButton b && b.Text != "" ? " text \"" + b.Text + "\"" : "",
				go.GetComponent<PackedSprite>() is PackedSprite s && s.animations.Length > 0 ? " anim " + s.animations[s.CurAnimIndex] : "",
				go.GetComponent<UIProgressBar>() is UIProgressBar bar ? " value " + bar.Value.ToString("F2", CultureInfo.InvariantCulture) : "",
				go.GetComponent<AudioSource>() is AudioSource a
					? " clip " + a.clip?.name + " volume " + a.volume.ToString("F2", CultureInfo.InvariantCulture) + (a.isPlaying ? " playing" : " stopped") : "");
			// An object at screen (320, 480) and z 2 prints "name (320, 480) z 2.0" followed by
			// what it shows.
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} ({1:F0}, {2:F0}) z {3:F1}{4}", go.name, p.x, p.y, go.transform.position.z, shows));
		}
	}

	/// <summary>Starts the game: dotnet run --project example -- [--debug] [--screen WIDTHxHEIGHT]</summary>
	public static void Main(string[] args)
	{
		int screen = Array.IndexOf(args, "--screen");
		// The size must be WIDTHxHEIGHT, for example 768x1024, and it is set before Build, as the
		// screen tests also do before Start.
		if (screen >= 0 && screen + 1 < args.Length)
		{
			string[] size = args[screen + 1].Split('x');
			Screen.width = int.Parse(size[0], CultureInfo.InvariantCulture);
			Screen.height = int.Parse(size[1], CultureInfo.InvariantCulture);
		}
		Player player = new Player(GameScene.Build(args.Contains("--debug")));
		Console.WriteLine(Usage);
		string line;
		while ((line = Console.ReadLine()) != null)
			if (!player.Run(line))
				return;
		Engine.Quit();
	}
}
