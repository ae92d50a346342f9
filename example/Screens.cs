// The Game scene's other screens: game over (score and new best), the Facebook connect popups, share and
// the leaderboards. Every button outside the menu carries the tag GameController raycasts there.
using UnityEngine;

public static partial class Scenes
{
	const string Tap = "GameOverInterface";

	static void GameOver(GameController game)
	{
		game.gameOverTransition = Sprite("GameOverTransition", null, 0f, 0f, -6f);
		// Slides down from y 11, above the view, to the centre at z -6. The tween-in end sends
		// "GameTransitionComplete" to GameController.
		Mover(game.gameOverTransition, new Vector3(0f, 11f, -6f), new Vector3(0f, 0f, -6f)).SetTweenInEndCall(game.gameObject, "GameTransitionComplete");
		game.gameOverTransition.SetActive(false);
		// At z 10 this backdrop sits behind the UI but in front of the menu fade (z 15) and the
		// backgrounds (z 20).
		game.toScoreTransition = Sprite("ScoreBackdrop", null, 0f, 0f, 10f);
		game.toScoreTransition.SetActive(false);

		GameObject score = new GameObject("ScoreScreen");
		ScoreTween scoreTween = score.AddComponent<ScoreTween>();
		scoreTween.gameController = game;
		scoreTween.adObject = Sprite("ScoreAd", score, 0f, -4.5f);
		game.gameOverAd = scoreTween.adObject;
		GameObject scoreText = Text("ScoreText", score, 0f, 0f, "0");
		GameObject bestText = Text("BestText", score, 0f, 0f, "0");
		// ScoreTween holds five movers: the three buttons at x -3, 0 and 3, then the two texts.
		// Only Replay's tween-out end sends "TweenOutComplete" to the screen. Share targets
		// GameController's "OpenShare" rather than the screen.
		scoreTween.tweenMove = new InterfaceTweenMove[]
		{
			Mover(Button("Replay", score, Tap, score, "TweenOutScore_Game"), new Vector3(-3f, -8f, 0f), new Vector3(-3f, -2.6f, 0f), score, "TweenOutComplete"),
			Mover(Button("Leaderboard", score, Tap, score, "TweenOutScore_Leaderboard"), new Vector3(0f, -8f, 0f), new Vector3(0f, -2.6f, 0f)),
			Mover(Button("Share", score, Tap, game.gameObject, "OpenShare"), new Vector3(3f, -8f, 0f), new Vector3(3f, -2.6f, 0f)),
			Mover(scoreText, new Vector3(0f, 9f, 0f), new Vector3(0f, 2f, 0f)),
			Mover(bestText, new Vector3(0f, 9f, 0f), new Vector3(0f, 0.5f, 0f))
		};
		// Each game-over screen gets its own Marathon and GameOverCat.
		GameOverExtras(score);

		GameObject best = new GameObject("NewHighScore");
		NewHighScoreTween bestTween = best.AddComponent<NewHighScoreTween>();
		bestTween.gameController = game;
		bestTween.buttonReplay = Mover(Button("Replay", best, Tap, best, "TweenOutHighScore_Game"), new Vector3(-3f, -8f, 0f), new Vector3(-3f, -2.6f, 0f), best, "TweenOutComplete");
		bestTween.buttonLeaderboard = Mover(Button("Leaderboard", best, Tap, best, "TweenOutHighScore_Leaderboard"), new Vector3(0f, -8f, 0f), new Vector3(0f, -2.6f, 0f));
		bestTween.buttonShare = Mover(Button("Share", best, Tap, game.gameObject, "OpenShare"), new Vector3(3f, -8f, 0f), new Vector3(3f, -2.6f, 0f));
		bestTween.highscore = Mover(Sprite("NewBest", best, 0f, 0f), new Vector3(0f, 9f, 0f), new Vector3(0f, 3.2f, 0f));
		// When the NEW BEST heading finishes sliding in, "TweenStamps" goes to the screen, so the
		// stamps follow the heading.
		bestTween.highscore.SetTweenInEndCall(best, "TweenStamps");
		GameObject highScoreText = Text("HighScoreText", best, 0f, 0f, "0");
		bestTween.highscoreText = Mover(highScoreText, new Vector3(0f, 9f, 0f), new Vector3(0f, 1.6f, 0f));
		bestTween.cat = Mover(Sprite("NewBestCat", best, 0f, 0f), new Vector3(-12f, 0f, 0f), new Vector3(-6f, -0.5f, 0f));
		bestTween.advertisement = Mover(Sprite("NewBestAd", best, 0f, 0f), new Vector3(0f, -9f, 0f), new Vector3(0f, -4.5f, 0f));
		bestTween.musicSwitch = Mover(Switch(Sprite("MusicSwitch", best, 0f, 0f), Tap).gameObject, new Vector3(12f, -4f, 0f), new Vector3(5.8f, -4f, 0f));
		bestTween.logo = Mover(Sprite("Logo", best, 0f, 0f), new Vector3(0f, 9f, 0f), new Vector3(0f, 4.3f, 0f));
		// Stamps sit at x -4 and 4, with audio 1 and 2. Only stamp1 is marked master, and it links
		// to stamp2.
		HighscoreStamp stamp1 = Stamp("Stamp1", best, -4f, 1.5f, 1);
		HighscoreStamp stamp2 = Stamp("Stamp2", best, 4f, 1.5f, 2);
		stamp1.masterStamp = true;
		stamp1.highscoreStamp = stamp2;
		bestTween.stamp01 = stamp1.gameObject;
		bestTween.stamp02 = stamp2.gameObject;
		// GetComponent finds the mover that Stamp added; it added only one InterfaceTweenMove.
		bestTween.stamp01Tween = stamp1.GetComponent<InterfaceTweenMove>();
		bestTween.stamp02Tween = stamp2.GetComponent<InterfaceTweenMove>();
		GameOverExtras(best);

		game.scoreScreenObjects = new GameObject[] { score };
		game.newHighScoreObjects = new GameObject[] { best };
		// Two score meshes, one per screen, so one score shows on whichever screen appears. The
		// best score has only the score screen's mesh.
		game.gameOverScoreText = new tk2dTextMesh[] { scoreText.GetComponent<tk2dTextMesh>(), highScoreText.GetComponent<tk2dTextMesh>() };
		game.gameOverHighscoreText = new tk2dTextMesh[] { bestText.GetComponent<tk2dTextMesh>() };
		score.SetActive(false);
		best.SetActive(false);
	}

