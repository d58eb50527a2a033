/*
 * Drives the player animal through a per-frame state machine of waiting, moving, eating and
 * growing, using level tables read from the scriptLevelControler on centerCtrl. Update picks one
 * branch each frame: the reset coroutine, an end sequence for a win on levels 10 to 12 or for
 * death, the roaming states for levels up to 8, or the fixed-spot states for levels 9 to 12. Other
 * components drive it through flags it reads, such as tick and tock here and gameOver, died and
 * gameReseting on the level controller. Growth runs as chained fade callbacks, first
 * growAnimMiddle and then growAnimLater, which returns the animal to waiting.
 */
using UnityEngine;
using System.Collections;

public class scriptShadowAndAnimal : MonoBehaviour {

	public GameObject animal;
	public GameObject centerCtrl;
	public GameObject menuCtrl;
	public GameObject shadowAnimal;
	public GameObject activatedAnimalSprite;
	public GameObject[] animalSprite = new GameObject[13];
	/// <summary>
	/// Update calls the matching state method each frame; any value outside 0 to 3 hits the default
	/// case and the animal does nothing.
	/// </summary>
	public int stateIndex = 0; // 0 for waiting, 1 for moving, 2 for eating, 3 for growing
	public int level = 0;
	/// <summary>
	/// waitTime and moveSpeed are indexed by level - 1, so level 1 reads element 0; both arrays are
	/// taken from the level controller in Awake.
	/// </summary>
	public int[] waitTime;
	public int[] moveSpeed;
	public int moveSpeedPlus = 0;
	/// <summary>
	/// Counts tick-tock events: at 8 or more turbowling switches on, then the count drops by one
	/// for each second of waitTimePrime, so 8 events take about 8 seconds to drain before
	/// turbowling switches off.
	/// </summary>
	public int tickTocks = 0;
	public float[] moveBound;
	public float[] shadowScale;
	public float counter = 0.0f;
	/// <summary>
	/// One timer shared by several uses: tick decay on levels up to 8, the 40 second move in
	/// Moving2 and the 3 second level 11 ending.
	/// </summary>
	public float waitTimePrime = 0.0f;
	public float posX = 0.0f;
	public float posY = 0.0f;
	public Vector3 dest = new Vector3 (0, 0, 0);
	public Vector3 savedPos = new Vector3 (0, 0, 0);
	public Vector3 nextMove = new Vector3 (0, 0, 0);
	public bool menuHasBeenOpened = false;
	public bool intoGrowing = false;

	public bool sndEatPlayed = false;
	public bool sndGameOverPlayed = false;
	public bool gameResetED = false;
	public bool gameExiting = false;
	public bool tick = false;
	public bool tock = false;
	public bool turbowling = false;
	public SuperSprite SpriteAnimal;

	public AudioSource sndEat;
	public AudioSource sndHooray;
	public AudioSource sndDied;
	
	void Awake()
	{
		scriptLevelControler scriptLevelCtrl = centerCtrl.GetComponent<scriptLevelControler>();
		level = scriptLevelCtrl.currentLevel;
		moveBound = scriptLevelCtrl.moveBound;
		waitTime = scriptLevelCtrl.waitTime;
		moveSpeed = scriptLevelCtrl.moveSpeed;
		// Read only by shadowAdj for levels below 9, as shadowScale[level - 1]; level 1 gives an x
		// scale of 1.13.
		shadowScale = new float[]{1.13f, 1.56f, 1.60f, 2.01f, 2.20f, 2.48f, 2.45f, 2.50f, 0.0f, 0.0f, 0.0f, 0.0f};
	}
	
