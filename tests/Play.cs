using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from its own empty preferences file and a fresh scene as the example builds it,
/// and plays it with the example's commands.
/// </summary>
public abstract class Play : IDisposable
{
	readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
	readonly StringWriter output = new StringWriter();
	protected Player player;

	protected Play()
	{
		Environment.SetEnvironmentVariable("PREFS_FILE", prefs);
		CultureInfo.CurrentCulture = new CultureInfo("en-US");
		Screen.width = 640;
		Screen.height = 960;
		Console.SetOut(output);
	}

	public void Dispose()
	{
		Engine.Clear();
		File.Delete(prefs);
	}

	protected void Start(bool debug = true) => player = new Player(GameScene.Build(debug));

	protected void Run(params string[] lines)
	{
		foreach (string line in lines)
			player.Run(line);
	}

	protected string Output => output.ToString();
	protected GameScene Scene => player.scene;
	protected scriptLevelControler Level => Scene.centre.GetComponent<scriptLevelControler>();
	protected scriptFoodControler FoodCtrl => Scene.centre.GetComponent<scriptFoodControler>();
	protected scriptMenuCtrl Menu => Scene.menu.GetComponent<scriptMenuCtrl>();
	protected scriptShadowAndAnimal Pet => Scene.animal.GetComponent<scriptShadowAndAnimal>();
	protected scriptBackground Background => Scene.background.GetComponent<scriptBackground>();
	protected float Bar => Menu.expBar.GetComponent<UIProgressBar>().Value;
	protected scriptPrefabFood[] Foods => GameObject.FindGameObjectsWithTag("food").Select(f => f.transform.GetComponentInChildren<scriptPrefabFood>()).ToArray();

	/// <summary>The text that the text field's list shows.</summary>
	protected string Text => Menu.textField.transform.GetComponentInChildren<SpriteText>().Text;

	protected static string At(GameObject go)
	{
		Vector3 p = Player.OnScreen(go);
		return string.Format(CultureInfo.InvariantCulture, "{0:F0} {1:F0}", p.x, p.y);
	}

	/// <summary>The preferences that a game quit earlier would have left.</summary>
	protected static void Saved(int level, int exp = 0, double secondsAgo = 0)
	{
		DateTime t = DateTime.UtcNow.AddSeconds(-secondsAgo);
		int[] time = { t.Year, t.DayOfYear, (int)t.TimeOfDay.TotalSeconds };
		PlayerPrefsPro.SetBool("gameStarted", true);
		PlayerPrefsPro.SetInt("level", level);
		PlayerPrefsPro.SetInt("exp", exp);
		PlayerPrefsPro.SetIntArray("timeInitialized", time);
		PlayerPrefsPro.SetIntArray("timeLastSaved", time);
	}

	protected scriptPrefabFood[] Outside()
	{
		Vector3 mouth = Scene.centre.transform.position;
		return Foods.Where(f => Math.Abs(f.transform.position.x - mouth.x) > FoodCtrl.getEatArea(0) + 20
			|| Math.Abs(f.transform.position.y - mouth.y) > FoodCtrl.getEatArea(1) + 20).ToArray();
	}

	/// <summary>Drags a piece of food that lies outside the eat area into it, waiting for one where there is none.</summary>
	protected void Feed()
	{
		for (int i = 0; i < 20 && Outside().Length == 0; i++)
			Run("wait 0.5");
		Run("drag " + At(Outside()[0].gameObject) + " " + At(Scene.centre));
	}

	/// <summary>A touch held on the eat area and let go.</summary>
	protected void Poke() => Run("touch " + At(Scene.centre), "release");
}