	static void GameOverExtras(GameObject screen)
	{
		Collider(Sprite("Marathon", screen, 5.5f, 1.5f), null, 1.5f, 1.5f).gameObject.AddComponent<Marathon>();
		GameObject cat = Sprite("GameOverCat", screen, -5.5f, 1.5f);
		cat.AddComponent<GameOverCat>().animator = Animator(cat, "GameOverCat_Lick");
	}

	static HighscoreStamp Stamp(string name, GameObject parent, float x, float y, int audio)
	{
		// z -0.5 puts the stamp slightly in front of the other parts of the screen.
		GameObject obj = Sprite(name, parent, x, y, -0.5f);
		HighscoreStamp stamp = obj.AddComponent<HighscoreStamp>();
		stamp.stampAudio = audio;
		stamp.text = Text(name + "Text", obj, 0f, 0f, "").GetComponent<tk2dTextMesh>();
		obj.AddComponent<InterfaceTweenRotateBy>().tweenIn_time = 0.3f;
		// With off equal to on, the mover does not travel in. Tween-in no longer starts on enable
		// or from a start position, and tween-out lifts the stamp to y 9.
		InterfaceTweenMove move = Mover(obj, new Vector3(x, y, -0.5f), new Vector3(x, y, -0.5f));
		move.tweenInOnEnable = false;
		move.tweenIn_UseStartPos = false;
		move.tweenIn_time = 0.3f;
		move.tweenOut_Position = new Vector3(x, 9f, -0.5f);
		move.SetTweenInEndCall(obj, "StampLanded");
		InterfaceTweenScale scale = Popper(obj, false, false);
		// The stamp pops down from 3 × 3 to full size over 0.3 s.
		scale.tweenIn_startScale = new Vector3(3f, 3f, 1f);
		scale.tweenIn_time = 0.3f;
		// Popper zeroed the scale, so it is reset to 1; the stamp stays inactive until activated.
		obj.transform.localScale = Vector3.one;
		obj.SetActive(false);
		return stamp;
	}

