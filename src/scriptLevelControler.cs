/*
 * Holds level, experience and end-of-game state, saves them with PlayerPrefsPro, and drives level
 * changes in the food controller, background and menu. Awake restores the saved level and flags,
 * sizes the play area from the screen ratio and fills the per-level tables. expAdd counts
 * experience; at its thresholds it triggers level ups, special food at levels 7 and 9, or the end
 * check above level 9. Past level 9, a countdown of real seconds spent away builds up across
 * launches, and seven days marks the player as died. Pause and quit choose between a normal, a
 * died and a reset save.
 */
using UnityEngine;

public class scriptLevelControler : MonoBehaviour 
{
	public int currentLevel, currentExp, nextExp, timePassed, countDown, screenType;
	/// <summary>
	/// needExp, waitTime and moveSpeed are indexed by level minus one; the three time arrays hold
	/// year, day of year and second of day.
	/// </summary>
	public int[] needExp, timeCorrection, waitTime, moveSpeed, timeInitialized, timeLastSaved, timeCurrent;
	public float[] moveBound, screenBound;
	public bool up, gameStarted, gameOver, died, gameQuitSwitch, gameReseting, gameReseted, thisIsDebugBuild;
	public scriptBackground backgroundCtrl;
	public scriptMenuCtrl menuCtrl;

	void Awake()
	{
		// Runs first so that timeLastSaved is loaded before chkGameOver uses it below.
		loadTimes();
		
		if(PlayerPrefsPro.HasKey("gameStarted"))
			gameStarted = PlayerPrefsPro.GetBool("gameStarted");
		else
			gameStarted = false;
		
		if(gameStarted == true)
		{
			currentLevel = PlayerPrefsPro.GetInt("level");
			currentExp = PlayerPrefsPro.GetInt("exp");
		}
		else
		{
			currentLevel = 1;
			currentExp = 0;
		}
		
		if(PlayerPrefsPro.HasKey("died"))
			died = PlayerPrefsPro.GetBool("died");
		else
			died = false;	
		
		// Above level 9 the saved state decides whether the game has already ended; at lower
		// levels the countdown is zeroed and the end flags are cleared.
		if(currentLevel > 9)
			gameOver = chkGameOver(false);
		else
		{
			PlayerPrefsPro.SetInt("countDown", 0);
			died = false;
			gameOver = false;
		}
		
		if(PlayerPrefsPro.HasKey("gameReseted"))
			gameReseted = PlayerPrefsPro.GetBool("gameReseted");
		else
			gameReseted = false;
		
		int ratio = ScreenRatio.scrnRatio();
		
		switch (ratio)
		{
			// screenBound is [minX, maxX, minY, maxY] for the ScreenRatio bucket.
			case 1:
				screenBound = new float[]{-320, 320, -512, 256};
				break;
			case 2:
				screenBound = new float[]{-320, 320, -480, 240};
				break;
			case 3:
				screenBound = new float[]{-320, 320, -512, 256};
				break;
			case 4:
				screenBound = new float[]{-320, 320, -568, 284};
				break;
			default:
				screenBound = new float[]{-320, 320, -480, 240};
				break;
		}
		// Needs screenBound and currentLevel already set.
		moveBoundCtrl();
		
		
		if(thisIsDebugBuild == true)
			needExp = new int[12]{1, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2};
		else
			needExp = new int[12]{12, 20, 35, 70, 120, 150, 175, 175, 70, 150, 150, 150};
		waitTime = new int[12]{3, 3, 3, 3, 3, 3, 3, 4, 6, 10, 10, 10};
		moveSpeed = new int[12]{20, 40, 35, 30, 30, 30, 15, 10, 0, 0, 0, 0};
		
		gameQuitSwitch = false;
	}
	
	void Start () 
	{
		gameReseting = false;
		// Start runs after every Awake, so currentLevel and needExp are both ready here.
		nextExp = needExp[currentLevel - 1];
	}
	
