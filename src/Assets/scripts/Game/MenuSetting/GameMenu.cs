/*
 * Leaving the main menu starts by tweening out every menu element and hiding the advertisement.
 * The menu flag records whether the game or the leaderboard comes next. TweenOutComplete then sets
 * up that screen through GameController and removes the menu spawner.
 */
using UnityEngine;
using System.Collections;

public class GameMenu : MonoBehaviour 
{
	public GameController gameController;
	
	public InterfaceTweenMove title;
	public InterfaceTweenMove catLeft;
	public InterfaceTweenMove catRight;
	
	public InterfaceTweenMove playButton;
	
	public InterfaceTweenMove leaderboardButton;
	
	public InterfaceTweenMove advertisement;
	
	public InterfaceTweenMove facebookButton;
	
	public SpawnerMenu spawnerMenu;
	
	/// <summary>
	/// True means the game comes next and false means the leaderboard. A SetUp_ method must set
	/// this before TweenOutComplete reads it.
	/// </summary>
	private bool menu;
	
	
	public void SetUp_Game_FromMenu()
	{
		menu = true;
		title.TweenOut();
		catLeft.TweenOut();
		catRight.TweenOut();
		playButton.TweenOut();
		leaderboardButton.TweenOut();
		facebookButton.TweenOut();
		advertisement.gameObject.SetActive(false);
	}
	
	
	public void SetUp_Leaderboard_FromMenu()
	{
		menu = false;
		title.TweenOut();
		catLeft.TweenOut();
		catRight.TweenOut();
		playButton.TweenOut();
		leaderboardButton.TweenOut();
		facebookButton.TweenOut();
		advertisement.gameObject.SetActive(false);
	}
	
	
	
	public void TweenOutComplete()
	{
		if (menu)
		{
			gameController.SetUp_Game();
		}
		else
		{
			gameController.SetUp_Leaderboard();
		}
		
		spawnerMenu.RemoveSpawner();
	}
	
	/// <summary>
	/// Waits 0.3 seconds before setting up the leaderboard.
	/// </summary>
	private IEnumerator LeaderboardProcess()
	{
		yield return new WaitForSeconds(0.3f);
		gameController.SetUp_Leaderboard();
	}
	
}
