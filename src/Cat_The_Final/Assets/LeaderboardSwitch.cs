/*
 * Toggles a two-tab leaderboard switch between world and friend views. Each accepted press plays a
 * sound, swaps both tab sprites and asks the leaderboard controller to load the matching
 * interface, then ignores further presses for 0.2 seconds. Disabling the object puts the sprites
 * back on the world tab.
 */
using UnityEngine;
using System.Collections;

public class LeaderboardSwitch : MonoBehaviour 
{
	private AudioController audioController;
	/// <summary>
	/// 1 marks the world tab as current and 2 the friend tab.
	/// </summary>
	private int buttonActive = 1;

	public tk2dSprite worldSprite;
	public int world_activeSprite = -1;
	public int world_deactiveSprite = -1;
	
	public tk2dSprite friendSprite;
	public int friend_activeSprite = -1;
	public int friend_deactiveSprite = -1;
	
	public LeaderboardController leaderboardController;
	
	private bool buttonDeactive;
	
	void OnDisable()
	{
		Reset();
	}
	
	void Start()
	{
		audioController = AudioController.instance;
	}
	
	public void ButtonPress()
	{
		if(!buttonDeactive)
		{
			buttonDeactive = true;
			
			audioController.buttonSwitch.Play();
			
			if(buttonActive == 1)
			{	
				buttonActive = 2;
				
				friendSprite.SetSprite(friend_activeSprite);
				worldSprite.SetSprite(world_deactiveSprite);
				leaderboardController.LoadFriendLeaderboardInterface();
			}else{	
				buttonActive = 1;
				
				friendSprite.SetSprite(friend_deactiveSprite);
				worldSprite.SetSprite(world_activeSprite);
				leaderboardController.LoadWorldLeaderboardInterface();
			}
			
			StartCoroutine(activateButton());
		}
	}
	
	IEnumerator activateButton()
	{
		yield return new WaitForSeconds(0.2f);
		
		buttonDeactive = false;
	}
	
	/// <summary>
	/// This restores only the sprites and the tab state; it does not reload the world interface.
	/// </summary>
	public void Reset()
	{
		buttonActive = 1;
		friendSprite.SetSprite(friend_deactiveSprite);
		worldSprite.SetSprite(world_activeSprite);
	}
}
