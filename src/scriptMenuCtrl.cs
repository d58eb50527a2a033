/*
 * Drives the level-browser menu, the end-of-game dialog and the rating ask by moving their
 * prebuilt objects between on-screen positions at z -200/-210 and the parked backgroundPosition.
 * Open calls run as coroutines that set the flags and scriptFoodControler.menuOpened (so food
 * input pauses), place the objects, yield one frame, then set the message through scriptTextIntro.
 * Close calls reverse this, and closeMenu can chain straight into the next dialog. The static
 * viewedList and clearedList are saved under PlayerPrefsPro keys by ViewSave on pause, on quit, in
 * goodEnd and when the end dialog closes.
 */
using UnityEngine;
using System.Collections;
public class scriptMenuCtrl : MonoBehaviour
{
	public GameObject menuBackground;
	public GameObject buttonLeft;
	public GameObject buttonRight;
	public GameObject buttonExit;
	public GameObject buttonBook;
	public GameObject textField;
	public GameObject levelImage;
	public GameObject centerCtrl;
	public GameObject textCurrentViewLevel;
	public GameObject btnFreeGame;
	public GameObject expBar;
	//dialog references below
	public GameObject dialogBoxBackground;
	public GameObject dialogBoxBtnPositive;
	public GameObject dialogAskBtnYes;
	public GameObject dialogAskBtnNo;
	public bool menuOpened = false;
	public bool dialogOpened = false;
	public bool gameReseted = false;
	public bool favorAsked = false;
	public bool rated = false;
	public int currentLevel;
	public int currentViewLevel;
	public string tempLV;
	public Vector3 backgroundPosition;
	public Vector3 btnBookForegroundPos;
	public Vector3 btnFreeGamePos;
	public Camera mainCamera;
	public Camera backgroundCamera;
	/// <summary>
	/// One flag per level 1 to 12, indexed by level minus 1; openMenu2 sets it for the current
	/// level, and the browse buttons may only land on flagged levels.
	/// </summary>
	public static bool[] viewedList = new bool[12];
	/// <summary>
	/// One flag per ending, indexed by level minus 10, so levels 10, 11 and 12 map to slots 0, 1
	/// and 2.
	/// </summary>
	public static bool[] clearedList = new bool[3];
	/// <summary>
	/// Loads saved progress here because Start branches on gameReseted; placeUI also runs here, so
	/// the cameras and corner buttons are positioned before the first frame.
	/// </summary>
	void Awake(){
		if (PlayerPrefsPro.HasKey ("viewedList")) {
			viewedList = PlayerPrefsPro.GetBoolArray ("viewedList");
		} else {
			for(int i=0;i<12;i++){
				viewedList[i] = false;
			}
		}
		if(PlayerPrefsPro.HasKey("clearedList")){
			clearedList = PlayerPrefsPro.GetBoolArray ("clearedList");
		}else{
			for(int i=0;i<3;i++){
				clearedList[i] = false;
			}
		}
		if(PlayerPrefsPro.HasKey("gameReseted")){
			gameReseted = PlayerPrefsPro.GetBool("gameReseted");
		}else{
			gameReseted = false;
		}
		placeUI ();
		// Only the key's presence counts here, not its stored value.
		rated = PlayerPrefsPro.HasKey("rated");
	}
	void Start()
	{
		// goodEnd deletes this key, so after a reset the rating question can be asked again.
		favorAsked = PlayerPrefsPro.HasKey("ratingAsked");
		menuOpened = false;
		dialogOpened = false;
		scriptLevelControler lvCtrl = centerCtrl.GetComponent<scriptLevelControler> ();
		currentLevel = lvCtrl.currentLevel;
		// The browser starts at level 1 here; openMenu2 moves it to currentLevel when the menu
		// actually opens.
		currentViewLevel = 1;
		textCurrentViewLevel.GetComponent<SpriteText> ().Text = "LV" + currentViewLevel;
		backgroundPosition = new Vector3 (0f,0f,5f);
		// A reset saved by goodEnd takes priority and shows the end dialog. Otherwise the menu
		// opens by itself only on level 1, and setting gameStarted keeps it from opening again.
		if (gameReseted) {
			openDialog();
		} else if (currentLevel == 1&&!lvCtrl.gameStarted) {
			openMenu ();
			lvCtrl.gameStarted=true;
		}
	}
	/// <summary>
	/// Opens the store review page and records rated both in memory and in PlayerPrefsPro, so
	/// closeMenu stops asking.
	/// </summary>
	public void goRating(){
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.zalbelio.pomato&reviewId=0");
		rated = true;
		PlayerPrefsPro.SetBool("rated",true);
		closeAskDialog ();
	}
	public void freeGames(){
		Application.OpenURL ("http://www.zalbelio.example");
	}