	// The Facebook connect popup: connect, pouncing, success, whoops, permissions; Nope closes it.
	static GameObject ConnectPopup(string name, GameObject parent, FacebookController facebook, bool useConnect, GameObject target, string successMessage, string failMessage)
	{
		// Built at z -3, in front of the UI at z 0.
		GameObject root = Place(name, parent, 0f, 0f, -3f);
		FacebookConnectController connect = root.AddComponent<FacebookConnectController>();
		connect.facebookController = facebook;
		connect.useConnect = useConnect;
		connect.target = target;
		connect.successMessage = successMessage;
		connect.failMessage = failMessage;
		// The background sits at local z 0.5, behind the panel, and fades to alpha 0.7.
		GameObject background = Sprite("ConnectBackground", root, 0f, 0f, 0.5f);
		connect.bgObjTween = Fade(background, 0.7f);
		GameObject panel = Sprite("ConnectPanel", root, 0f, 0f);
		connect.poupPanelTween = Popper(panel, true, false);
		// When the panel's tween-out ends, "ClosePopup" goes to the popup root.
		connect.poupPanelTween.SetTweenOutEndCall(root, "ClosePopup");
		// Every state part goes through State; its Connect and TryAgain buttons send "Connect" to
		// the root.
		connect.connectObject = new GameObject[] { State(Text("ConnectMessage", panel, 0f, 1f, "connect to facebook?")), State(Button("Connect", panel, Tap, root, "Connect")) };
		connect.pouncingObject = new GameObject[] { State(Text("Pouncing", panel, 0f, 1f, "pouncing on facebook...")) };
		connect.whoopsObject = new GameObject[] { State(Text("Whoops", panel, 0f, 1f, "whoops! something went wrong")), State(Button("TryAgain", panel, Tap, root, "Connect")) };
		connect.permissionsObject = new GameObject[] { State(Text("Permissions", panel, 0f, 1f, "we need your friends list to play")), State(Button("TryAgain", panel, Tap, root, "Connect")) };
		connect.successObject = State(Text("Success", panel, 0f, 1f, "connected!"));
		// Nope skips State, so it stays active with the panel. It sits at (2.5, -2.5), opposite
		// the state buttons at (-2.5, -2.5).
		Button("Nope", panel, Tap, root, "Nope").transform.localPosition = new Vector3(2.5f, -2.5f, 0f);
		root.SetActive(false);
		return root;
	}

	// A part of a popup that pops in on TweenIn and goes away on TweenOut.
	static GameObject State(GameObject obj)
	{
		Popper(obj, false, true);
		// Only buttons are moved; the texts keep their (0, 1) position.
		if (obj.GetComponent<Button>() != null) obj.transform.localPosition = new Vector3(-2.5f, -2.5f, 0f);
		obj.SetActive(false);
		return obj;
	}

	// Fades in when enabled; FadeOut fades it away.
	static InterfaceTweenFade Fade(GameObject obj, float alpha)
	{
		InterfaceTweenFade fade = obj.AddComponent<InterfaceTweenFade>();
		fade.fadeIn_OnEnable = true;
		fade.fadeIn_to = alpha;
		fade.fadeIn_time = 0.3f;
		// Fading out starts from the same alpha the fade-in reached, so the fade has no jump.
		fade.fadeOut_from = alpha;
		fade.fadeOut_time = 0.3f;
		return fade;
	}

