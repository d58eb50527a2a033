/*
 * Chooses the background animation, its position and the BGM clip from scriptLevelControler's
 * level and end flags, and keeps the music playing. levelChange runs at start and is also called
 * by the level controller after level ups, resets and game over. The coroutine reads the level,
 * waits one frame, then reads died and gameOver.
 */
using UnityEngine;
using System.Collections;

public class scriptBackground : MonoBehaviour {

	public int currentLevel;
	public scriptLevelControler lvCtrl;
	public AudioSource sndBGM;
	public Vector3[] backgroundPosition;
	public AudioClip BGMPart1;
	public AudioClip BGMPart2;
	public AudioClip BGMWon;
	public PackedSprite backgroundSprite;
	
	void Awake()
	{
		// Each slot pairs with the animation index of the same number: 0 for levels up to 6, 1–3
		// for levels 7–9, 4 for levels 10–12 in progress, 5 and 7 for wins at 10 and 11, and 6 for
		// death or the win at 12.
		backgroundPosition = new Vector3[8]{new Vector3(-2, 40, 2), new Vector3(-2, 40, 2), new Vector3(-2, 40, 2), new Vector3(-5, 40, 2),
											new Vector3(-1, 38, 2), new Vector3(-6, 40, 2), new Vector3(-5, 40, 2), new Vector3(-1, 48, 2)};
	}
	
	// Use this for initialization
	void Start () 
	{
		levelChange();
		sndBGM.Play();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Calls Play whenever the source is not playing, which restarts the clip after it ends or
		// after OnApplicationPause pauses it.
		if (!sndBGM.isPlaying)
			sndBGM.Play();
	}
	
	public void levelChange()
	{
		StartCoroutine(levelChange2());
	}
	
	public IEnumerator levelChange2()
	{
		// The level is captured before the one-frame wait, so a change during the wait is missed,
		// while lvCtrl.died and gameOver are read after it.
		currentLevel = lvCtrl.currentLevel;
		
		yield return(true);
		if(currentLevel <= 6)
		{
			sndBGM.clip = BGMPart1;
			backgroundSprite.PlayAnim(0);
			transform.position = backgroundPosition[0];
		}
		else if(currentLevel == 7)
		{
			sndBGM.clip = BGMPart2;
			backgroundSprite.PlayAnim(1);
			transform.position = backgroundPosition[1];
		}
		else if(currentLevel == 8)
		{
			sndBGM.clip = BGMPart2;
			backgroundSprite.PlayAnim(2);
			transform.position = backgroundPosition[2];
		}
		else if(currentLevel == 9)
		{
			sndBGM.clip = BGMPart2;
			backgroundSprite.PlayAnim(3);
			transform.position = backgroundPosition[3];
		}
		else if(currentLevel == 10)
		{
			// Death takes precedence: died together with gameOver shows slot 6 with part-two
			// music, while gameOver alone plays the win clip.
			if(lvCtrl.died && lvCtrl.gameOver)
			{
			sndBGM.clip = BGMPart2;
			backgroundSprite.PlayAnim(6);
			transform.position = backgroundPosition[6];
			}
			else if (lvCtrl.gameOver)
			{
			sndBGM.clip = BGMWon;
			backgroundSprite.PlayAnim(5);
			transform.position = backgroundPosition[5];
			}
			else
			{
			sndBGM.clip = BGMPart2;
			backgroundSprite.PlayAnim(4);
			transform.position = backgroundPosition[4];
			}
		}
		else if(currentLevel == 11)
		{
			if(lvCtrl.died && lvCtrl.gameOver)
			{
			sndBGM.clip = BGMPart2;
			backgroundSprite.PlayAnim(6);
			transform.position = backgroundPosition[6];
			}
			else if (lvCtrl.gameOver)
			{
			sndBGM.clip = BGMWon;
			backgroundSprite.PlayAnim(7);
			transform.position = backgroundPosition[7];
			}
			else
			{
			sndBGM.clip = BGMPart2;
			backgroundSprite.PlayAnim(4);
			transform.position = backgroundPosition[4];
			}
		}
		else if(currentLevel == 12)
		{
			if(lvCtrl.died && lvCtrl.gameOver)
			{
			sndBGM.clip = BGMPart2;
			backgroundSprite.PlayAnim(6);
			transform.position = backgroundPosition[6];
			}
			else if (lvCtrl.gameOver)
			{
			sndBGM.clip = BGMWon;
			backgroundSprite.PlayAnim(6);
			transform.position = backgroundPosition[6];
			}
			else
			{
			sndBGM.clip = BGMPart2;
			backgroundSprite.PlayAnim(4);
			transform.position = backgroundPosition[4];
			}
		}
		else
		{
			// Any level above 12 reuses the first background and music.
			sndBGM.clip = BGMPart1;
			backgroundSprite.PlayAnim(0);
			transform.position = backgroundPosition[0];
		}
	}
	
	/// <summary>
	/// Pauses the music; Update calls Play again on the next frame the source is not playing.
	/// </summary>
	void OnApplicationPause()
	{
		sndBGM.Pause();
	}
}
