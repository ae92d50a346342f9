/*
 * Tweens out every listed score element and hides the ad, recording whether to continue to the
 * game or the leaderboard. TweenOutComplete later acts on that choice and defaults to the
 * leaderboard.
 */
using UnityEngine;

public class ScoreTween : MonoBehaviour 
{
	public GameController gameController;
	private bool tweenToGame;
	
	public GameObject adObject;
	public InterfaceTweenMove[] tweenMove;
	
	public void TweenOutScore_Game()
	{
		tweenToGame = true;
		
		adObject.SetActive(false);
		
		for (int i = 0; i < tweenMove.Length; i++)
		{
			tweenMove[i].TweenOut();
		}
	}
	
	public void TweenOutScore_Leaderboard()
	{
		tweenToGame = false;
		
		adObject.SetActive(false);
		
		for (int i = 0; i < tweenMove.Length; i++)
		{
			tweenMove[i].TweenOut();
		}
	}

	public void TweenOutComplete()
	{		
		if(tweenToGame)
		{
			gameController.SetUp_Game();
		}else{
			gameController.SetUp_Leaderboard();
		}
	}	
}