	static GameObject Share(GameController game, FacebookController facebook)
	{
		GameObject root = new GameObject("ShareScreen");
		// The share root sits at world z -2, behind the popups at z -3.
		root.transform.position = new Vector3(0f, 0f, -2f);
		ShareController share = root.AddComponent<ShareController>();
		share.gameController = game;
		share.facebookController = facebook;
		share.backgroundObj = Sprite("ShareBackground", root, 0f, 0f, 1f);
		InterfaceTweenFade fade = Fade(share.backgroundObj, 0.8f);
		// When the background's fade-out ends, "CloseShare" goes to the share root.
		fade.fadeOut_sendMessage = true;
		fade.fadeOut_messageTarget = root;
		fade.fadeOut_message = "CloseShare";
		share.backgroundObj.SetActive(false);

		share.verifyObj = Sprite("ShareVerify", root, 0f, 0f);
		Popper(share.verifyObj, true, true);
		Text("ShareQuestion", share.verifyObj, 0f, 1f, "share your score on facebook?");
		// Share and Cancel sit at x -2 and 2 under the question.
		Button("Share", share.verifyObj, Tap, root, "ShareToFacebook").transform.localPosition = new Vector3(-2f, -1f, 0f);
		Button("Cancel", share.verifyObj, Tap, root, "CancelShare").transform.localPosition = new Vector3(2f, -1f, 0f);
		share.verifyObj.SetActive(false);

		share.sharePopupObj = Sprite("SharingPopup", root, 0f, 0f);
		Popper(share.sharePopupObj, true, true);
		SharePopUpController popup = share.sharePopupObj.AddComponent<SharePopUpController>();
		popup.background = share.backgroundObj;
		popup.sharePopup = share.sharePopupObj;
		// The three texts share the popup's centre; each pops in when enabled and deactivates on
		// tween-out.
		popup.textSharing = Popping(Text("Sharing", share.sharePopupObj, 0f, 0f, "sharing..."));
		popup.textWhoops = Popping(Text("ShareWhoops", share.sharePopupObj, 0f, 0f, "whoops! it didn't share"));
		popup.textSuccess = Popping(Text("ShareSuccess", share.sharePopupObj, 0f, 0f, "shared!"));
		share.sharePopUp = popup;
		share.sharePopupObj.SetActive(false);

		// This connect popup, unlike the game's, has useConnect false and reports login success or
		// failure to the share root.
		share.facebookObj = ConnectPopup("ShareConnect", root, facebook, false, root, "FacebookLoginSuccessful", "FacebookLoginFail");

		// The board the snapshot camera takes, away from the screen.
		GameObject board = Place("SnapShot", root, 100f);
		// The snapshot camera sits 8 units in front of the board, which is 100 units to the side
		// of the screen.
		share.snapShotCamera = Place("SnapShotCamera", board, 0f, 0f, -8f).AddComponent<Camera>();
		share.scoreText = Text("SnapScore", board, 0f, 1f, "0").GetComponent<tk2dTextMesh>();
		share.captionText = Text("SnapCaption", board, 0f, -3f, "").GetComponent<tk2dTextMesh>();
		share.glasses = new GameObject[] { Sprite("Glasses1", board, 0f, 2f), Sprite("Glasses2", board, 0f, 2f), Sprite("Glasses3", board, 0f, 2f) };
		// Both arrays have three entries in the same order, so range i sits beside glasses i. For
		// example, a score of 12 falls in the second range, 10 to 24.
		share.glassesScoreRange = new Vector2[] { new Vector2(0f, 9f), new Vector2(10f, 24f), new Vector2(25f, 9999f) };
		root.SetActive(false);
		return root;
	}

	static GameObject Popping(GameObject obj)
	{
		Popper(obj, true, true);
		obj.SetActive(false);
		return obj;
	}