	// Use this for initialization
	void Start () {
		if (centerCtrl.GetComponent<scriptLevelControler>().currentLevel >= 9) {
			animal.GetComponent<scriptScaleAndDirection>().direction = 1;
			// For example, moveBound[2] = 40 gives z = -20. It places levels 9 and up at a fixed spot
			// facing direction 1.
			transform.position = new Vector3(0, -240, (moveBound[2] - 240)/10);
		}
		stateIndex = 0;
		dest = new Vector3 (0, 0, 0);
		nextMove = new Vector3 (0, 0, 0);
		shadowAnimal.transform.localPosition = new Vector3 (0, 0, 0);
		findActivatedSprite();
		shadowAdj ();

		menuHasBeenOpened = false;
		intoGrowing = false;
		sndEatPlayed = false;
		sndGameOverPlayed = false;
		gameExiting = false;
		tick = false;
		tock = false;
		turbowling = false;
		
		moveSpeedPlus = 0;
		tickTocks = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// backButtonKicked sets gameExiting before its first yield, so holding Escape starts the
		// coroutine only once.
		if (!gameExiting)
			if(Input.GetKey(KeyCode.Escape))
				this.StartCoroutine(backButtonKicked());
		scriptLevelControler scriptLevelCtrl = centerCtrl.GetComponent<scriptLevelControler>();
		level = scriptLevelCtrl.currentLevel;
		
		if (scriptLevelCtrl.gameQuitSwitch) {
			Application.Quit();
		}
		// When the cached sprite has been deactivated, the active one is looked up again and the
		// shadow is rescaled to match it.
		if (!activatedAnimalSprite.active) {
			findActivatedSprite();
			shadowAdj();
		}
		
		// The reset coroutine is started again on every frame this flag stays true.
		if (scriptLevelCtrl.gameReseting) {
			this.StartCoroutine(gameReseting());
		} else {
			if(scriptLevelCtrl.gameOver) {
				if (!scriptLevelCtrl.died && level == 10) {
					SpriteAnimal.DoAnim("move10");
					if (!sndGameOverPlayed) {
						sndHooray.Play();
						PlayerPrefsPro.SetBool("gameReseted", true);
						menuCtrl.GetComponent<scriptMenuCtrl>().goodEnd();
						sndGameOverPlayed = true;
					}
					// Level 10 win: the animal walks left at 100 units per second until x passes
					// -700, for example about 7 seconds from x = 0, with the food and menu flagged
					// open so input is held off; after that the menu opens once.
					if (transform.position.x >= -700) {
						centerCtrl.GetComponent<scriptFoodControler>().menuOpened = true;
						menuCtrl.GetComponent<scriptMenuCtrl>().menuOpened = true;
						transform.position -= new Vector3(100, 0, 0) * Time.deltaTime;
					} else {
						if (!menuHasBeenOpened) {
							menuCtrl.GetComponent<scriptMenuCtrl>().menuOpened = false;
							menuCtrl.GetComponent<scriptMenuCtrl>().openMenu();
							menuHasBeenOpened = true;
						}
					}
				} else if (!scriptLevelCtrl.died && level == 11) {
					SpriteAnimal.DoAnim("grow11");
					if (!sndGameOverPlayed) {
						sndHooray.Play();
						waitTimePrime = 0;
						menuCtrl.GetComponent<scriptMenuCtrl>().goodEnd();
						PlayerPrefsPro.SetBool("gameReseted", true);
						sndGameOverPlayed = true;
					}
					// Level 11 win: waitTimePrime was zeroed on the first frame, so the menu opens
					// after about 3 seconds of the grow animation.
					if (waitTimePrime <= 3) {
						centerCtrl.GetComponent<scriptFoodControler>().menuOpened = true;
						menuCtrl.GetComponent<scriptMenuCtrl>().menuOpened = true;
						waitTimePrime += Time.deltaTime;
					} else {
						if (!menuHasBeenOpened) {
							menuCtrl.GetComponent<scriptMenuCtrl>().menuOpened = false;
							menuCtrl.GetComponent<scriptMenuCtrl>().openMenu();
							menuHasBeenOpened = true;
						}
					}
				} else if (!scriptLevelCtrl.died && level == 12) {
					SpriteAnimal.DoAnim("grow12");
					if (!sndGameOverPlayed) {
						sndHooray.Play();
						menuCtrl.GetComponent<scriptMenuCtrl>().goodEnd();
						PlayerPrefsPro.SetBool("gameReseted", true);
						sndGameOverPlayed = true;
					}
					// Level 12 win: the animal rises at 200 units per second until y passes 1500,
					// for example 8.7 seconds from y = -240.
					if (transform.position.y <= 1500) {
						centerCtrl.GetComponent<scriptFoodControler>().menuOpened = true;
						menuCtrl.GetComponent<scriptMenuCtrl>().menuOpened = true;
						transform.position += new Vector3(0, 200, 0) * Time.deltaTime;
					} else {
						if (!menuHasBeenOpened) {
							menuCtrl.GetComponent<scriptMenuCtrl>().menuOpened = false;
							menuCtrl.GetComponent<scriptMenuCtrl>().openMenu();
							menuHasBeenOpened = true;
						}
					}
				} else if (scriptLevelCtrl.died) {
					SpriteAnimal.DoAnim("die");
					if (!sndGameOverPlayed) {
						sndDied.Play ();
						sndGameOverPlayed = true;
					}
					// menuHasBeenOpened keeps the death dialog from being opened again on later
					// frames.
					if (!menuHasBeenOpened) {
						menuCtrl.GetComponent<scriptMenuCtrl>().openDialog();
						menuHasBeenOpened = true;
					}
				}
			} else if (!scriptLevelCtrl.died) {
				if (level <= 8) {
					// gameResetED is set by the gameReseting coroutine; the first normal frame
					// after a reset restores the wait animation and facing and puts the animal
					// back at z = moveBound[2]/10.
					if (gameResetED) {
						SpriteAnimal.PlayAnim("wait"+level);
						animal.GetComponent<scriptScaleAndDirection>().direction = 1;
						transform.position = new Vector3(0,0,moveBound[2]/10);
						gameResetED = false;
						sndGameOverPlayed = false;
					}
					// Only one branch runs per frame: turbo switches on at 8 events, otherwise
					// waitTimePrime fills to just over one second and then one event is removed;
					// once the count reaches 0, turbo switches off.
					if (tickTocks >= 8 && !turbowling) {
						turbowling = true;
					} else if (waitTimePrime <= 1 && tickTocks > 0) {
						waitTimePrime += Time.deltaTime;
					} else if (tickTocks > 0) {
						waitTimePrime = 0;
						tickTocks--;
					} else if (tickTocks <= 0) {
						waitTimePrime = 0;
						tickTocks = 0;
						turbowling = false;
					}
					// Both flags must be set for a tick-tock; a lone tock is dropped, while a lone
					// tick is kept until a tock arrives.
					if (tick && tock) {
						tickTock();
					} else if (tock && !tick) {
						tock = false;
					}
					switch (stateIndex) {
					case 0:
						Waiting ();
						break;
					case 1:
						Moving ();
						break;
					case 2:
						Eating ();
						break;
					case 3:
						Growing ();
						break;
					default:
						break;
					}
				} else if (level <= 12) {
					switch (stateIndex) {
					case 0:
						Waiting2 ();
						break;
					case 1:
						Moving2 ();
						break;
					case 2:
						Eating2 ();
						break;
					case 3:
						Growing2 ();
						break;
					default:
						break;
					}
				}
			}
		}
	}
	
