/*
 * Builds the game's whole object tree in code: the cameras, the animal with its centre control,
 * thirteen body sprites and sounds, the background and music, the menu panels and buttons, the
 * text field, the chartboost object, and the food and text prefabs. Build makes each object and
 * component first and then sets every public field from those it has just made, so several scripts
 * end up holding the same object. The GameScene it returns keeps handles that Player and the tests
 * use to reach into the scene.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// The game's scene, built in code from the real scripts as Unity's scene would hold it: the objects,
/// their components, the public fields wired, and the prefabs. Nothing is drawn.
/// </summary>
public class GameScene
{
	public GameObject animal, body, centre, background, menu, chartboost;
	/// <summary>
	/// Slot i - 1 holds body sprite i, so indices 0 to 11 are levels 1 to 12 and index 12 is the
	/// die sprite.
	/// </summary>
	public GameObject[] sprites = new GameObject[13];

	/// <summary>
	/// With a parent, the position is local to that parent; with none, the object stays at the
	/// root, where local and world position agree.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent?.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// The child takes the field's name and the clip takes the sound's name, as with sndEat and
	/// eat.
	/// </summary>
	static AudioSource Sound(string name, GameObject parent, string clip)
	{
		AudioSource source = Make(name, parent).AddComponent<AudioSource>();
		source.clip = new AudioClip(clip);
		return source;
	}

	/// <summary>
	/// The names keep the given order, and callers address them by that index.
	/// </summary>
	static PackedSprite Sprite(GameObject go, params string[] animations)
	{
		PackedSprite sprite = go.AddComponent<PackedSprite>();
		sprite.animations = animations;
		return sprite;
	}

	/// <summary>A food prefab: a holder tagged "food" whose child is the food with its shadow.</summary>
	static GameObject Food(string name, int foodType)
	{
		// The tag goes on the holder; the scripts, the out and release animations and the shadow
		// sit on its food child. The caller keeps what Engine.Prefab returns.
		GameObject holder = Make(name);
		holder.tag = "food";
		GameObject food = Make("food", holder);
		food.AddComponent<scriptPrefabFood>().foodType = foodType;
		food.AddComponent<scriptPosZFood>();
		food.AddComponent<Animation>().clips = new[] { "prefabFoodOut", "prefabFoodRelease" };
		GameObject shadow = Make("shadow", food);
		shadow.AddComponent<scriptShadowFood>();
		Sprite(shadow, "shadow");
		return Engine.Prefab(holder);
	}

	/// <summary>Builds the scene, with the scripts' debug mode when asked; Engine.Begin starts it.</summary>
	public static GameScene Build(bool debug)
	{
		Engine.Clear();
		GameScene scene = new GameScene();

		// Both cameras sit at z -10, in front of the background at 2 and the hiding depth 5; only
		// the first is tagged as the main camera.
		GameObject mainCamera = Make("Main Camera", null, 0, 0, -10);
		mainCamera.tag = "MainCamera";
		Camera camera = mainCamera.AddComponent<Camera>();
		Camera backgroundCamera = Make("Background Camera", null, 0, 0, -10).AddComponent<Camera>();

		// The centre control's scripts wake before scriptShadowAndAnimal, which reads them in its Awake.
		GameObject animal = scene.animal = Make("animal", null, 0, -240);
		animal.tag = "animal";
		GameObject body = scene.body = Make("body", animal);
		GameObject centre = scene.centre = Make("centerControl", animal);
		centre.tag = "centerControl";
		scriptLevelControler level = centre.AddComponent<scriptLevelControler>();
		level.thisIsDebugBuild = debug;
		scriptFoodControler foodCtrl = centre.AddComponent<scriptFoodControler>();
		// The eat area is given the body child, not the animal root.
		centre.AddComponent<scriptEatArea>().animal = body;

		scriptShadowAndAnimal pet = animal.AddComponent<scriptShadowAndAnimal>();
		GameObject shadow = Make("shadow", animal);
		Sprite(shadow, "shadow");
		animal.AddComponent<scriptPosZ>().shadow = shadow;
		body.AddComponent<scriptScaleAndDirection>();
		SuperSprite superSprite = body.AddComponent<SuperSprite>();
		// Sprites 1 to 12 carry wait, move, eat and grow with the number appended, at indices 0 to
		// 3, so i = 3 gives wait3, move3, eat3, grow3; sprite 13 carries only die. Each name is
		// added to the body's SuperSprite together with its sprite and index.
		for (int i = 1; i <= 13; i++)
		{
			GameObject go = scene.sprites[i - 1] = Make("sprite" + i, body);
			string[] names = i <= 12 ? new[] { "wait" + i, "move" + i, "eat" + i, "grow" + i } : new[] { "die" };
			PackedSprite sprite = Sprite(go, names);
			for (int index = 0; index < names.Length; index++)
				superSprite.AddAnim(names[index], sprite, index);
			// The offsets go by animation index, and the tests expect a sprite's local y to equal
			// the entry for its current index, for example 4 while move plays.
			go.AddComponent<scriptAnimalSpritePosFix>().fixAmount = new float[] { 0, 4, -4, 8 };
		}
		pet.animal = body;
		pet.centerCtrl = centre;
		pet.shadowAnimal = shadow;
		// The pet receives the scene's own array, so both refer to the same thirteen objects.
		pet.animalSprite = scene.sprites;
		pet.SpriteAnimal = superSprite;
		pet.sndEat = Sound("sndEat", animal, "eat");
		pet.sndHooray = Sound("sndHooray", animal, "hooray");
		pet.sndDied = Sound("sndDied", animal, "died");

		GameObject background = scene.background = Make("background", null, 0, 0, 2);
		scriptBackground backgroundCtrl = background.AddComponent<scriptBackground>();
		backgroundCtrl.lvCtrl = level;
		// One AudioSource is both the background's sndBGM and the food controller's bgAudio, so a
		// change made through either field acts on the same source.
		backgroundCtrl.sndBGM = foodCtrl.bgAudio = background.AddComponent<AudioSource>();
		// BGMPart1 is kept as the first part and is also the starting clip, at half volume.
		backgroundCtrl.BGMPart1 = backgroundCtrl.sndBGM.clip = new AudioClip("BGMPart1");
		backgroundCtrl.sndBGM.volume = 0.5f;
		backgroundCtrl.BGMPart2 = new AudioClip("BGMPart2");
		backgroundCtrl.BGMWon = new AudioClip("BGMWon");
		backgroundCtrl.backgroundSprite = Sprite(Make("backgroundSprite", background),
			Enumerable.Range(0, 8).Select(i => "background" + i).ToArray());
		level.backgroundCtrl = backgroundCtrl;

		// The menu's panels start parked at its hiding place, behind the background.
		GameObject menu = scene.menu = Make("menu");
		scriptMenuCtrl menuCtrl = menu.AddComponent<scriptMenuCtrl>();
		// Every button starts at the hiding depth 5, which Player's tap compares against the
		// background's z.
		GameObject Button(string name)
		{
			GameObject go = Make(name, null, 0, 0, 5);
			go.AddComponent<UIButton>();
			return go;
		}
		menuCtrl.menuBackground = Make("menuBackground", null, 0, 0, 5);
		menuCtrl.levelImage = Make("levelImage", menuCtrl.menuBackground, 0, 0, -1);
		// One page sprite holds LV1 to LV12, and the SuperSprite maps LVi to index i - 1, so LV1
		// is 0 and LV12 is 11.
		PackedSprite page = Sprite(Make("page", menuCtrl.levelImage), Enumerable.Range(1, 12).Select(i => "LV" + i).ToArray());
		SuperSprite pages = menuCtrl.levelImage.AddComponent<SuperSprite>();
		for (int i = 1; i <= 12; i++)
			pages.AddAnim("LV" + i, page, i - 1);
		menuCtrl.textCurrentViewLevel = Make("textCurrentViewLevel", menuCtrl.menuBackground, 0, 400, -1);
		menuCtrl.textCurrentViewLevel.AddComponent<SpriteText>();
		menuCtrl.buttonLeft = Button("buttonLeft");
		menuCtrl.buttonRight = Button("buttonRight");
		menuCtrl.buttonExit = Button("buttonExit");
		menuCtrl.buttonBook = Button("buttonBook");
		menuCtrl.btnFreeGame = Button("btnFreeGame");
		menuCtrl.dialogBoxBackground = Make("dialogBoxBackground", null, 0, 0, 5);
		menuCtrl.dialogBoxBtnPositive = Button("dialogBoxBtnPositive");
		menuCtrl.dialogAskBtnYes = Button("dialogAskBtnYes");
		menuCtrl.dialogAskBtnNo = Button("dialogAskBtnNo");
		// The experience bar is made at z 0, not at the hiding depth.
		menuCtrl.expBar = Make("expBar");
		menuCtrl.expBar.AddComponent<UIProgressBar>();
		menuCtrl.expBar.AddComponent<scriptExpBar>().centerCtrl = centre;
		menuCtrl.centerCtrl = centre;
		menuCtrl.mainCamera = camera;
		menuCtrl.backgroundCamera = backgroundCamera;
		level.menuCtrl = menuCtrl;
		pet.menuCtrl = menu;

		GameObject textField = menuCtrl.textField = Make("textField", null, 0, 0, 5);
		scriptTextIntro intro = textField.AddComponent<scriptTextIntro>();
		intro.localizedStringsFile = "localizedStrings.xml";
		intro.scrList = textField.AddComponent<UIScrollList>();
		// These are the UIButton components of the ask-dialog buttons made above, so those buttons
		// must exist first.
		intro.btnAskDialogYes = menuCtrl.dialogAskBtnYes.GetComponent<UIButton>();
		intro.btnAskDialogNo = menuCtrl.dialogAskBtnNo.GetComponent<UIButton>();

		GameObject chartboost = scene.chartboost = Make("chartboost");
		chartboost.AddComponent<MyChartboostManager>();
		foodCtrl.MCL = chartboost.AddComponent<MyChartboostListener>();

		// food4 reuses type 0, so types 0 to 3 are all covered and type 0 appears twice.
		foodCtrl.food = Food("food", 0);
		foodCtrl.food1 = Food("food1", 1);
		foodCtrl.food2 = Food("food2", 2);
		foodCtrl.food3 = Food("food3", 3);
		foodCtrl.food4 = Food("food4", 0);
		GameObject prefabText = Make("prefabText");
		prefabText.AddComponent<UIListItemContainer>();
		Make("label", prefabText).AddComponent<SpriteText>();
		Engine.Prefab(prefabText, "prefabs/prefabText");
		return scene;
	}
}