	public bool expAdd(int input)
	{
		// A normal point levels up only when currentExp exceeds nextExp, so level 1 needing 12
		// levels up on the 13th point. Inputs 1–3 jump straight to level 10, 11 or 12.
		if (input == 0)
		{
			currentExp += 1;
			if (currentExp > nextExp)
			{
				up = true;
				levelUP(input);
			}
			else
				up = false;
		}
		else
		{
			levelUP(input);
			up = true;
		}
			
		// Reaching exactly nextExp at level 7 or 9 places special food and reports no level up, so
		// the following point levels up; above level 9 it ends the game instead.
		if (currentLevel == 7 && currentExp == nextExp)
		{
			GetComponent<scriptFoodControler>().placeSPFood2();
			up = false;
		}
		else if (currentLevel == 9 && currentExp == nextExp)
		{
			GetComponent<scriptFoodControler>().placeSPFood();
			up = false;
		}
		else if (currentLevel > 9 && currentExp == nextExp)
		{
			gameOver = chkGameOver(true);
			GetComponent<scriptFoodControler>().destroyAllFood();
			up = false;
			backgroundCtrl.levelChange();
		}
		return up;
	}
	
	private void moveBoundCtrl()
	{
		moveBound = new float[4];
		moveBound[0] = screenBound[0];
		moveBound[1] = screenBound[1];
		moveBound[2] = screenBound[2] + 90;
		moveBound[3] = screenBound[3];
		
		// Limits the upper Y edge. From level 10 it is 35 units above the raised floor; at ratio 4
		// that gives −478 to −443. Level 9 caps it at −185 and level 8 at 0.
		if (currentLevel >= 10)
			moveBound[3] = moveBound[2] + 35;
		else if (currentLevel == 9)
			moveBound[3] = -185;
		else if(currentLevel == 8)
			moveBound[3] = 0;
	}
	
	private void levelUP(int input)
	{
		GetComponent<scriptFoodControler>().destroyAllFood();
		// Inputs outside 0–3 leave the level unchanged but still clear experience and save.
		if (input == 0)
			currentLevel += 1;
		else if (input == 1)
			currentLevel = 10;
		else if (input == 2)
			currentLevel = 11;
		else if (input == 3)
			currentLevel = 12;
		currentExp = 0;
		// The lookup needs currentLevel in 1–12.
		nextExp = needExp[currentLevel - 1];
		moveBoundCtrl();
		backgroundCtrl.levelChange();
		gameSave();
		menuCtrl.ViewSave();
	}
	
	public float expRatio()
	{
		// The float cast keeps the fraction; for example, 6 of 12 gives 0.5.
		return (float)currentExp / nextExp;
	}
	
	public int SecOfTheDay()
	{
		// Seconds since UTC midnight, from 0 to 86399.
		System.DateTime now = System.DateTime.UtcNow;
		return now.Hour*60*60 
					+ now.Minute*60 
					+ now.Second;
	}
	
	public void loadTimes()
	{
		timeInitialized = new int[3];
		timeLastSaved = new int[3];
		timeCurrent = new int[3];
		
		timeCurrent[0 ] = System.DateTime.UtcNow.Year;
		timeCurrent[1 ] = System.DateTime.UtcNow.DayOfYear;
		timeCurrent[2 ] = SecOfTheDay();
		
		if(PlayerPrefsPro.HasKey("timeInitialized"))
		{
			timeInitialized = PlayerPrefsPro.GetIntArray("timeInitialized");
			timeLastSaved = PlayerPrefsPro.GetIntArray("timeLastSaved");
		}
		else
		{
			// On first launch both arrays reference timeCurrent, and the same values are stored as
			// the initial save time.
			timeInitialized = timeCurrent;
			timeLastSaved = timeCurrent;
			PlayerPrefsPro.SetIntArray("timeInitialized", timeInitialized);
			PlayerPrefsPro.SetIntArray("timeLastSaved", timeLastSaved);
		}
	}
	
