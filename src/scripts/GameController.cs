/*
 * Runs the game's screen flow as a state machine. Each frame, Update dispatches on
 * applicationState to the menu, game, game-over, leaderboard or share handling. SetUp_ methods
 * turn a screen's objects on and set the state, and Close_ methods turn them off. Leaving play or
 * the score screen goes through gameOverTransition: GameTransitionComplete then picks the next
 * screen from the state that was current. During play, flags alternate a round countdown with a
 * distraction countdown. Scores are read from and submitted through parseController.
 */
using UnityEngine;
using System.Collections;
using System;

public class GameController : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake, so other code reaches the most recently woken controller through it.
	/// </summary>
	public static GameController instance;

	public ParseController parseController;

	PlayerMouse playerMouse;
	Spawner spawner;

	public enum ApplicationState{
		Menu,
		Game,
		GameOver,
		Leaderboard,
		Share,
	}

	public FacebookController facebookController;
	AudioController audioController;

	public InterfaceTweenScale bgTweenScale;

	/// <summary>
	/// Screen width divided by height, times ten, truncated; 2048x1536 gives 1.333, then 13.33,
	/// then 13, which counts as tablet.
	/// </summary>
	float tabletCheck;

	public GameObject menuScreenTransition;
	public GameObject[] menuInterface;
	public GameObject menuFadeObj;


	public GameObject[] gamePlayObjects;
	public BreakTimer breakTimerTween;
	public GameObject mobileBackground, tabletBackground;
	public GameObject leaderboardRootObj;
	ApplicationState prevState;


	public tk2dTextMesh scoreText;
	public EnergyBar roundTimer;
	public bool gameRunning;
	public bool roundRunning;
	public bool distractionRunning;

	/// <summary>
	/// gameStartTime delays the round bar from draining; each countdown is restored from its Set
	/// value.
	/// </summary>
	public float gameStartTimeSet = 2f;
	float gameStartTime = 2f;

	float roundTime = 20f;
	float roundTimeSet = 20f;
	float distractionTime = 10f;
	float distractionTimeSet = 7f;

	public int gameScore = 0;
	[HideInInspector]  public int shareScore;
	bool newHighScore = false;
	int gamesPlayed = 0;

	bool gameOverTimerActive;
	bool blockInputGameOver;
	public GameObject gameOverAd;
	public GameObject gameOverTransition;
	public GameObject toScoreTransition;
	public GameObject[] newHighScoreObjects, scoreScreenObjects;
	public tk2dTextMesh[] gameOverScoreText, gameOverHighscoreText;
	/// <summary>
	/// Score screen idle countdown; when it reaches zero, the transition back to the menu starts.
	/// </summary>
	float gameOverTimerSet = 30f, gameOverTimer;
	public GameObject sharePopUp;
	public GameObject connectPopup;
	/// <summary>
	/// These throttle the connect popup: they start at the minimum DateTime and at 0 minutes, so
	/// the first eligible check passes.
	/// </summary>
	DateTime connectPrevCheckTime;
	float connectCheckTimer;

	ApplicationState applicationState;

	/// <summary>
	/// Restores per-round values and fills the bar to 100; gameRunning is left untouched, so the
	/// timers advance only once it is set elsewhere.
	/// </summary>
	public void Reset(){

		gameStartTime = gameStartTimeSet;
		gameScore = 0;
		scoreText.text = string.Empty+gameScore;
		roundTimer.SetValueCurrent (100);
		roundTime = roundTimeSet;
		distractionTime = distractionTimeSet;
		roundRunning = true;
		distractionRunning = false;
	}

	void Awake(){
		instance = this;

		Application.targetFrameRate = 60;

		tabletCheck = (float)Screen.width / (float)Screen.height;
		tabletCheck = (int)(tabletCheck * 10);

		Debug.Log("tabletCheck: "+tabletCheck);

		leaderboardRootObj.SetActive(false);

		// bgTweenScale comes from whichever background is active, so later TweenIn/TweenOut calls
		// animate the visible one.
		if(tabletCheck == 13){// 1.333 == tablet
			tabletBackground.SetActive(true);
			mobileBackground.SetActive(false);

			bgTweenScale = tabletBackground.GetComponent<InterfaceTweenScale>();

		}else{
			tabletBackground.SetActive(false);
			mobileBackground.SetActive(true);

			bgTweenScale = mobileBackground.GetComponent<InterfaceTweenScale>();

		}
	}


	// Use this for initialization
	void Start () {

		// Seeds the key so GetInt reads 0 on first launch; later high score text comes from
		// parseController instead.
		if(!PlayerPrefs.HasKey("HighScore")){ PlayerPrefs.SetInt("HighScore", 0); }

		int highScore = PlayerPrefs.GetInt("HighScore");

		for(int i=0; i<gameOverHighscoreText.Length; i++){
			gameOverHighscoreText[i].text = string.Empty+highScore;
		}

		// SetUp_Menu uses audioController, so the assignment must come before it.
		audioController = AudioController.instance;

		SetUp_Menu();
	}

	// Update is called once per frame
	void Update () {

		ApplicationUpdate();
	}

	void ApplicationUpdate(){

		// Leaderboard and Share also run GameOverUpdate, so the score screen countdown and taps
		// keep working; only Share ignores Escape.
		switch(applicationState){
		case ApplicationState.Menu:
			MenuUpdate();

			AndroidQuit();
			break;
		case ApplicationState.Game:
			GameUpdate();
			break;
		case ApplicationState.GameOver:
			GameOverUpdate();

			AndroidBack();
			break;
		case ApplicationState.Leaderboard:
			GameOverUpdate();

			AndroidBack();
			break;
		case ApplicationState.Share:
			GameOverUpdate();
			break;
		}
	}

	public void AndroidQuit(){
		if(Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}
	}
	/// <summary>
	/// Escape unloads the leaderboard, or starts the transition to the menu from the score screen;
	/// in other states it does nothing.
	/// </summary>
	public void AndroidBack(){

		if(Input.GetKeyDown(KeyCode.Escape)) {
			if(applicationState == ApplicationState.Leaderboard){

				LeaderboardController.instance.UnloadLeaderboard();
			}else if(applicationState == ApplicationState.GameOver){

				TransitionToMenu();
			}
		}
	}

	/// <summary>
	/// Closes the game and game-over objects first so that only the menu is shown, then restarts
	/// the title music and clears any input block left from the score screen.
	/// </summary>
	void SetUp_Menu(){
		Close_Game();
		Close_GameOver();
		
		blockInputGameOver = false;

		for(int i=0; i<menuInterface.Length; i++){
			menuInterface[i].SetActive(true);
		}

		menuFadeObj.SetActive(true);

		audioController.gameMusic.Stop();
		audioController.titleMusic.Stop();
		audioController.titleMusic.PlayAudio(1f);

		bgTweenScale.TweenIn();

		applicationState = ApplicationState.Menu;
	}

	void Close_Menu(){

		for(int i=0; i<menuInterface.Length; i++){
			menuInterface[i].SetActive(false);
		}

		menuFadeObj.SetActive(false);

		menuScreenTransition.SetActive(false);
	}

	/// <summary>
	/// Taps raycast up to 100 units, and only objects tagged MenuInterface receive ButtonPress.
	/// </summary>
	void MenuUpdate(){

		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			
			if (Physics.Raycast(ray, out hit, 100.0f))
			{
				if (hit.transform.tag == "MenuInterface")
				{
					hit.transform.gameObject.SendMessage("ButtonPress");
				}
			}
		}
	}

	/// <summary>
	/// playerMouse and spawner are fetched here because SetUp_GameOver later resets them; spawner
	/// is reset before the round values.
	/// </summary>
	public void SetUp_Game(){

		Close_Menu();
		Close_GameOver();

		for(int i=0; i<gamePlayObjects.Length; i++){
			gamePlayObjects[i].SetActive(true);
		}

		breakTimerTween.TweenInObject();

		audioController.titleMusic.Stop();
		audioController.titleMusic.PlayAudio(0f);

		audioController.gameMusic.Stop();
		audioController.gameMusic.PlayAudio(0.6f);

		playerMouse = PlayerMouse.instance;
		spawner = Spawner.instance;

		bgTweenScale.TweenOut();


		spawner.Reset ();
		Reset ();

		applicationState = ApplicationState.Game;
	}

	void Close_Game(){

		breakTimerTween.ResetPosition();

		for(int i=0; i<gamePlayObjects.Length; i++){
			gamePlayObjects[i].SetActive(false);
		}
	}

	/// <summary>
	/// Both countdowns advance only while gameRunning; the two flags make them take turns.
	/// </summary>
	void GameUpdate(){

		if(gameRunning){
			
			if(roundRunning){
				GameRoundTimer();
			}
			
			if(distractionRunning){
				DistractionTimer();
			}
		}
	}

	/// <summary>
	/// Game leads to the score screen, GameOver leads to the menu, and Leaderboard closes the
	/// leaderboard.
	/// </summary>
	void GameTransitionComplete(){

		gameOverTransition.SetActive(false);

		if(applicationState == ApplicationState.Game){
			SetUp_GameOver();
		}else if(applicationState == ApplicationState.GameOver){

			menuScreenTransition.SetActive(true);
			SetUp_Menu();
		}else if(applicationState == ApplicationState.Leaderboard){

			Close_Leaderboard();
		}
	}

	/// <summary>
	/// The high score becomes the larger of the stored and current scores: stored 12 with a game
	/// score of 15 gives 15, newHighScore true, and 15 submitted.
	/// </summary>
	void SetUp_GameOver(){

		gameOverTimer = gameOverTimerSet;
		gameOverTimerActive = true;
		blockInputGameOver = false;

		shareScore = gameScore;

		int highScore =0;
		newHighScore = false;
		highScore = parseController.GetHighScore();
		if(gameScore > highScore){
			highScore = gameScore;
			newHighScore = true;
		}

		for(int i=0; i<gameOverScoreText.Length; i++){
			gameOverScoreText[i].text = string.Empty+gameScore;
		}
		for(int i=0; i<gameOverHighscoreText.Length; i++){
			gameOverHighscoreText[i].text = string.Empty+highScore;
		}

		parseController.SubmitScore(highScore);


		// Player, spawner and round values are reset here so the next SetUp_Game starts clean.
		playerMouse.Reset ();
		spawner.Reset ();
		Reset ();

		Close_Menu();
		Close_Game();

		bgTweenScale.TweenIn();

		toScoreTransition.SetActive(true);


		if(newHighScore){
			for(int i=0; i<newHighScoreObjects.Length; i++){
				newHighScoreObjects[i].SetActive(true);
			}
		}else{
			for(int i=0; i<scoreScreenObjects.Length; i++){
				scoreScreenObjects[i].SetActive(true);
			}
		}

		audioController.CrossFadeTracks(audioController.gameMusic, 0.6f, audioController.titleMusic, 0.8f);

		applicationState = ApplicationState.GameOver;

		// gamesPlayed is incremented before the check, so the popup can first appear on the second
		// game over.
		gamesPlayed++;

		FacebookConnectCheck();
	}

	void Close_GameOver(){

		newHighScore = false;

		toScoreTransition.SetActive(false);

		for(int i=0; i<newHighScoreObjects.Length; i++){
			newHighScoreObjects[i].SetActive(false);
		}
		for(int i=0; i<scoreScreenObjects.Length; i++){
			scoreScreenObjects[i].SetActive(false);
		}

		if(connectPopup.activeSelf){ connectPopup.SetActive(false); }
	}

	/// <summary>
	/// The countdown runs only while gameOverTimerActive; at zero, TransitionToMenu is called.
	/// </summary>
	void GameOverUpdate(){

		if(gameOverTimerActive){
			if(gameOverTimer > 0f){
				gameOverTimer -= Time.deltaTime;
			}else{
				TransitionToMenu ();
			}
		}

		if(Input.GetMouseButtonDown(0)){

			// TransitionToMenu and the connect check set this flag so taps are ignored while those
			// are in progress.
			if(blockInputGameOver == false){
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				
				if (Physics.Raycast(ray, out hit, 100.0f))
				{
					
					if (hit.transform.tag == "GameOverInterface")
					{
						hit.transform.gameObject.SendMessage("ButtonPress", SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
	}

	/// <summary>
	/// Only starts the transition; the screen switch happens in GameTransitionComplete.
	/// </summary>
	public void TransitionToMenu(){
		gameOverTransition.SetActive(true);
		gameOverAd.SetActive(false);

		blockInputGameOver = true;
	}

	/// <summary>
	/// Requires being logged out, more than one game played, and connectCheckTimer minutes since
	/// the last showing; after the first showing, that is 10 minutes.
	/// </summary>
	void FacebookConnectCheck(){

		if(!FB.IsLoggedIn && gamesPlayed > 1){
			if(System.DateTime.Now.AddMinutes(-connectCheckTimer) > connectPrevCheckTime){
				
				connectPrevCheckTime = System.DateTime.Now;
				connectCheckTimer = 10f;

				blockInputGameOver = true;
				StartCoroutine(ShowFacebookConnect());
			}
		}
	}

	/// <summary>
	/// After 1.5 s, shows the popup only if the state is still GameOver, pausing and rewinding the
	/// idle countdown meanwhile.
	/// </summary>
	IEnumerator ShowFacebookConnect(){

		yield return new WaitForSeconds(1.5f);

		if(applicationState == ApplicationState.GameOver){
			SetGameOverTimerActive(false);
			connectPopup.SetActive(true);
			blockInputGameOver = false;
		}
	}

	/// <summary>
	/// Resumes the countdown, which SetGameOverTimerActive(false) had rewound to the full 30 s.
	/// </summary>
	public void FacebookConnectComplete(){

		blockInputGameOver = false;
		SetGameOverTimerActive(true);
	}

	/// <summary>
	/// prevState is saved so Close_Leaderboard returns to the menu or score screen it came from.
	/// </summary>
	public void SetUp_Leaderboard(){

		prevState = applicationState;
		blockInputGameOver = false;
		applicationState = ApplicationState.Leaderboard;
		SetGameOverTimerActive(false);
		Close_GameOver();

		Close_Menu();
		leaderboardRootObj.SetActive(true);


		if(tabletCheck == 13){// 1.333 == tablet
			bgTweenScale.TweenOut();
		}

	}

	/// <summary>
	/// Going back to the score screen restarts the 30 s countdown and reloads the high score text
	/// from parseController.
	/// </summary>
	public void Close_Leaderboard(){

		applicationState = prevState;
		leaderboardRootObj.SetActive(false);

		if(applicationState == ApplicationState.GameOver){
			SetGameOverTimerActive(true);
			gameOverTimer = gameOverTimerSet;
			gameOverTimerActive = true;
			blockInputGameOver = false;

			int highScore = parseController.GetHighScore();
			for(int i=0; i<gameOverHighscoreText.Length; i++){
				gameOverHighscoreText[i].text = string.Empty+highScore;
			}

			for(int i=0; i<scoreScreenObjects.Length; i++){
				scoreScreenObjects[i].SetActive(true);
			}
		}else if(applicationState == ApplicationState.Menu){
			for(int i=0; i<menuInterface.Length; i++){
				menuInterface[i].SetActive(true);
			}
		}

		if(tabletCheck == 13){// 1.333 == tablet
			bgTweenScale.TweenIn();
		}
	}

	/// <summary>
	/// Disabling also rewinds the timer, so re-enabling it counts the full gameOverTimerSet.
	/// </summary>
	public void SetGameOverTimerActive(bool active){

		gameOverTimerActive = active;

		if(gameOverTimerActive == false){
			gameOverTimer = gameOverTimerSet;
		}

	}
	
	/// <summary>
	/// Share keeps GameOverUpdate running, so the countdown and taps still apply.
	/// </summary>
	public void OpenShare(){
		applicationState = ApplicationState.Share;
		sharePopUp.SetActive(true);
	}
	public void CloseShare(){
		applicationState = ApplicationState.GameOver;
	}

	/// <summary>
	/// During the start delay the bar shows the current ratio without draining. After that,
	/// roundTime drains: 15 of 20 s shows 75.
	/// </summary>
	void GameRoundTimer(){

		if(gameStartTime > 0f){
			gameStartTime -= Time.deltaTime;
			roundTimer.SetValueCurrent( (int)((roundTime / roundTimeSet) * 100) );
		}else{
			if(roundTime > 0f){
				roundTime -= Time.deltaTime;
				roundTimer.SetValueCurrent( (int)((roundTime / roundTimeSet) * 100) );
			}else{
				// When the round ends, a distraction is spawned and control passes to
				// DistractionTimer.
				roundTimer.SetValueCurrent(0);
				spawner.RunDistractionSpawn();
				roundRunning = false;
				distractionRunning = true;
				
				distractionTime = distractionTimeSet;
			}
		}
	}

	/// <summary>
	/// Once distractionTime runs out, the distraction is removed and a full round starts again.
	/// </summary>
	void DistractionTimer(){

		if(distractionTime > 0f){
			distractionTime -= Time.deltaTime;
		}else{
			spawner.RemoveDistraction();
			roundRunning = true;
			distractionRunning = false;
			
			roundTime = roundTimeSet;
		}
	}

	void GameOver(){

		gameOverTransition.SetActive(true);
	}

	/// <summary>
	/// The gameRunning guard makes a catch count once; the transition then reaches
	/// GameTransitionComplete while the state is still Game.
	/// </summary>
	public void MouseCaught(){

		if(gameRunning){
			Handheld.Vibrate();
			audioController.caughtBag.Play();

			gameRunning = false;

			GameOver();
		}
	}

	public void IncreaseScore(){
		gameScore++;
		scoreText.text = string.Empty+gameScore;
	}
}