	/// <summary>
	/// Chooses a half-width and half-height for the screen class from ScreenRatio.scrnRatio, and
	/// anchors the corner UI to them, since the main camera's orthographicSize is set to that
	/// half-height. For example, case 4 gives height 568, so the book button goes to (275, 523),
	/// the free-game button to (195, -528) and the exp bar to (-105, 548).
	/// </summary>
	public void placeUI(){
		float width,height;
		switch (ScreenRatio.scrnRatio ()) {
		case 1:
			width = 384;
			height = 512;
			backgroundCamera.orthographicSize = 420;
			break;
		case 2:
			width = 320;
			height = 480;
			backgroundCamera.orthographicSize = 480;
			break;
		case 3:
			width = 320;
			height = 512;
			backgroundCamera.orthographicSize = 480;
			break;
		case 4:
			width = 320;
			height = 568;
			backgroundCamera.orthographicSize = 480;
			break;
		default:
			width = 320;
			height = 480;
			backgroundCamera.orthographicSize = 480;
			break;
		}
		mainCamera.orthographicSize = height;
		// These two positions are kept because every close method moves the buttons back here
		// after a dialog has parked them at backgroundPosition.
		btnFreeGamePos = new Vector3 (width-125,40-height,-200);
		btnBookForegroundPos = new Vector3 (width-45,height-45,-200);
		expBar.transform.position = new Vector3 (215-width,height-20,-200);
		btnFreeGame.transform.position = btnFreeGamePos;
		buttonBook.transform.position = btnBookForegroundPos;
	}
	/// <summary>
	/// The flags are set at once, so food input stops during the 2-second wait before the question
	/// appears.
	/// </summary>
	public void openAskDialog(){
		menuOpened = true;
		centerCtrl.GetComponent<scriptFoodControler> ().menuOpened = true;
		StartCoroutine (openAskDialog2 ());
	}
	public void openDialog(){
		StartCoroutine (openDialog2 ());
	}

	public void openMenu()
	{
		StartCoroutine(openMenu2());
	}
	public IEnumerator openAskDialog2()
	{	
		// After the wait, a dialog opened in the meantime wins: dialogOpened makes this coroutine
		// skip its work.
		yield return new WaitForSeconds(2f);
		
		if(!dialogOpened){
		centerCtrl.GetComponent<scriptFoodControler>().menuOpened = true;
		dialogOpened = true;
		favorAsked = true;
		dialogBoxBackground.transform.position = new Vector3(0,0,-200);	
		buttonBook.transform.position = backgroundPosition;
		btnFreeGame.transform.position = backgroundPosition;
		dialogAskBtnYes.transform.position = new Vector3(-120,-160,-210);
		dialogAskBtnNo.transform.position = new Vector3(120,-160,-210);
		textField.transform.position = new Vector3(0,35,-210);	
		// The text is set one frame after the text field has moved into view.
		yield return true;
		textField.GetComponent<scriptTextIntro>().changeText("askForRating");
		// Saving the key makes Start set favorAsked in later sessions, so closeMenu does not ask
		// again.
		PlayerPrefsPro.SetBool ("ratingAsked", true);
	}
	
	}