	// state functions
	void Waiting ()
	{
		if (!SpriteAnimal.IsAnimating()) {
			SpriteAnimal.DoAnim("wait"+level);
		}

		// After waitTime[level - 1] seconds a random destination is drawn inside moveBound: x from
		// [0] to [1], y from [2] to [3], and z = (y - 480)/10, so y = 280 gives z = -20 and lower
		// points sit nearer. The animal faces -1 when the destination lies to its right.
		if (counter < waitTime [level - 1]) {
			counter += Time.deltaTime;
		} else {
			// moveBound is re-read from the level controller here; Eating reuses this cached copy.
			moveBound = centerCtrl.GetComponent<scriptLevelControler>().moveBound;
			scriptScaleAndDirection scriptS = animal.GetComponent<scriptScaleAndDirection>();
			float yDest = Random.Range(moveBound[2], moveBound[3]);
			float zDest = (yDest - 480)/10;
			dest = new Vector3(Random.Range(moveBound[0], moveBound[1]), yDest, zDest);
			if (transform.position.x < dest.x) {
				scriptS.direction = -1;
			} else {
				scriptS.direction = 1;
			}
			stateIndex = 1;
			counter = 0.0f;
		}
	}

	void Waiting2 ()
	{
		if (!SpriteAnimal.IsAnimating()) {
			SpriteAnimal.DoAnim("wait"+level);
		}
		
		if (counter < waitTime [level - 1]) {
			counter += Time.deltaTime;
		} else {
			// On levels 9 and up the destination is fixed, and Moving2 only runs its timer without
			// moving toward it.
			dest = new Vector3(0, -240, 0);
			stateIndex = 1;
			counter = 0.0f;
		}
	}
	
