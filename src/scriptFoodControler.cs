/*
 * Spawns food at random points inside the level controller's moveBound on a timer keyed to the
 * current food count, and places fixed special-food sets at levels 7 and 9. On pause and quit it
 * stores the food count and the special-food flag in PlayerPrefsPro. On launch or resume,
 * backToGame works out how much food grew since the last save time and places it. It also fades
 * bgAudio back in and requests a Chartboost interstitial unless one is in progress.
 * scriptLevelControler on the same object supplies the level, bounds, game-over state and debug
 * flag.
 */
using UnityEngine;
using System.Collections;
using System;

public class scriptFoodControler : MonoBehaviour 
{
	public GameObject food, food1, food2, food3, food4;
	public Vector3 poss; 
	public int foodCount;
	public int unPlacedFood;
	public int currentLevel;
	public float dt;
	public float[] incubateTime;
	public float[] placeBound;
	/// <summary>
	/// Per-level pair read by getEatArea, with level minus one as the row.
	/// </summary>
	public float[,] eatAreaBlock;
	public bool sthIsMoving, menuOpened, passed, gameStarted, spFoodOnCourt, isEating, gameReseted;
	public AudioSource bgAudio;
	public MyChartboostListener MCL;
	
	void Awake()
	{
		placeBound = new float[4];
		eatAreaBlock = new float[,]{{50, 90}, {85, 85}, {97, 85}, {90, 70}, {85, 80}, {90, 80},
								   {80, 85}, {85, 45}, {175, 110}, {90, 50}, {50, 90}, {220, 85}};
		
		if(PlayerPrefsPro.HasKey("gameStarted"))
			gameStarted = PlayerPrefsPro.GetBool("gameStarted");
		else
			gameStarted = false;
		
		if(PlayerPrefsPro.HasKey("gameReseted"))
			gameReseted = PlayerPrefsPro.GetBool("gameReseted");
		else
			gameReseted = false;	
	
		// thisIsDebugBuild is an inspector value, so it can be read here before the level
		// controller's Awake runs.
		if(gameObject.GetComponent<scriptLevelControler>().thisIsDebugBuild == true)
			incubateTime = new float[20]{1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1};
		else
			incubateTime = new float[20]{15, 30, 15, 60, 10, 5, 10, 10, 20, 30, 60, 120, 120, 120, 120, 120, 120, 120, 120, 120};

	}
	
	void Start () 
	{
		// Shares the array built in scriptLevelControler's Awake; Update re-reads it because
		// moveBoundCtrl replaces the array on level changes.
		placeBound = gameObject.GetComponent<scriptLevelControler>().moveBound;
		if (gameStarted == true)
		{
			currentLevel = PlayerPrefsPro.GetInt("level");
			unPlacedFood = PlayerPrefsPro.GetInt("unPlacedFood");
			spFoodOnCourt = PlayerPrefsPro.GetBool("spFoodOnCourt");
		}
		else
		{
			currentLevel = 1;
			unPlacedFood = 0;
			spFoodOnCourt = false;
		}
		
		foodCount = 0;
		menuOpened = false;
		sthIsMoving = false;
		isEating = false;
		dt = 0;
		
		// A saved special-food state is rebuilt first. Otherwise a started, unreset game catches
		// up through backToGame, and a fresh level-1 game gets 15 pieces at once.
		if (spFoodOnCourt == true)
		{
			if (currentLevel == 7)
				placeSPFood2();
			if (currentLevel == 9)
				placeSPFood();
		}
		else if (gameStarted == true && gameReseted == false)
			backToGame();
		else if (currentLevel == 1 && gameReseted == false)
			for(int i = 0; i <= 14; i++)
				placeFood();
	}
	
	void Update () 
	{
		currentLevel = gameObject.GetComponent<scriptLevelControler>().currentLevel;
		placeBound = gameObject.GetComponent<scriptLevelControler>().moveBound;
		// The timer advances only below 18 pieces, outside game over and while not eating.
		if(foodCount < 18 && gameObject.GetComponent<scriptLevelControler>().gameOver == false && isEating == false)
			dt += Time.deltaTime;	

		if(dt >= incubateTime[foodCount] && currentLevel <=12)
		{ 
			if (spFoodOnCourt == false && gameReseted == false)
				placeFood();
			// dt resets even when spawning is skipped, so a blocked spawn waits a full interval
			// again.
			dt=0;
		}
	}
	
	public void backToGame()
	{
		StartCoroutine(backToGame2());
		// After 2 seconds, raises the volume by 0.05 every half second until it reaches 0.5.
		InvokeRepeating("tuneBackAudioVolume",2, 0.5f);
		
		// isAdsing stops a second interstitial request until the listener reports on the current
		// one.
		if (!MCL.isAdsing)
		{
			MCL.isAdsing = true;
			ChartBoostAndroid.cacheInterstitial();
			ChartBoostAndroid.showInterstitial();
		}
	}
	