	/// <summary>
	/// Shows the one-button dialog. Its message depends on the endings cleared, the level
	/// controller's died flag and a pending reset.
	/// </summary>
	public IEnumerator openDialog2()
	{
		if(!dialogOpened){
		scriptLevelControler levelCtrl = centerCtrl.GetComponent<scriptLevelControler>();
			currentLevel = levelCtrl.currentLevel;
			centerCtrl.GetComponent<scriptFoodControler>().menuOpened = true;
		dialogOpened = true;
		dialogBoxBackground.transform.position = new Vector3(0,0,-200);	
		buttonBook.transform.position = backgroundPosition;
		btnFreeGame.transform.position = backgroundPosition;
		dialogBoxBtnPositive.transform.position = new Vector3(0,-160,-210);
		textField.transform.position = new Vector3(0,35,-210);	
			yield return true;
			// allFinished needs all three endings cleared, plus either no death or a pending
			// reset. For example, two endings cleared with died false gives notAllFinished, and
			// died true with no reset gives dead.
			bool allClear = clearedList[0]&&clearedList[1]&&clearedList[2];
			if(allClear){
				if(!levelCtrl.died||gameReseted){
					textField.GetComponent<scriptTextIntro>().changeText("allFinished");
					yield break;
				}
			}
			if(!levelCtrl.died||gameReseted){
			textField.GetComponent<scriptTextIntro>().changeText("notAllFinished");
			}else if(levelCtrl.died){
			textField.GetComponent<scriptTextIntro>().changeText("dead");
			}
		}

	}
	/// <summary>
	/// The menuOpened guard keeps a second call from reopening the menu. The browser jumps to the
	/// current level.
	/// </summary>
	public IEnumerator openMenu2()
	{
		if(!menuOpened){
		scriptLevelControler levelCtrl = centerCtrl.GetComponent<scriptLevelControler>();
		currentLevel = levelCtrl.currentLevel;
		currentViewLevel = currentLevel;
		centerCtrl.GetComponent<scriptFoodControler>().menuOpened = true;
			menuOpened = true;
			// This needs currentLevel in 1..12. Marking the level viewed is what lets viewLevelUp
			// and viewLevelDown reach it later.
			viewedList[currentViewLevel-1] = true;
			menuBackground.transform.position = new Vector3(0,0,-200);	
			buttonLeft.transform.position = new Vector3(-160,-360,-210);
			buttonRight.transform.position = new Vector3(160,-360,-210);
			buttonExit.transform.position = new Vector3(220,370,-210);
			buttonBook.transform.position = backgroundPosition;
			textField.transform.position = new Vector3(0,-187,-210);	
			btnFreeGame.transform.position = backgroundPosition;
			yield return true;
			changeDisplay();
		}

	}
	/// <summary>
	/// Hides the menu and restores the corner buttons. Whether or not the menu was open, it then
	/// chains into the end dialog when the level controller reports gameOver, or else into the
	/// rating ask from level 4 on if neither asked nor rated.
	/// </summary>
	public void closeMenu()