	void Moving ()
	{
		SpriteAnimal.DoAnim("move"+level);
		centerCtrl.GetComponent<scriptFoodControler>().isEating = false;
		menuHasBeenOpened = false;

		if (turbowling) {
			// Turbo adds five times the base speed, so a base of 20 becomes 120 units per second,
			// and the sprite frame rate goes from 5 to 25.
			moveSpeedPlus = moveSpeed[level - 1] * 5;
			activatedAnimalSprite.GetComponent<PackedSprite>().SetFramerate(25);
		} else {
			moveSpeedPlus = 0;
			activatedAnimalSprite.GetComponent<PackedSprite>().SetFramerate(5);
		}

		nextMove = (dest - transform.position).normalized * (moveSpeed[level - 1] + moveSpeedPlus)*Time.deltaTime;
		// When the remaining distance is within this frame's step, the animal snaps onto dest and
		// stops instead of overshooting; squared lengths are compared so no square root is needed.
		if ((dest-transform.position).sqrMagnitude <= nextMove.sqrMagnitude) {
			transform.position = dest;
			Stopping ();
		} else if (transform.position != dest) {
			transform.position += nextMove;
		} else {
			Stopping();
		}
	}

	void Moving2 ()
	{
		SpriteAnimal.DoAnim("move"+level);
		centerCtrl.GetComponent<scriptFoodControler>().isEating = false;
		menuHasBeenOpened = false;

		// The moving state on levels 9 and up lasts 40 seconds, after which Stopping puts the
		// animal back at its fixed spot.
		if (waitTimePrime >= 40){
			Stopping();
			waitTimePrime = 0;
		} else {
			waitTimePrime += Time.deltaTime;
		}
	}
	
	void Eating ()
	{
		SpriteAnimal.DoAnim("eat"+level);
		centerCtrl.GetComponent<scriptFoodControler>().isEating = true;

		if (!sndEatPlayed) {
			sndEat.Play();
			sndEatPlayed = true;
		}
		// Eating lasts 3 seconds; then a new destination is drawn in the same way as in Waiting
		// and the eat sound is re-armed.
		if (counter < 3) {
			counter += Time.deltaTime;
		} else {
			scriptScaleAndDirection scriptS = animal.GetComponent<scriptScaleAndDirection>();
			float yDest = Random.Range(moveBound[2], moveBound[3]);
			float zDest = (yDest - 480)/10;
			dest = new Vector3(Random.Range(moveBound[0], moveBound[1]), yDest, zDest);
			if (transform.position.x < dest.x)
			{
				scriptS.direction = -1;
			}
			else
			{
				scriptS.direction = 1;
			}
			sndEatPlayed = false;
			stateIndex = 1;
			counter = 0;
		}
	}

	void Eating2 ()
	{
		SpriteAnimal.DoAnim("eat"+level);
		centerCtrl.GetComponent<scriptFoodControler>().isEating = true;
		if (!sndEatPlayed) {
			sndEat.Play();
			sndEatPlayed = true;
		}
		if (counter < 3) {
			counter += Time.deltaTime;
		} else {
			dest = new Vector3(0, -240, 0);
			sndEatPlayed = false;
			stateIndex = 1;
			counter = 0;
		}
	}
	