	public void tuneBackAudioVolume()
	{
		// Starting from 0, this takes about ten steps; the clamp absorbs float drift and the
		// invoke cancels itself.
		if (bgAudio.volume < 0.5f)
			bgAudio.volume += 0.05f;
		else
		{
			bgAudio.volume = 0.5f;
			CancelInvoke("tuneBackAudioVolume");
		}
	}
	
	public IEnumerator backToGame2()
	{
		if (spFoodOnCourt == false) 		
		{
			// When special food is out, nothing is restored.
			yield return(true);
		
			unplacedFoodCalculate();
		
			// Stops at 18 pieces even if more were owed; zeroing unPlacedFood discards the rest.
			while(unPlacedFood > 0 && foodCount < 18)
			{
				placeFood();
				unPlacedFood = unPlacedFood - 1;
			}
			unPlacedFood = 0;
		}
	}
	
	private void unplacedFoodCalculate()
	{
		int timeDChk = 0;
		int[] timeNow = new int[3];
		int[] timeLast = PlayerPrefsPro.GetIntArray("timeLastSaved");
		
		timeNow[0]= System.DateTime.UtcNow.Year;
		timeNow[1]= System.DateTime.UtcNow.DayOfYear;
		timeNow[2] = gameObject.GetComponent<scriptLevelControler>().SecOfTheDay();
		
		// Only the day-of-year field is compared. A different day gives the full 18. Otherwise one
		// piece is added per 90 seconds elapsed, strictly beyond each step, on top of the loaded
		// count and capped at 18: 200 s adds 2, and exactly 180 s adds 1.
		if(timeLast[1] != timeNow[1])
			unPlacedFood = 18;
		else
		{
			timeDChk = timeNow[2] - timeLast[2];
			for(; timeDChk > 90 && unPlacedFood < 18; timeDChk -= 90)
				unPlacedFood += 1;
		}
	}
	
	private void placeFood()
	{		
		if (gameObject.GetComponent<scriptLevelControler>().gameOver == false)
		{
			// Bounds are [minX, maxX, minY, maxY]; float Random.Range includes both ends.
			poss = new Vector3(UnityEngine.Random.Range(placeBound[0]
													 , placeBound[1])
							  ,UnityEngine.Random.Range(placeBound[2]
													 , placeBound[3])
				,0);
			Instantiate(food, poss, Quaternion.identity);
			foodCount += 1;
		}
	}
	
	public void placeSPFood()
	{
		// destroyAllFood clears spFoodOnCourt, so it is set again afterwards; only this level-9
		// path writes the flag to prefs immediately.
		destroyAllFood();
		Instantiate(food1, new Vector3(-160, -280, 0), Quaternion.identity);
		Instantiate(food2, new Vector3(160, -350, 0), Quaternion.identity);
		Instantiate(food3, new Vector3(0, -300, 0), Quaternion.identity);
		spFoodOnCourt = true;
		PlayerPrefsPro.SetBool("spFoodOnCourt", true);
	}
	
	public void placeSPFood2()
	{
		destroyAllFood();
		Instantiate(food4, new Vector3(0, -300, 0), Quaternion.identity);
		spFoodOnCourt = true;
	}
	
	public void destroyAllFood()
	{
		// Relies on spawned prefabs carrying the "food" tag; resetting foodCount restarts the
		// timer at incubateTime[0].
		GameObject[] foods = GameObject.FindGameObjectsWithTag("food");
		foreach(GameObject food in foods)
			Destroy(food);
		spFoodOnCourt = false;
		PlayerPrefsPro.SetBool("spFoodOnCourt", false);
		foodCount = 0;
		GC.Collect();
	}
	
	public float getEatArea(int input)
	{
		// input selects the column; currentLevel must be 1–12.
		return eatAreaBlock[currentLevel - 1, input];
	}

	public void saveFood()
	{
		if (spFoodOnCourt == true)
		{
			PlayerPrefsPro.SetBool("spFoodOnCourt", true);
			PlayerPrefsPro.SetInt("unPlacedFood", 0);
		}
		else
		{
			PlayerPrefsPro.SetBool("spFoodOnCourt", false);
			// The next launch loads this as unPlacedFood and respawns that many pieces before
			// adding time-based growth.
			PlayerPrefsPro.SetInt("unPlacedFood", foodCount);
		}
	}
	
	public void OnApplicationPause(bool paused)
	{
		if (paused == true && gameObject.GetComponent<scriptLevelControler>().gameOver == false)
			saveFood();
		else if (paused == false && PlayerPrefsPro.GetBool("gameReseted") == false)
		{
			// Volume drops to 0 and any running fade is cancelled before backToGame starts a new
			// one.
			bgAudio.volume = 0;
			CancelInvoke("tuneBackAudioVolume");
			backToGame();
		}
	}
	
	public void OnApplicationQuit()
	{
		if (gameObject.GetComponent<scriptLevelControler>().gameOver == false)
			saveFood();
	}
}