	static GameObject Leaderboard(GameController game, ParseController parse, FacebookController facebook)
	{
		GameObject root = new GameObject("LeaderboardScreen");
		LeaderboardController board = root.AddComponent<LeaderboardController>();
		// The ParseController and the LeaderboardController reference each other.
		parse.leaderboardController = board;
		board.parseController = parse;
		board.facebookController = facebook;

		GameObject back = Button("Back", root, Tap, root, "UnloadLeaderboard");
		// Back slides in from the left to x -5.2 and the tabs from the right to 5.2, both at y
		// 4.2.
		Mover(back, new Vector3(-12f, 4.2f, 0f), new Vector3(-5.2f, 4.2f, 0f));
		GameObject tabs = Sprite("LeaderboardSwitch", root, 0f, 0f);
		Collider(tabs, Tap, 3f, 1.2f);
		LeaderboardSwitch tabSwitch = tabs.AddComponent<LeaderboardSwitch>();
		tabSwitch.worldSprite = Sprite("WorldTab", tabs, -0.8f, 0f).GetComponent<tk2dSprite>();
		tabSwitch.friendSprite = Sprite("FriendsTab", tabs, 0.8f, 0f).GetComponent<tk2dSprite>();
		// For each tab, sprite 1 is shown when it is active and sprite 0 when it is not.
		tabSwitch.world_activeSprite = tabSwitch.friend_activeSprite = 1;
		tabSwitch.world_deactiveSprite = tabSwitch.friend_deactiveSprite = 0;
		tabSwitch.leaderboardController = board;
		Mover(tabs, new Vector3(12f, 4.2f, 0f), new Vector3(5.2f, 4.2f, 0f));
		board.baseObjs = new GameObject[] { back, tabs };
		GameObject heads = Sprite("CatHeads", root, 0f, 0f);
		Mover(heads, new Vector3(-12f, -1f, 0f), new Vector3(-7f, -1f, 0f));
		board.catHeads = new GameObject[] { heads };
		heads.SetActive(false);

		board.titleWorldObj = Sprite("WorldTitle", root, 0f, 0f);
		board.titleWorldTween = Title(board.titleWorldObj);
		board.titleFriendObj = Sprite("FriendsTitle", root, 0f, 0f);
		board.titleFriendTween = Title(board.titleFriendObj);
		// The out argument writes each list's tween straight into the board's field.
		board.worldScrollInterface = Scores("WorldScores", root, out board.worldScrollTween);
		board.friendsScrollInterface = Scores("FriendScores", root, out board.friendScrollTween);

		board.prefabItemObj = Place("LeaderboardRow", root);
		board.prefabItemObj.AddComponent<tk2dUILayout>();
		// Row columns sit at x -4.5 (rank), -3.5 (picture), -1 (name) and 3.5 (score).
		RowText(board.prefabItemObj, "Rank", -4.5f);
		GameObject picture = Place("PlayerImage", board.prefabItemObj, -3.5f);
		picture.AddComponent<Renderer>();
		picture.AddComponent<ProfilePicture>();
		RowText(board.prefabItemObj, "Name", -1f);
		RowText(board.prefabItemObj, "Score", 3.5f);

		board.loaderObj = Sprite("Loader", root, 0f, 0f);
		board.loaderTweenScale = Popper(board.loaderObj, false, true);
		board.loaderTweenRot = board.loaderObj.AddComponent<InterfaceTweenRotateBy>();
		// The loader turns about -z with linear easing on a repeating loop; its Popper deactivates
		// it on tween-out.
		board.loaderTweenRot.tweenIn_rotation = new Vector3(0f, 0f, -1f);
		board.loaderTweenRot.tweenIn_easeType = iTween.EaseType.linear;
		board.loaderTweenRot.tweenIn_loop = iTween.LoopType.loop;
		board.loaderObj.SetActive(false);

		board.connectObj = Place("ConnectBar", root);
		Mover(board.connectObj, new Vector3(-3f, -9f, 0f), new Vector3(-3f, -4f, 0f));
		// The connect button sits at the bar's origin and sends "ConnectToFacebook" to the
		// leaderboard root.
		Button("Connect", board.connectObj, Tap, root, "ConnectToFacebook");
		Text("ConnectBarMessage", board.connectObj, 0f, 0.9f, "connect to facebook");

		board.bestScoreObj = Place("BestScore", root);
		// When the best-score block finishes sliding out, "TransitionOut" goes to the root.
		Mover(board.bestScoreObj, new Vector3(5f, -9f, 0f), new Vector3(5f, -4f, 0f), root, "TransitionOut");
		GameObject yourBest = Text("YourBestLabel", board.bestScoreObj, 0f, 0f, "your best");
		board.bestScore = yourBest.AddComponent<YourBest>();
		// The label slides locally from y -3 to 0 inside the block, and only when its tween is
		// triggered.
		board.bestScore.tweenMove = Mover(yourBest, new Vector3(0f, -3f, 0f), Vector3.zero);
		board.bestScore.tweenMove.tweenInOnEnable = false;
		GameObject bestText = Text("YourBestScore", yourBest, 0f, -0.6f, "");
		board.bestScore.scoreText = bestText.AddComponent<LeaderboardText>();
		board.bestScore.scoreText.text = new tk2dTextMesh[] { bestText.GetComponent<tk2dTextMesh>() };

		// This popup has an empty fail message; on success it sends "FacebookConnected" to the
		// root.
		board.facebookConnectObj = ConnectPopup("FacebookConnect", root, facebook, false, root, "FacebookConnected", "");
		board.friendConnectMsgObj = Text("FriendConnectMessage", root, 0f, 0f, "connect to facebook to see your friends");
		// The message deactivates itself once it has slid out.
		Mover(board.friendConnectMsgObj, new Vector3(0f, -9f, 0f), Vector3.zero).tweenOut_deactive = true;
		board.friendConnectMsgObj.SetActive(false);
		return root;
	}

