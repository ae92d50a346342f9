/*
 * Sequences the new high score screen. TweenStamps shows the first stamp and the second about half
 * a second later. Either TweenOut method tweens every panel element away and hides the advert at
 * once. TweenOutComplete then hides both stamps and sets up the game or the leaderboard, depending
 * on which TweenOut method ran last.
 */
using UnityEngine;
using System.Collections;

public class NewHighScoreTween : MonoBehaviour 
{
	public GameController gameController;
	public GameObject stamp01;
	public GameObject stamp02;
	
	private bool tweenToGame;
	
	//Interface Button.
	public InterfaceTweenMove buttonReplay;
	public InterfaceTweenMove buttonLeaderboard;
	public InterfaceTweenMove buttonShare;
	
	//Stamp tween.
	public InterfaceTweenMove stamp01Tween;
	public InterfaceTweenMove stamp02Tween;
	
	//Interface highScore display.
	public InterfaceTweenMove highscore;
	public InterfaceTweenMove highscoreText;
	
	//Cat constant.
	public InterfaceTweenMove cat;
	
	//Advertisment & music.
	public InterfaceTweenMove advertisement;
	public InterfaceTweenMove musicSwitch;
	
	//Logo.
	public InterfaceTweenMove logo;
	
	/// <summary>
	/// Hiding the stamps here means their OnEnable tweens play again the next time they are
	/// activated.
	/// </summary>
	void OnDisable()
	{
		stamp01.SetActive(false);
		stamp02.SetActive(false);
	}
	
	public void TweenStamps()
	{
		StartCoroutine(ActivateStamps());
	}
	
	IEnumerator ActivateStamps()
	{	
		stamp01.SetActive(true);
		
		float nextStampTime = 0.5f;
		
		//Pause 
		while(nextStampTime > 0)
		{
			nextStampTime -= Time.deltaTime;
			yield return new WaitForFixedUpdate();
		}
		
		stamp02.SetActive(true);
	}
	
	public void TweenOutHighScore_Game()
	{	
		tweenToGame = true;
		
		buttonReplay.TweenOut();
		buttonLeaderboard.TweenOut();
		buttonShare.TweenOut();
		stamp01Tween.TweenOut();
		stamp02Tween.TweenOut();
		highscore.TweenOut();
		highscoreText.TweenOut();
		cat.TweenOut();
		advertisement.gameObject.SetActive(false);
		musicSwitch.TweenOut();
		logo.TweenOut();
	}
	
	public void TweenOutHighScore_Leaderboard()
	{
		tweenToGame = false;
		
		buttonReplay.TweenOut();
		buttonLeaderboard.TweenOut();
		buttonShare.TweenOut();
		stamp01Tween.TweenOut();
		stamp02Tween.TweenOut();
		highscore.TweenOut();
		highscoreText.TweenOut();
		cat.TweenOut();
		advertisement.gameObject.SetActive(false);
		musicSwitch.TweenOut();
		logo.TweenOut();
	}
	
	public void TweenOutComplete()
	{
		stamp01.SetActive(false);
		stamp02.SetActive(false);
		
		// tweenToGame starts false, so a call made before either TweenOut method goes to the
		// leaderboard.
		if(tweenToGame)
		{
			gameController.SetUp_Game();
		}else{
			gameController.SetUp_Leaderboard();
		}
	}
}