	void Growing ()
	{
		// intoGrowing makes this block run once per growth; growAnimLater clears it. Level 8
		// passes 5f where other levels pass 1f to the sprite fade that leads to growAnimMiddle.
		if (!intoGrowing) {
			sndEat.Play ();
			centerCtrl.GetComponent<scriptFoodControler>().menuOpened = true;
			menuCtrl.GetComponent<scriptMenuCtrl>().menuOpened = true;
			centerCtrl.GetComponent<scriptFoodControler>().isEating = true;
			SpriteAnimal.PlayAnim("grow"+(level-1));
			findActivatedSprite();
			if (centerCtrl.GetComponent<scriptLevelControler>().currentLevel == 8) {
				FadeSpriteAlpha.Do(activatedAnimalSprite.GetComponent<PackedSprite>(),EZAnimation.ANIM_MODE.Pong,Color.black,Color.clear,EZAnimation.linear,5f, 0.0f, null, growAnimMiddle);
			} else {
				FadeSpriteAlpha.Do(activatedAnimalSprite.GetComponent<PackedSprite>(),EZAnimation.ANIM_MODE.Pong,Color.black,Color.clear,EZAnimation.linear,1f, 0.0f, null, growAnimMiddle);
			}
			FadeSpriteAlpha.Do(shadowAnimal.GetComponent<PackedSprite>(),EZAnimation.ANIM_MODE.Pong,Color.black,Color.clear,EZAnimation.linear,1f, 0.0f, null, null);
			intoGrowing = true;
		}
	}

	void Growing2 ()
	{
		if (!intoGrowing) {
			centerCtrl.GetComponent<scriptFoodControler>().menuOpened = true;
			menuCtrl.GetComponent<scriptMenuCtrl>().menuOpened = true;
			centerCtrl.GetComponent<scriptFoodControler>().isEating = true;
			// Level 9 plays grow8 and levels 10 to 12 play grow9 before the fade that leads to
			// growAnimMiddle.
			if (centerCtrl.GetComponent<scriptLevelControler>().currentLevel == 9) {
				SpriteAnimal.PlayAnim("grow8");
			} else {
				SpriteAnimal.PlayAnim("grow9");
			}
			findActivatedSprite();
			FadeSpriteAlpha.Do(activatedAnimalSprite.GetComponent<PackedSprite>(),EZAnimation.ANIM_MODE.Pong,Color.black,Color.clear,EZAnimation.linear,1f, 0.0f, null, growAnimMiddle);
			FadeSpriteAlpha.Do(shadowAnimal.GetComponent<PackedSprite>(),EZAnimation.ANIM_MODE.Pong,Color.black,Color.clear,EZAnimation.linear,1f, 0.0f, null, null);
			intoGrowing = true;
		}
	}
	
	/// <summary>
	/// Runs when the fade-out finishes: it picks up the new active sprite, rescales the shadow,
	/// moves level 9 to the fixed spot, and fades both sprites back in, chaining growAnimLater.
	/// </summary>
	void growAnimMiddle(EZAnimation anim)
	{
		SpriteAnimal.DoAnim("eat"+level);
		findActivatedSprite();
		shadowAdj();
		sndHooray.Play();
		if (centerCtrl.GetComponent<scriptLevelControler>().currentLevel == 9) {
			animal.GetComponent<scriptScaleAndDirection>().direction = 1;
			transform.position = new Vector3(0, -240, (moveBound[2] - 240)/10);
		}
		FadeSpriteAlpha.Do(shadowAnimal.GetComponent<PackedSprite>(),EZAnimation.ANIM_MODE.Pong,Color.clear,Color.black,EZAnimation.linear,1f, 0.0f, null, null);
		FadeSpriteAlpha.Do(activatedAnimalSprite.GetComponent<PackedSprite>(),EZAnimation.ANIM_MODE.Pong,Color.clear,Color.black,EZAnimation.linear,1f, 0.0f, null, growAnimLater);
		menuCtrl.GetComponent<scriptMenuCtrl>().favorAsked = false;
	}