	public bool chkGameOver(bool ingame)
	{
		// A died state stays final. ingame true means the last level was completed in play, so the
		// good ending is shown.
		if (died == true)
		{
			return true;
		}
		else if (ingame == true)
		{
			menuCtrl.goodEnd();
			died = false;
			return true;
		}
		else
		{
			timeCurrent[0 ] = System.DateTime.UtcNow.Year;
			timeCurrent[1] = System.DateTime.UtcNow.DayOfYear;
			timeCurrent[2] = SecOfTheDay();
			
			if(PlayerPrefsPro.HasKey("countDown"))
				countDown = PlayerPrefsPro.GetInt("countDown");
			else
				countDown = 0;
			
			// Across a year boundary, 365 is added to the day so the difference stays positive;
			// for example, day 2 after day 364 counts as 3 days.
			if (timeCurrent[0] > timeLastSaved[0] && timeCurrent[1] < timeLastSaved[1])
				timeCurrent[1] += 365;
			
			// Adds the time since the last save to the stored countdown; for example, one day and
			// 3600 seconds adds 90000.
			countDown += (timeCurrent[1] - timeLastSaved[1]) * 86400 + (timeCurrent[2] - timeLastSaved[2]);
			PlayerPrefsPro.SetInt("countDown", countDown);
			
			// 604800 seconds equals seven days.
			if(countDown >= 7*24*60*60)
			{
				died = true;
				return true;
			}
			else
			{
				died = false;
				return false;
			}
		}
		
	}
	
	public void gameReset()
	{
		// If not died, the game returns to level 1. If died, the level is kept while experience,
		// the died flag and the countdown are cleared. Both branches save.
		if (died == false)
		{	
			currentLevel = 1;
			currentExp = 0;
			gameOver = false;
			died = false;
			countDown = 0;
			moveBoundCtrl();
			backgroundCtrl.levelChange();
			PlayerPrefsPro.SetInt("countDown", countDown);
			gameSave();
			gameReseting = false;
		}
		else
		{
			currentExp = 0;
			gameOver = false;
			died = false;
			countDown = 0;
			moveBoundCtrl();
			backgroundCtrl.levelChange();
			PlayerPrefsPro.SetBool("died", died);
			PlayerPrefsPro.SetInt("countDown", countDown);
			gameSave();
			gameReseting = false;
		}		
	}
	
	public void gameSave()
	{
		// Every save clears gameReseted and stamps timeLastSaved with the current time, which
		// chkGameOver and the food controller later measure from.
		PlayerPrefsPro.SetBool("gameStarted", gameStarted);
		PlayerPrefsPro.SetInt("level", currentLevel);
		PlayerPrefsPro.SetInt("exp", currentExp);
		PlayerPrefsPro.SetBool("gameReseted", false);
		
		timeCurrent = new int[3];
		timeLastSaved = new int[3];

		timeCurrent[0] = System.DateTime.UtcNow.Year;
		timeCurrent[1] = System.DateTime.UtcNow.DayOfYear;
		timeCurrent[2] = SecOfTheDay();
		timeLastSaved = timeCurrent;
		
		PlayerPrefsPro.SetIntArray("timeLastSaved", timeLastSaved);
	}
	
	public void gameSaveDied()
	{
		// Stores exp 0 and sets died and gameReseted, so the next launch skips food restoration
		// and spawning in the food controller.
		PlayerPrefsPro.SetBool("gameStarted", gameStarted);
		PlayerPrefsPro.SetInt("level", currentLevel);
		PlayerPrefsPro.SetInt("exp", 0);
		PlayerPrefsPro.SetBool("died", true);
		PlayerPrefsPro.SetBool("gameReseted", true);
		
		timeCurrent = new int[3];
		timeLastSaved = new int[3];

		timeCurrent[0] = System.DateTime.UtcNow.Year;
		timeCurrent[1] = System.DateTime.UtcNow.DayOfYear;
		timeCurrent[2] = SecOfTheDay();
		timeLastSaved = timeCurrent;
		
		PlayerPrefsPro.SetIntArray("timeLastSaved", timeLastSaved);
		
		PlayerPrefsPro.SetInt("countDown", 0);
	}
	
	public void OnApplicationPause(bool pau)
	{
		// Pausing saves normally while the game is running and uses the died save after death;
		// resuming reloads the time stamps.
		if (gameOver == false && pau == true)
			gameSave();
		else if (died == true && pau == true)
		{
			gameSaveDied();
		}
		else if (pau == false)
		{
			loadTimes();
		}
	}
	
	public void OnApplicationQuit()
	{
		if (died == true || gameReseted == true)
		{
			gameSaveDied();
		}
		else if (gameOver == true)
		{
			gameReset();
			gameSave();
			// Set after gameSave because gameSave clears this flag; a won game is thus stored as
			// reset to level 1.
			PlayerPrefsPro.SetBool("gameReseted", true);
		}
		else
		{
			gameSave();
		}
	}
}