	static InterfaceTweenMove Title(GameObject obj)
	{
		// Titles slide from y 9 to 4.2, only when triggered, and start inactive.
		InterfaceTweenMove move = Mover(obj, new Vector3(0f, 9f, 0f), new Vector3(0f, 4.2f, 0f));
		move.tweenInOnEnable = false;
		obj.SetActive(false);
		return move;
	}

	// A scroll list of rows; on tablets it sits and scales for the 4:3 screen.
	static tk2dUIScrollableArea Scores(string name, GameObject root, out InterfaceTweenMove tween)
	{
		GameObject list = Place(name, root);
		tk2dUIScrollableArea area = list.AddComponent<tk2dUIScrollableArea>();
		// Content starts 3 units above the list's origin.
		area.ContentLayoutContainer = Place(name + "Content", list, 0f, 3f).AddComponent<tk2dUILayoutContainer>();
		tween = Mover(list, new Vector3(0f, -12f, 0f), Vector3.zero);
		tween.tweenInOnEnable = false;
		LeaderboardTabletAdjust adjust = list.AddComponent<LeaderboardTabletAdjust>();
		adjust.tweenMove = tween;
		// On tablets the list rests at y 0.5 instead of 0 and is scaled to 0.8; -12 stays the off
		// position.
		adjust.tweenPos_on = new Vector3(0f, 0.5f, 0f);
		adjust.tweenPos_off = new Vector3(0f, -12f, 0f);
		adjust.scale = new Vector3(0.8f, 0.8f, 1f);
		adjust.targetTrans = list.transform;
		list.SetActive(false);
		return area;
	}

	static void RowText(GameObject row, string name, float x)
	{
		GameObject obj = Text(name, row, x, 0f, "");
		// Each text gets its own LeaderboardText that holds only its own mesh.
		obj.AddComponent<LeaderboardText>().text = new tk2dTextMesh[] { obj.GetComponent<tk2dTextMesh>() };
	}
}