	{
		if (menuOpened) {
						centerCtrl.GetComponent<scriptFoodControler> ().menuOpened = false;
						menuOpened = false;
						menuBackground.transform.position = backgroundPosition;
						buttonLeft.transform.position = backgroundPosition;
						buttonRight.transform.position = backgroundPosition;
						buttonExit.transform.position = backgroundPosition;
						buttonBook.transform.position = btnBookForegroundPos;
						textField.transform.position = backgroundPosition;
						btnFreeGame.transform.position	= btnFreeGamePos;
						// Puts levelImage back at local z -1, because changeDisplay may have
						// parked it at backgroundPosition for an uncleared ending.
						levelImage.transform.localPosition = new Vector3 (0, 0, -1);
				}
		if (centerCtrl.GetComponent<scriptLevelControler> ().gameOver) {
			openDialog();
		}else if(currentLevel>=4&&!favorAsked&&!rated){
			openAskDialog();
		}
	}
	public void closeDialog()
	{
		StartCoroutine(closeDialog2());
	}
	/// <summary>
	/// Saves progress, sets gameReseting and clears gameReseted on both controllers, and stores
	/// gameReseted false so the end dialog does not return at the next launch. The visuals are
	/// hidden one frame later.
	/// </summary>
	public IEnumerator closeDialog2()
	{
		ViewSave ();
		centerCtrl.GetComponent<scriptLevelControler> ().gameReseting = true;
		centerCtrl.GetComponent<scriptFoodControler>().menuOpened = false;
		centerCtrl.GetComponent<scriptLevelControler>().gameReseted = false;
		centerCtrl.GetComponent<scriptFoodControler>().gameReseted = false;
		gameReseted = false;

		PlayerPrefsPro.SetBool("gameReseted",false);

		yield return true;
		dialogBoxBackground.transform.position = backgroundPosition;	
		buttonBook.transform.position = btnBookForegroundPos;
		btnFreeGame.transform.position = btnFreeGamePos;
		dialogBoxBtnPositive.transform.position = backgroundPosition;
		textField.transform.position = backgroundPosition;	
		menuOpened = false;
		dialogOpened = false;
		
	}
	/// <summary>
	/// Runs immediately rather than as a coroutine; goRating calls it right after opening the
	/// review page.
	/// </summary>
	public void closeAskDialog()
	{
		dialogBoxBackground.transform.position = backgroundPosition;	
		buttonBook.transform.position = btnBookForegroundPos;
		btnFreeGame.transform.position = btnFreeGamePos;
		dialogAskBtnYes.transform.position = backgroundPosition;
		dialogAskBtnNo.transform.position = backgroundPosition;
		textField.transform.position = backgroundPosition;	
		menuOpened = false;
		dialogOpened = false;
		centerCtrl.GetComponent<scriptFoodControler>().menuOpened = false;
	}
	/// <summary>
	/// Records the ending reached and resets the saved game to level 1 with 0 exp, deleting the
	/// countdown, the animal position and ratingAsked. The stored gameReseted flag is what makes
	/// the next Start show the end dialog.
	/// </summary>
	public void goodEnd(){//gonna reset game
		// The index is currentLevel minus 10, so this expects level 10, 11 or 12.
		clearedList[currentLevel-10] = true;
		PlayerPrefsPro.DeleteKey ("countDown");
		ViewSave ();
		PlayerPrefsPro.SetInt("level",1);
		PlayerPrefsPro.SetInt("exp",0);
		PlayerPrefsPro.DeleteKey("AnimalPosX");
		PlayerPrefsPro.DeleteKey("AnimalPosY");
		PlayerPrefsPro.DeleteKey("AnimalPosZ");
		PlayerPrefsPro.DeleteKey ("ratingAsked");
		PlayerPrefsPro.SetBool ("gameReseted", true);
	

	}
	/// <summary>
	/// Steps to the next viewed level, skipping at most two unviewed ones;
	/// viewedList[currentViewLevel] is the next level because of the minus-1 index. For example, at
	/// level 3 with 4 unviewed and 5 viewed it jumps to 5; if 4, 5 and 6 are all unviewed nothing
	/// changes.
	/// </summary>
	public void viewLevelUp(){
		if (currentViewLevel < 12 && viewedList [currentViewLevel]) {
						currentViewLevel++;
						changeDisplay ();
				} else if (currentViewLevel < 11 && viewedList [currentViewLevel + 1]) {
						currentViewLevel += 2;
						changeDisplay ();
				} else if (currentViewLevel < 10 && viewedList [currentViewLevel + 2]) {
						currentViewLevel += 3;
						changeDisplay ();
				} 
	}
	/// <summary>
	/// Mirrors viewLevelUp: viewedList[currentViewLevel-2] is the previous level, and the
	/// lower-bound checks keep every index at 0 or above. For example, from 6 with 5 unviewed and 4
	/// viewed it goes to 4.
	/// </summary>
	public void viewLevelDown(){
		if (currentViewLevel > 1 && viewedList [currentViewLevel - 2]) {
						currentViewLevel--;
						changeDisplay ();
				} else if (currentViewLevel > 2 && viewedList [currentViewLevel - 3]) {
						currentViewLevel -= 2;
						changeDisplay ();
				}else if (currentViewLevel > 3 && viewedList [currentViewLevel - 4]) {
				currentViewLevel -= 3;
				changeDisplay ();
		} 
	}	
	/// <summary>
	/// Levels 10 and above are endings. A cleared ending plays its animation with the Ending text;
	/// an uncleared one shows only its text and parks the image.
	/// </summary>
	public void changeDisplay(){
				if(currentViewLevel>=10){
			if(clearedList[currentViewLevel-10]){//if that end is cleared
			textField.GetComponent<scriptTextIntro>().changeText("LV"+currentViewLevel+"Ending");
			levelImage.GetComponent<SuperSprite>().PlayAnim("LV"+currentViewLevel);
			levelImage.transform.localPosition = new Vector3 (0, 0, -1);
			}else{
			textField.GetComponent<scriptTextIntro>().changeText("LV"+currentViewLevel);
					levelImage.transform.position = backgroundPosition;
			}
				}else{
				
					levelImage.GetComponent<SuperSprite>().PlayAnim("LV"+currentViewLevel);
					textField.GetComponent<scriptTextIntro>().changeText("LV"+currentViewLevel);
					levelImage.transform.localPosition = new Vector3 (0, 0, -1);
				}
				// From level 9 up the label is a single space, so levels 9 to 12 show no caption.
				if(currentViewLevel>8){
					textCurrentViewLevel.GetComponent<SpriteText>().Text=" ";
					
				}else{
					textCurrentViewLevel.GetComponent<SpriteText>().Text="LV"+currentViewLevel;
				}
			
			
		}
	public void ViewSave()
	{
		//save viewed and cleared arrays
	PlayerPrefsPro.SetBoolArray("viewedList", viewedList);
		PlayerPrefsPro.SetBoolArray ("clearedList", clearedList);
	}
	/// <summary>
	/// Saves only on pausing, not on resuming.
	/// </summary>
	public void OnApplicationPause(bool paus){
		if (paus) {
			ViewSave ();
		}
	}
	public void OnApplicationQuit()
	{
		ViewSave ();
	}


}
