/*
 * The first new score is written and slid in with a 0.2 s delay. On a later change the text slides
 * out, the object waits one second, then the text slides back in with the new value. Disabling
 * resets all of this, so the next score slides in fresh.
 */
using UnityEngine;
using System.Collections;

public class YourBest : MonoBehaviour
{
	public InterfaceTweenMove tweenMove;
	public LeaderboardText scoreText;
	
	private bool active = false;
	private int currentScore = -1;
	
	private void OnDisable()
	{
		active = false;
		currentScore = -1;
	}
	
	public void SetScore(int score)
	{
		if (currentScore != score)
		{
			currentScore = score;
			if (active)
			{
				//do fade with new text
				StartCoroutine(ResetScore());				
			}
			else
			{
				active = true;
				scoreText.SetText("" + currentScore);
				tweenMove.TweenIn(0.2f);
			}		
		}
	}
	
	private IEnumerator ResetScore()
	{
		tweenMove.TweenOut();
		yield return new WaitForSeconds(1.0f);
		iTween.Stop(gameObject);
		scoreText.SetText("" + currentScore);
		tweenMove.TweenIn();
	}
}
