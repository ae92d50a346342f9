/*
 * Drives a leaderboard screen with a world tab and a friends tab, backed by score data that
 * ParseController pulls and announces through static events. OnEnable subscribes to those events,
 * shows the shared frame and schedules the first world load one second later. Tab switches,
 * Facebook connection and pull results all go through leaderboardState, which decides which list,
 * title, loader and connect prompt are tweened in or out. Each pull rebuilds that tab's rows from
 * a hidden template object, and a one-minute refresh window lets a tab reuse its rows.
 * UnloadLeaderboard sets closingLeaderboard so late pull results no longer bring a list back on
 * screen.
 */
using mLocalization;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class LeaderboardController : MonoBehaviour {
	public enum LeaderboardSate{
		None,
		WorldLeaderboard,
		FriendLeaderboard
	}
	
	public ParseController parseController;
	public FacebookController facebookController;
	
	public static LeaderboardController instance;
	
	public GameObject prefabItemObj;
	private tk2dUILayout prefabItem;
	/// <summary>
	/// Screen aspect ratio times ten, truncated. For example 1024x768 gives 1.333, which stores 13,
	/// and 1136x640 gives 17. Only the value 13 is tested, and it hides the catHeads objects.
	/// </summary>
	private float tabletCheck;
	
	public tk2dUIScrollableArea worldScrollInterface;
	/// <summary>
	/// Rows currently built for the world list. It starts empty so the first world load always
	/// pulls, and the refresh checks use its length.
	/// </summary>
	private tk2dUILayout[] worldScoreLayout = new tk2dUILayout[0];
	public InterfaceTweenMove worldScrollTween;
	
	public tk2dUIScrollableArea friendsScrollInterface;
	private tk2dUILayout[] friendsScoreLayout = new tk2dUILayout[0];
	public InterfaceTweenMove friendScrollTween;
	
	/// <summary>
	/// Refresh window in minutes, used by the Load*LeaderboardData methods.
	/// </summary>
	private float refreshTime = 1;
	
	/// <summary>
	/// Set when LoadWorldScore finishes building rows and compared against refreshTime.
	/// </summary>
	private DateTime worldPullTime;
	private DateTime friendPullTime;
	
	public GameObject[] baseObjs;
	public GameObject[] catHeads;
	
	public GameObject titleWorldObj;
	public InterfaceTweenMove titleWorldTween;
	
	public GameObject titleFriendObj;
	public InterfaceTweenMove titleFriendTween;

	public GameObject loaderObj;
	public InterfaceTweenScale loaderTweenScale;
	public InterfaceTweenRotateBy loaderTweenRot;
	
	public GameObject connectObj;
	
	public GameObject bestScoreObj;
	public YourBest bestScore;
	
	public GameObject facebookConnectObj;
	public GameObject friendConnectMsgObj;
	
	[HideInInspector]
	public bool closingLeaderboard = false;
	[HideInInspector]
	public bool wasFBConnectedOnPull = false;
	
	public GameObject screenTransition;
	
	/// <summary>
	/// Only SwapLeaderboards moves this between World and Friend, and the enable and disable hooks
	/// reset it to World. Callbacks from pulls check it so they only update the tab still showing.
	/// </summary>
	private LeaderboardSate leaderboardState = LeaderboardSate.WorldLeaderboard;
	
	// Use this for initialization
	void Awake () {
		instance = this;
			
		tabletCheck = (float)Screen.width/(float)Screen.height;
		tabletCheck = (int)(tabletCheck*10);
	}
	
	// Use this for initialization
	void OnEnable () {
		// Each -= in OnDisable removes the matching handler, because delegates built from the same
		// instance method compare equal. Without that pairing, the static events would keep
		// calling this component after it is disabled.
		ParseController.parseLoginFail += new ParseController.ParseLoginFail(parseLoginFail);
		ParseController.parseLoginSuccess += new ParseController.ParseLoginSuccess(parseLoginSuccess);
		
		ParseController.worldDataPullFail += new ParseController.WorldDataPullFail(worldDataPullFail);
		ParseController.worldDataPullSuccess += new ParseController.WorldDataPullSuccess(worldDataPullSuccess);
		
		ParseController.friendDataPullFail += new ParseController.FriendDataPullFail(friendDataPullFail);
		ParseController.friendDataPullSuccess += new ParseController.FriendDataPullSuccess(friendDataPullSuccess);
		
		closingLeaderboard = false;
		
		leaderboardState = LeaderboardSate.WorldLeaderboard;
		
		//prepare the base leaderboard
		LoadBaseLeaderboard();
		
		// The one-second delay lets the frame's tweens started in LoadBaseLeaderboard run before
		// the world list loads.
		StartCoroutine(FirstLoadLeaderboard ());
	}
	
	void OnDisable () {
		ParseController.parseLoginFail -= new ParseController.ParseLoginFail(parseLoginFail);
		ParseController.parseLoginSuccess -= new ParseController.ParseLoginSuccess(parseLoginSuccess);
		
		ParseController.worldDataPullFail -= new ParseController.WorldDataPullFail(worldDataPullFail);
		ParseController.worldDataPullSuccess -= new ParseController.WorldDataPullSuccess(worldDataPullSuccess);
		
		ParseController.friendDataPullFail -= new ParseController.FriendDataPullFail(friendDataPullFail);
		ParseController.friendDataPullSuccess -= new ParseController.FriendDataPullSuccess(friendDataPullSuccess);
		
		titleFriendObj.SetActive(false);
		titleWorldObj.SetActive(false);
		// OnEnable also resets the tab, so every reopen starts on the world list.
		leaderboardState = LeaderboardSate.WorldLeaderboard;
	}
				
	void Start () {
		// Detaching and deactivating the template keeps it out of the scroll layouts and off
		// screen. Clones copy its inactive state, so LoadWorldScore and LoadFriendsScore activate
		// each one.
		prefabItemObj.transform.parent = null;
		prefabItemObj.SetActive(false);
		prefabItem = prefabItemObj.GetComponent<tk2dUILayout>();
	}
	
	private void LoadBaseLeaderboard() {
		for(int i=0; i<baseObjs.Length; i++) {
			baseObjs[i].SetActive(true);
		}
		
		// Cat heads are skipped only on screens whose truncated ratio is 13, as computed in Awake.
		if(tabletCheck != 13) {
			for(int m=0; m<catHeads.Length; m++) {
				catHeads[m].SetActive(true);
			}
		}
		Debug.Log("FB.IsLoggedIn: " + FB.IsLoggedIn);
		// The connect prompt shows while Facebook is not logged in or friend access is missing.
		if(!FB.IsLoggedIn || !facebookController.canAccessFriends) {
			connectObj.SetActive(true);
		}
		else {
			connectObj.SetActive(false);
		}
		
		// An inactive title is first shown from its tween start position, while an active title
		// tweens in from where it currently sits.
		if(!titleWorldObj.activeSelf) {
			titleWorldObj.SetActive(true);
			titleWorldTween.tweenIn_UseStartPos = true;
			titleWorldTween.TweenIn();
		}
		else {
			titleWorldTween.tweenIn_UseStartPos = false;
			titleWorldTween.TweenIn();
		}
		
		if(!bestScoreObj.activeSelf) {
			bestScoreObj.SetActive(true);
		}
		bestScore.SetScore(parseController.GetHighScore());
	}
	
	public void UnloadLeaderboard() {
		// The flag makes repeated close calls do nothing. Pull results that arrive afterwards
		// still rebuild rows, but they no longer tween a list in.
		if(!closingLeaderboard) {
			closingLeaderboard = true;
			
			if(loaderObj.activeSelf) {
				loaderTweenScale.TweenOut();
			}
			
			if(connectObj.activeSelf) {
				// Frame pieces tween out after 0.4s and cat heads after 0.3s, so the list and
				// loader leave first.
				connectObj.SendMessage("TweenOutDelay",0.4f);
			}
			
			if(friendConnectMsgObj.activeSelf) {
				friendConnectMsgObj.SendMessage("TweenOut");
			}

			if(leaderboardState == LeaderboardSate.WorldLeaderboard) {
				worldScrollTween.TweenOut();
			}
			else if(leaderboardState == LeaderboardSate.FriendLeaderboard) {
				friendScrollTween.TweenOut();
			}
			
			for(int i=0; i<baseObjs.Length; i++) {
				baseObjs[i].SendMessage("TweenOutDelay",0.4f);
			}
		
			bestScoreObj.SendMessage("TweenOutDelay",0.4f);
			
			if(tabletCheck != 13) {
				for(int m=0; m<catHeads.Length; m++) {
					catHeads[m].SendMessage("TweenOutDelay",0.3f);
				}
			}
			if(titleWorldObj.activeSelf) {
				titleWorldTween.TweenOutDelay(0.4f);
			}
			if(titleFriendObj.activeSelf) {
				titleFriendTween.TweenOutDelay(0.4f);
			}
		}
	}
	
	public void TransitionOut()
	{
		// Closing is handled by GameController; this is presumably called once the close tweens
		// end.
		GameController.instance.Close_Leaderboard();
	}

	IEnumerator FirstLoadLeaderboard () {
		yield return new WaitForSeconds(1f);
		// The tab may have been switched during the one-second wait, so the world list only loads
		// if it is still the current tab.
		if(leaderboardState == LeaderboardSate.WorldLeaderboard) {
			LoadWorldLeaderboardInterface();
		}
	}
	
	/// <summary>
	/// There are three paths. From None it enters the world state and loads. From Friend it swaps
	/// tabs. When already on World it re-shows the title, hides the current list, shows the loader
	/// and loads again, which FacebookConnected and FirstLoadLeaderboard rely on.
	/// </summary>
	public void LoadWorldLeaderboardInterface() {
		if(leaderboardState == LeaderboardSate.None) {
			leaderboardState = LeaderboardSate.WorldLeaderboard;
			
			if(!loaderObj.activeSelf) {
				loaderObj.SetActive(true);
			}
			loaderTweenScale.TweenInDelay(0.5f);
			loaderTweenRot.TweenIn();
			
			LoadWorldLeaderboardData();
		}
		else if(leaderboardState == LeaderboardSate.FriendLeaderboard){
			SwapLeaderboards();
		}
		else {
			if(!titleWorldObj.activeSelf) {
				titleWorldObj.SetActive(true);
				titleWorldTween.tweenIn_UseStartPos = true;
				titleWorldTween.TweenIn();
			}
			else {
				titleWorldTween.tweenIn_UseStartPos = false;
				titleWorldTween.TweenIn();
			}
			
			worldScrollTween.TweenOut();
			
			if(!loaderObj.activeSelf) {
				loaderObj.SetActive(true);
			}
			loaderTweenScale.TweenInDelay(0.5f);
			loaderTweenRot.TweenIn();
			
			LoadWorldLeaderboardData();
		}
	}
	
	public void LoadFriendLeaderboardInterface() {
		if(leaderboardState == LeaderboardSate.WorldLeaderboard) {
			SwapLeaderboards();
		}
		else {
			if(!titleFriendObj.activeSelf) {
				titleFriendObj.SetActive(true);
				titleFriendTween.tweenIn_UseStartPos = true;
				titleFriendTween.TweenIn();
			}
			else {
				titleFriendTween.tweenIn_UseStartPos = false;
				titleFriendTween.TweenIn();
			}
			
			// Without Facebook login and friend access there is nothing to pull, so only the
			// connect message is shown or re-tweened after its running tween is stopped.
			if(!FB.IsLoggedIn || !facebookController.canAccessFriends) {
				if(!friendConnectMsgObj.activeSelf) {
					friendConnectMsgObj.SetActive(true);
				}
				else {
					iTween.Stop(friendConnectMsgObj);
					friendConnectMsgObj.SendMessage("TweenIn");
				}
			}
			else {
				if(friendConnectMsgObj.activeSelf) {
					// The loader's scale-in is delayed to 0.6s so the connect message can tween
					// out first.
					friendConnectMsgObj.SendMessage("TweenOut");
					
					loaderObj.SetActive(true);
					loaderObj.SendMessage("TweenInDelay",0.6f);
					loaderTweenRot.TweenIn();
				}
				else {
					if(!loaderObj.activeSelf) {
						loaderObj.SetActive(true);
					}
					loaderTweenScale.TweenInDelay(0.5f);
					loaderTweenRot.TweenIn();
				}
				
				LoadFriendLeaderboardData();
			}
		}
	}
	
	/// <summary>
	/// The state flips before the load starts, so callbacks that arrive later see the new tab.
	/// Running iTweens on titles and lists are stopped before reversing them, which keeps an in or
	/// out tween from fighting the new one. Titles tween in after 0.4s, after the other tab's
	/// content starts leaving.
	/// </summary>
	private void SwapLeaderboards() {
		if(loaderObj.activeSelf) {
			loaderTweenScale.TweenOut();
		}
		
		if(leaderboardState == LeaderboardSate.FriendLeaderboard) {
			leaderboardState = LeaderboardSate.WorldLeaderboard;
			
			if(friendConnectMsgObj.activeSelf) {
				friendConnectMsgObj.SendMessage("TweenOut");
			}
			
			if(titleFriendObj.activeSelf) {
				iTween.Stop(titleFriendObj);
				titleFriendTween.TweenOut();
			}
			if(friendsScrollInterface.gameObject.activeSelf) {
				iTween.Stop(friendsScrollInterface.gameObject);
				friendScrollTween.TweenOut();
			}
			
			if(!titleWorldObj.activeSelf) {
				titleWorldObj.SetActive(true);
				titleWorldTween.tweenIn_UseStartPos = true;
				titleWorldTween.TweenInDelay(0.4f);
			}
			else {
				iTween.Stop(titleWorldObj);
				titleWorldTween.tweenIn_UseStartPos = false;
				titleWorldTween.TweenInDelay(0.4f);
			}
			
			if(!loaderObj.activeSelf) {
				loaderObj.SetActive(true);
			}
			loaderTweenScale.TweenInDelay(0.5f);
			loaderTweenRot.TweenIn();

			LoadWorldLeaderboardData();
		}
		else if(leaderboardState == LeaderboardSate.WorldLeaderboard) {
			leaderboardState = LeaderboardSate.FriendLeaderboard;
			
			if(titleWorldObj.activeSelf) {
				iTween.Stop(titleWorldObj);
				titleWorldTween.TweenOut();
			}
			
			if(worldScrollInterface.gameObject.activeSelf) {
				iTween.Stop(worldScrollInterface.gameObject);
				worldScrollTween.TweenOut();
			}
			
			if(!titleFriendObj.activeSelf) {
				titleFriendObj.SetActive(true);
				titleFriendTween.tweenIn_UseStartPos = true;
				titleFriendTween.TweenInDelay(0.4f);
			}
			else {
				iTween.Stop(titleFriendObj);
				titleFriendTween.tweenIn_UseStartPos = false;
				titleFriendTween.TweenInDelay(0.4f);
			}
			
			if(!FB.IsLoggedIn || !facebookController.canAccessFriends) {
				if(!friendConnectMsgObj.activeSelf) {
					friendConnectMsgObj.SetActive(true);
				}
				else {
					iTween.Stop(friendConnectMsgObj);
					friendConnectMsgObj.SendMessage("TweenIn");
				}
			}
			else {
				if(!loaderObj.activeSelf) {
					loaderObj.SetActive(true);
				}
				loaderTweenScale.TweenInDelay(0.5f);
				loaderTweenRot.TweenIn();
				
				LoadFriendLeaderboardData();
			}
		}
	}
	
	public void ConnectToFacebook() {
		if(!facebookConnectObj.activeSelf) {
			facebookConnectObj.SetActive(true);
		}
	}
	
	/// <summary>
	/// On the world tab this takes the reload branch of LoadWorldLeaderboardInterface. While
	/// parseController.loggedIn is still false, the world data load then pulls again.
	/// </summary>
	public void FacebookConnected() {
		connectObj.SendMessage("TweenOut");
		if(leaderboardState == LeaderboardSate.WorldLeaderboard) {
			LoadWorldLeaderboardInterface();
		}
		else if(leaderboardState == LeaderboardSate.FriendLeaderboard) {
			LoadFriendLeaderboardInterface();
		}
	}
	
	private void LoadWorldLeaderboardData() {
		// A pull happens when no rows exist, or when Parse is not logged in but Facebook is.
		// Otherwise cached rows are reused unless they are older than refreshTime or a score was
		// posted within it. For example, rows pulled 40 seconds ago with no recent post are
		// reused, while rows pulled 70 seconds ago are pulled again.
		if(worldScoreLayout.Length == 0 || (!parseController.loggedIn && FB.IsLoggedIn)) {
			wasFBConnectedOnPull = FB.IsLoggedIn;
			parseController.PullWorldLeaderboardData();
		}
		else {
			if(worldScoreLayout.Length > 0) {
				if(DateTime.Now.AddMinutes(-refreshTime) > worldPullTime || parseController.scorePostTime > DateTime.Now.AddMinutes(-refreshTime)) {
		            wasFBConnectedOnPull = FB.IsLoggedIn;
					parseController.PullWorldLeaderboardData();
				}
				else {
					// Reusing rows skips the network and goes straight to showing the list.
					WorldLeaderboardDataLoaded();
				}
			}
			else {
				WorldLeaderboardDataLoaded();
			}
		}
	}
	
	private void LoadFriendLeaderboardData() {
		// Same rules as the world load, except wasFBConnectedOnPull is not recorded, so friend
		// results are never re-pulled after login.
		if(friendsScoreLayout.Length == 0 || (!parseController.loggedIn && FB.IsLoggedIn)) {
			parseController.PullFriendLeaderboardData();
		}
		else {
			if(friendsScoreLayout.Length > 0) {
				if(DateTime.Now.AddMinutes(-refreshTime) > friendPullTime || parseController.scorePostTime > DateTime.Now.AddMinutes(-refreshTime)) {
					parseController.PullFriendLeaderboardData();
				}
				else {
					FriendLeaderboardDataLoaded();
				}
			}
			else {
				FriendLeaderboardDataLoaded();
			}
		}
	}
	
	private void WorldLeaderboardDataLoaded() {
		// A result for a tab that is no longer showing only updates rows and is not displayed.
		if(leaderboardState == LeaderboardSate.WorldLeaderboard) {
			if(loaderObj.activeSelf) {
				iTween.Stop(loaderObj);
				loaderTweenScale.TweenOut();
			}
			
			if(!worldScrollInterface.gameObject.activeSelf) {
				worldScrollInterface.gameObject.SetActive(true);
			}
			// The list tweens in while the loader scales out.
			worldScrollTween.TweenIn(0.5f);
			if(!FB.IsLoggedIn || !facebookController.canAccessFriends) {
				connectObj.SetActive(true);
			}
			
			if(!bestScoreObj.activeSelf) {
				bestScoreObj.SetActive(true);
			}
			bestScore.SetScore(parseController.GetHighScore());
		}
	}
	
	private void FriendLeaderboardDataLoaded() {
		if(leaderboardState == LeaderboardSate.FriendLeaderboard) {
			if(loaderObj.activeSelf) {
				iTween.Stop(loaderObj);
				loaderTweenScale.TweenOut();
			}
			
			if(!friendsScrollInterface.gameObject.activeSelf) {
				friendsScrollInterface.gameObject.SetActive(true);
			}
			friendScrollTween.TweenIn(0.5f);
			
			if(!bestScoreObj.activeSelf) {
				bestScoreObj.SetActive(true);
			}
			bestScore.SetScore(parseController.GetHighScore());
		}
	}
	
	public void parseLoginFail() {
		Debug.Log("LeaderboardController - parseLoginFail");
		// A failed login still loads the current tab's data, which then follows the normal
		// pull-or-reuse rules.
		if(leaderboardState == LeaderboardSate.FriendLeaderboard) {
			LoadFriendLeaderboardData();
		}
		else if(leaderboardState == LeaderboardSate.WorldLeaderboard) {
			LoadWorldLeaderboardData();
		}
		if(!bestScoreObj.activeSelf) {
			bestScoreObj.SetActive(true);
		}
		bestScore.SetScore(parseController.GetHighScore());
	}
	
	public void parseLoginSuccess() {
		Debug.Log("LeaderboardController - parseLoginSuccess");
		if(!bestScoreObj.activeSelf) {
			bestScoreObj.SetActive(true);
		}
		bestScore.SetScore(parseController.GetHighScore());
	}
	
	public void worldDataPullFail() {
		Debug.Log("LeaderboardController - worldDataPullFail");
		if(leaderboardState == LeaderboardSate.WorldLeaderboard) {
			// Calling the load again retries immediately when there are no fresh rows. When cached
			// rows are within the refresh window, they are shown instead.
			LoadWorldLeaderboardData();
			
		}
	}
	
	public void worldDataPullSuccess() {
		Debug.Log("LeaderboardController - worldDataPullSuccess");
		LoadWorldScore(parseController.worldLeaderboardData);
	}
	
	public void friendDataPullFail() {
		Debug.Log("LeaderboardController - friendDataPullFail");
		if(leaderboardState == LeaderboardSate.FriendLeaderboard) {
			LoadFriendLeaderboardData();
		}
	}
	
	public void friendDataPullSuccess() {
		Debug.Log("LeaderboardController - friendDataPullSuccess");
		LoadFriendsScore(parseController.friendsLeaderboardData);
	}
	
	public void LoadWorldScore(LeaderboardData[] data){
		// Stopping tweens first keeps a pending tween-out from hiding the list that is being
		// rebuilt.
		iTween.Stop(worldScrollInterface.gameObject);
		if(!worldScrollInterface.gameObject.activeSelf) {
			worldScrollInterface.gameObject.SetActive(true);
		}
		if(worldScoreLayout.Length > 0) {
			for(int k = 0 ; k < worldScoreLayout.Length ; k++) {
				// Each old row is removed from the layout container before its object is
				// destroyed, so the container does not keep references to destroyed layouts.
				worldScrollInterface.ContentLayoutContainer.RemoveLayout(worldScoreLayout[k]);
				Destroy(worldScoreLayout[k].gameObject);
			}
		}
		
		// An empty data array leaves no rows, so the next LoadWorldLeaderboardData pulls again.
		worldScoreLayout = new tk2dUILayout[data.Length];
		for (int i = 0 ; i < data.Length ; i++) {
			GameObject cObj  = Instantiate(prefabItemObj) as GameObject;
			tk2dUILayout cLayout = cObj.GetComponent<tk2dUILayout>();
			// Inserting at ItemCount appends, so rows keep the order of the data array.
			worldScrollInterface.ContentLayoutContainer.AddLayoutAtIndex(
				cLayout,
				tk2dUILayoutItem.FixedSizeLayoutItem(),
				worldScrollInterface.ContentLayoutContainer.ItemCount
			);
			
			cObj.SetActive(true);
			
			worldScoreLayout[i] = cLayout;
			CustomizeListObject(cLayout.transform, data[i].rank, data[i].name, data[i].score, data[i].id);
		}
		
		worldPullTime = DateTime.Now;
		
		if(!closingLeaderboard) {
			// If Facebook was logged out when the pull started but is logged in now, the rows just
			// built are replaced by a second pull rather than shown.
			if(!wasFBConnectedOnPull && FB.IsLoggedIn) {
				wasFBConnectedOnPull = FB.IsLoggedIn;
				parseController.PullWorldLeaderboardData();
			}
			else if(leaderboardState == LeaderboardSate.WorldLeaderboard){
				WorldLeaderboardDataLoaded();
			}
		}
	}
	
	public void LoadFriendsScore(LeaderboardData[] data){
		iTween.Stop(friendsScrollInterface.gameObject);
		if(!friendsScrollInterface.gameObject.activeSelf) {
			friendsScrollInterface.gameObject.SetActive(true);
		}
		if(friendsScoreLayout.Length > 0) {
			for(int k = 0 ; k < friendsScoreLayout.Length ; k++) {
				friendsScrollInterface.ContentLayoutContainer.RemoveLayout(friendsScoreLayout[k]);
				Destroy(friendsScoreLayout[k].gameObject);
			}
		}
		
		friendsScoreLayout = new tk2dUILayout[data.Length];
		for (int i = 0 ; i < data.Length ; i++) {
			GameObject cObj  = Instantiate(prefabItemObj) as GameObject;
			tk2dUILayout cLayout = cObj.GetComponent<tk2dUILayout>();
			friendsScrollInterface.ContentLayoutContainer.AddLayoutAtIndex(
				cLayout,
				tk2dUILayoutItem.FixedSizeLayoutItem(),
				friendsScrollInterface.ContentLayoutContainer.ItemCount
			);
			
			cObj.SetActive(true);
			
			friendsScoreLayout[i] = cLayout;
			CustomizeListObject(cLayout.transform, data[i].rank, data[i].name, data[i].score, data[i].id);
		}
		
		friendPullTime = DateTime.Now;
		
		if(!closingLeaderboard && leaderboardState == LeaderboardSate.FriendLeaderboard) {
			FriendLeaderboardDataLoaded();
		}
	}

	/// <summary>
	/// The template must have children named Name, Rank, Score and PlayerImage, which carry
	/// LeaderboardText and ProfilePicture components. Rank and score are shown as plain integers.
	/// </summary>
	private void CustomizeListObject(Transform contentRoot, int rank, string name, int score, string facebookId)
    {
        contentRoot.Find("Name").GetComponent<LeaderboardText>().SetText(name);
        contentRoot.Find("Rank").GetComponent<LeaderboardText>().SetText("" + rank);

        contentRoot.Find("Score").GetComponent<LeaderboardText>().SetText("" + score);
		
		ProfilePicture profilePicture = contentRoot.Find("PlayerImage").GetComponent<ProfilePicture>();
		profilePicture.SetFacebookId(facebookId);
    }
}

/// <summary>
/// A single row's values as filled by ParseController's pulls. The field defaults apply only until
/// the fields are assigned.
/// </summary>
[Serializable]
public class LeaderboardData
{
	public string id = null;
    public int rank = 666;
    public string name = "***Satan***";
    public int score = 666;
	
	public LeaderboardData()
	{
		
	}
}

/// <summary>
/// Serializable Facebook friend fields, each defaulting to an empty string rather than null.
/// </summary>
[Serializable]
public class FriendData
{
	public string name = string.Empty;
	public string firstName = string.Empty;
	public string lastName = string.Empty;
	public string id = string.Empty;
	public string link = string.Empty;
	
	public FriendData()
	{
		
	}
};