	/// <summary>
	/// Ends the growth: it reopens the menu, clears intoGrowing so a later growth can start, resets
	/// the turbo state and returns to waiting through Stopping.
	/// </summary>
	void growAnimLater(EZAnimation anim)
	{
		menuCtrl.GetComponent<scriptMenuCtrl>().menuOpened = false;
		menuCtrl.GetComponent<scriptMenuCtrl>().openMenu();
		centerCtrl.GetComponent<scriptFoodControler>().isEating = false;
		SpriteAnimal.StopAnim();
		intoGrowing = false;
		Stopping ();
		tickTocks = 0;
		turbowling = false;
	}
	
	void Stopping ()
	{
		// Levels 9 and up are always put back at the same fixed spot that Start uses; lower levels
		// stay where they stopped.
		if (level >= 9) {
			animal.GetComponent<scriptScaleAndDirection>().direction = 1;
			transform.position = new Vector3(0, -240, (moveBound[2] - 240)/10);
		}
		stateIndex = 0;
		counter = 0;
	}

	void shadowAdj ()
	{
		if (level < 9) {
			// The x scale comes from the table and the y scale is fixed at 0.5; levels 9 and up
			// get a zero scale, which hides the shadow.
			shadowAnimal.transform.localScale = new Vector3 (shadowScale[level-1], 0.5f, 0);
		} else {
			shadowAnimal.transform.localScale = new Vector3 (0, 0, 0);
		}
	}

	void findActivatedSprite ()
	{
		// The first active entry in array order wins; if none is active, the previous reference is
		// kept, and only a null one falls back to the first sprite.
		for (int a = 1; a <= 12; ++a) {
			if (animalSprite[a-1].active) {
				activatedAnimalSprite = animalSprite[a-1];
				break;
			}
		}
		if (activatedAnimalSprite == null) {
			activatedAnimalSprite = animalSprite[0];
		}
	}

	void tickTock ()
	{
		tick = false;
		tock = false;
		tickTocks++;
		if (stateIndex == 0) {
			// In the waiting state the counter jumps to the full wait time, so the next Waiting
			// call picks a destination at once; while moving, the animal stops where it is.
			counter = waitTime[level -1];
		} else if (stateIndex == 1) {
			Stopping();
		}
		sndEat.Play();
		Debug.Log ("tick tock!! :0)");
	}

	/// <summary>
	/// The reset stops the animal, clears food and resets the level controller; it resumes on the
	/// next frame, then looks up the active sprite again and fades it and the shadow back in.
	/// </summary>
	public IEnumerator gameReseting() {
		Stopping ();
		centerCtrl.GetComponent<scriptFoodControler>().destroyAllFood();
		centerCtrl.GetComponent<scriptLevelControler>().gameReset();
		gameResetED = true;
		waitTimePrime = 0;
		sndGameOverPlayed = false;
		yield return true;
		findActivatedSprite();
		shadowAdj();

		FadeSpriteAlpha.Do(shadowAnimal.GetComponent<PackedSprite>(),EZAnimation.ANIM_MODE.Pong,Color.clear,Color.black,EZAnimation.linear,1f, 0.0f, null, null);
		FadeSpriteAlpha.Do(activatedAnimalSprite.GetComponent<PackedSprite>(),EZAnimation.ANIM_MODE.Pong,Color.clear,Color.black,EZAnimation.linear,1f, 0.0f, null, null);
	}

	public IEnumerator backButtonKicked ()
	{
		gameExiting = true;
		Stopping();
		yield return new WaitForSeconds (1);
		// Update sees this switch on its next frame and calls Application.Quit, so the quit comes
		// about one second after Escape.
		centerCtrl.GetComponent<scriptLevelControler>().gameQuitSwitch = true;
	}
}
