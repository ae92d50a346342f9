// The game's scenes, built in code as Unity would load them from the scene files: placeholder objects (no
// art: a sprite is only its id) carrying the game's scripts, their fields set as in the inspector, and the
// SendMessage wiring the scripts expect. The camera sees 10 units high; UI sits at z 0, popups in front.
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Each MainCamera call sets this to the camera it just built. Menu and Play hand it to the
	/// spawners and the player mouse, so within one scene build MainCamera must run before them, as
	/// it does in Game.
	/// </summary>
	static Camera camera;

	/// <summary>
	/// Only "Splash" and "Intro" are matched by name; any other value, including null, builds the
	/// Game scene. The names match those set below as LoadSceneTimer.level ("Intro") and
	/// IntroVideo.nextScene ("Game").
	/// </summary>
	public static void Build(string scene)
	{
		if (scene == "Splash") Splash();
		else if (scene == "Intro") Intro();
		else Game();
	}

	static void Splash()
	{
		MainCamera();
		GameObject splash = Sprite("SplashLogo", null, 0f, 0f);
		// The logo object carries both the timer and its sound, so the whole Splash scene is this
		// one object plus the camera.
		LoadSceneTimer timer = splash.AddComponent<LoadSceneTimer>();
		timer.level = "Intro";
		// A 2-second, non-looping clip named splashSound, on an AudioSource added to the logo
		// itself.
		timer.audio = Sound(splash, "splashSound", 2f, false);
	}

	static void Intro()
	{
		MainCamera();
		// DeviceCheck only holds the references. Every object it is given starts inactive: Video
		// deactivates each video, and the two frames are deactivated just below.
		DeviceCheck check = new GameObject("DeviceCheck").AddComponent<DeviceCheck>();
		check.iphone4Obj = Video("IntroVideo_iPhone4");
		check.tabletVideo = Video("IntroVideo_Tablet");
		check.universalVideo = Video("IntroVideo_Universal");
		// At z 1 the frames sit behind objects at z 0, seen from the camera at z -10.
		check.tabletScreenObj = Sprite("TabletScreenFrame", null, 0f, 0f, 1f);
		check.universalScreenObj = Sprite("UniversalScreenFrame", null, 0f, 0f, 1f);
		check.tabletScreenObj.SetActive(false);
		check.universalScreenObj.SetActive(false);
	}

	/// <summary>
	/// Each video object carries a 6-second movie, a 6-second intro sound and a 0.5 delay, and
	/// points on to "Game". It is returned inactive.
	/// </summary>
	static GameObject Video(string name)
	{
		GameObject obj = new GameObject(name);
		MMT.MobileMovieTexture movie = obj.AddComponent<MMT.MobileMovieTexture>();
		// Matches the 6-second length of the intro sound clip added on the same object.
		movie.length = 6f;
		IntroVideo video = obj.AddComponent<IntroVideo>();
		video.m_movieTexture = movie;
		video.nextScene = "Game";
		video.audio = Sound(obj, "introSound", 6f, false);
		video.delay = 0.5f;
		obj.SetActive(false);
		return obj;
	}

	static void Game()
	{
		AudioController audio = new GameObject("Audio").AddComponent<AudioController>();
		// Every public AudioTrack field of AudioController gets a track named after the field, so
		// a new field of that type is built here with no further wiring.
		foreach (FieldInfo field in typeof(AudioController).GetFields())
		{
			if (field.FieldType != typeof(AudioTrack)) continue;
			bool music = field.Name.EndsWith("Music");
			// Music fields (names ending in "Music") always loop; of the other fields, only these
			// four loop.
			bool loop = music || field.Name == "catFeet" || field.Name == "catSleep" || field.Name == "munchingCat" || field.Name == "catBrawl";
			// Sources: music 1, other looping tracks 12, one-shots 3. Clip length is 0 for looping
			// tracks and 1 second for one-shots. For example, "catFeet" gives music false and loop
			// true, so 12 looping sources with length 0.
			field.SetValue(audio, Track(audio.gameObject, field.Name, music ? 1 : loop ? 12 : 3, loop ? 0f : 1f, loop));
		}
		MainCamera();
		ParseController parse = new GameObject("ParseController").AddComponent<ParseController>();
		FacebookController facebook = new GameObject("FacebookController").AddComponent<FacebookController>();
		// ParseController and GameController share the same FacebookController instance.
		parse.facebookController = facebook;
		GameController game = new GameObject("GameController").AddComponent<GameController>();
		game.parseController = parse;
		game.facebookController = facebook;
		game.gameStartTimeSet = 2f;

		// Both backgrounds are built at z 20, the farthest back of anything here; GameController
		// holds each of them.
		game.mobileBackground = Sprite("Background", null, 0f, 0f, 20f);
		game.tabletBackground = Sprite("TabletBackground", null, 0f, 0f, 20f);
		// Both get the same scale tween: in to scale 1 and out to 1.2 × 1.2, each over 0.5 s with
		// easeOutQuad.
		foreach (GameObject background in new GameObject[] { game.mobileBackground, game.tabletBackground })
		{
			InterfaceTweenScale scale = background.AddComponent<InterfaceTweenScale>();
			scale.tweenIn_scale = Vector3.one;
			scale.tweenIn_time = 0.5f;
			scale.tweenIn_easeType = iTween.EaseType.easeOutQuad;
			scale.tweenOut_scale = new Vector3(1.2f, 1.2f, 1f);
			scale.tweenOut_time = 0.5f;
			scale.tweenOut_easeType = iTween.EaseType.easeOutQuad;
		}
		game.menuFadeObj = Sprite("MenuFade", null, 0f, 0f, 15f);
		// BgOnDisable gets the fade's own tk2dSprite, which exists because Sprite added one.
		game.menuFadeObj.AddComponent<BgOnDisable>().sprite = game.menuFadeObj.GetComponent<tk2dSprite>();
		// At z -6 this transition sits in front of the popups (z -3) and the share screen (z -2).
		// It fades out as soon as it is enabled, and it starts inactive.
		game.menuScreenTransition = Sprite("MenuTransition", null, 0f, 0f, -6f);
		InterfaceTweenFade menuTransition = game.menuScreenTransition.AddComponent<InterfaceTweenFade>();
		menuTransition.fadeOut_OnEnable = true;
		menuTransition.fadeOut_time = 0.5f;
		game.menuScreenTransition.SetActive(false);

		// These run after MainCamera because Menu and Play read the static camera. Each of them
		// fills its own set of GameController fields.
		Menu(game);
		Play(game, audio);
		GameOver(game);
		game.connectPopup = ConnectPopup("ConnectPopup", null, facebook, true, game.gameObject, "FacebookConnectComplete", "FacebookConnectComplete");
		game.sharePopUp = Share(game, facebook);
		game.leaderboardRootObj = Leaderboard(game, parse, facebook);
	}

	static void Menu(GameController game)
	{
		GameObject menu = new GameObject("Menu");
		GameMenu gameMenu = menu.AddComponent<GameMenu>();
		gameMenu.gameController = game;

		GameObject title = Place("Title", menu);
		TabletAdjustment tablet = Tablet(title, new Vector3(0f, 3f, 0f), new Vector3(0f, 9f, 0f), new Vector3(0.8f, 0.8f, 1f));
		// One tween is shared by GameMenu and TabletAdjustment, so the tablet layout works on the
		// same tween the menu drives. The title slides from y 9, above the 10-unit view, down to
		// 2.5.
		gameMenu.title = tablet.interfaceMove = Mover(title, new Vector3(0f, 9f, 0f), new Vector3(0f, 2.5f, 0f));
		GameObject logo = Sprite("TitleLogo", title, 0f, 0f);
		TitleTween titleTween = logo.AddComponent<TitleTween>();
		// Popper leaves the logo at scale zero, and with onEnable false its scale tween does not
		// start when the logo is enabled.
		titleTween.tweenScale = Popper(logo, false, false);
		titleTween.tweenRotateBy = logo.AddComponent<InterfaceTweenRotateBy>();

		// The cats enter from x -12 and 12 and stop at -5.5 and 5.5, both at y -1.
		gameMenu.catLeft = MenuCat(menu, "CatLeft", -12f, -5.5f);
		gameMenu.catRight = MenuCat(menu, "CatRight", 12f, 5.5f);
		// Only the play button's tween-out end sends "TweenOutComplete" to the menu. The
		// leaderboard button gets Mover's empty default. Both buttons rise from y -8, to -0.8 and
		// -2.6.
		gameMenu.playButton = Mover(Button("Play", menu, "MenuInterface", menu, "SetUp_Game_FromMenu"), new Vector3(0f, -8f, 0f), new Vector3(0f, -0.8f, 0f), menu, "TweenOutComplete");
		gameMenu.leaderboardButton = Mover(Button("Leaderboard", menu, "MenuInterface", menu, "SetUp_Leaderboard_FromMenu"), new Vector3(0f, -8f, 0f), new Vector3(0f, -2.6f, 0f));
		gameMenu.advertisement = Mover(Sprite("Advertisement", menu, 0f, 0f), new Vector3(0f, -9f, 0f), new Vector3(0f, -4.5f, 0f));

		GameObject facebookLogo = Sprite("FacebookLogo", menu, 0f, 0f);
		Collider(facebookLogo, "MenuInterface", 1.5f, 1.5f);
		facebookLogo.AddComponent<FacebookPage>().facebookPage = "https://www.facebook.com/NippyCats";
		ButtonLogo buttonLogo = facebookLogo.AddComponent<ButtonLogo>();
		// ButtonLogo targets the logo's own object, which also carries the FacebookPage component.
		buttonLogo.target = facebookLogo;
		buttonLogo.message = "LaunchPage";
		gameMenu.facebookButton = Mover(facebookLogo, new Vector3(-12f, -4f, 0f), new Vector3(-5.8f, -4f, 0f));
		// Placed at x 5.8, mirroring the Facebook logo's resting x of -5.8 at the same y -4. The
		// switch has no Mover, so it does not slide.
		Switch(Sprite("MusicSwitch", menu, 5.8f, -4f), "MenuInterface");

		SpawnerMenu spawner = new GameObject("SpawnerMenu").AddComponent<SpawnerMenu>();
		spawner.gameCamera = camera;
		spawner.catSpawnOffSet = new Vector3(60f, 60f, 5f);
		spawner.catSpawns = new GameObject[] { MenuCatPrefab("MenuCat1"), MenuCatPrefab("MenuCat2") };
		gameMenu.spawnerMenu = spawner;
		// The spawner lives on its own root, not under the menu, so both objects are listed here.
		game.menuInterface = new GameObject[] { menu, spawner.gameObject };
	}

	static InterfaceTweenMove MenuCat(GameObject menu, string name, float fromX, float toX)
	{
		// The parent carries the slide while the body child carries scale, rotation and shake, so
		// the move and the other tweens act on different transforms.
		GameObject cat = Place(name, menu);
		GameObject body = Sprite(name + "Body", cat, 0f, 0f);
		CatTween catTween = body.AddComponent<CatTween>();
		catTween.tweenScale = body.AddComponent<InterfaceTweenScale>();
		catTween.tweenRotateBy = body.AddComponent<InterfaceTweenRotateBy>();
		catTween.tweenShake = body.AddComponent<InterfaceTweenShakePos>();
		return Mover(cat, new Vector3(fromX, -1f, 0f), new Vector3(toX, -1f, 0f));
	}

	static GameObject MenuCatPrefab(string name)
	{
		GameObject cat = Sprite(name, null, 0f, 0f);
		StandIn.MakePrefab(cat);
		// A single clip named after the prefab, e.g. "MenuCat1_Run".
		Animator(cat, name + "_Run");
		cat.AddComponent<Rigidbody>();
		cat.AddComponent<InterfaceTweenFade>();
		CatMenu catMenu = cat.AddComponent<CatMenu>();
		catMenu.catSpeed = 2f;
		catMenu.speedOffset = 1f;
		return cat;
	}

	// The music switch of the menu and of the new best screen.
	static MusicSwitch Switch(GameObject obj, string tag)
	{
		Collider(obj, tag, 1.5f, 1.5f);
		MusicSwitch musicSwitch = obj.AddComponent<MusicSwitch>();
		// Sprite ids 0 and 1, the same pair Button uses for default and pressed.
		musicSwitch.musicOnSprite = 0;
		musicSwitch.musicOffSprite = 1;
		return musicSwitch;
	}

	// Menu layout for tablets (4:3 screens); it comes before the object's tween, whose OnEnable uses it.
	static TabletAdjustment Tablet(GameObject obj, Vector3 position, Vector3 positionOff, Vector3 scale)
	{
		TabletAdjustment adjustment = obj.AddComponent<TabletAdjustment>();
		adjustment.tabletPos = position;
		adjustment.tabletPosOff = positionOff;
		adjustment.tabletScale = scale;
		// The adjustment acts on the object's own transform.
		adjustment.targetTrans = obj.transform;
		return adjustment;
	}

	static void Play(GameController game, AudioController audio)
	{
		GameObject mouse = new GameObject("PlayerMouse");
		mouse.tag = "PlayerMouse";
		// Passing a null tag leaves "PlayerMouse" in place, since Collider sets the tag only when
		// one is given. Height 0 makes this a sphere of radius 0.3.
		Collider(mouse, null, 0.3f, 0f);
		PlayerMouse playerMouse = mouse.AddComponent<PlayerMouse>();
		playerMouse.gameController = game;
		playerMouse.audioController = audio;
		playerMouse.gameCamera = camera;
		// A second, wider sphere (radius 1.2) on the same object serves as the grab collider.
		playerMouse.grabCollider = Collider(mouse, null, 1.2f, 0f);
		playerMouse.mouseSpeed = 0.5f;
		GameObject catnip = Sprite("Catnip", mouse, 0f, 0f);
		playerMouse.rotateBy = catnip.AddComponent<InterfaceTweenRotateBy>();
		playerMouse.rotateBy.tweenIn_rotation = new Vector3(0f, 0f, 1f);
		playerMouse.rotateBy.tweenIn_time = 0.6f;
		playerMouse.grabitItObj = Text("GrabIt", mouse, 0f, 1.5f, "grab it!");

		// At (6, 4.3) the score sits near the top right; the view reaches y 5.
		game.scoreText = Text("Score", null, 6f, 4.3f, "0").GetComponent<tk2dTextMesh>();
		GameObject roundTimer = new GameObject("RoundTimer");
		BreakTimer breakTimer = roundTimer.AddComponent<BreakTimer>();
		breakTimer.resetPos = new Vector3(-5f, 7f, 0f);
		// Mover takes resetPos (-5, 7), above the view, as the off position and slides to y 4.4.
		// With tweenInOnEnable turned off, enabling the timer does not start the slide.
		breakTimer.tweenMove = Mover(roundTimer, breakTimer.resetPos, new Vector3(-5f, 4.4f, 0f));
		breakTimer.tweenMove.tweenInOnEnable = false;
		GameObject bar = Sprite("RoundBar", roundTimer, 0f, 0f);
		game.roundTimer = bar.AddComponent<EnergyBar>();
		game.breakTimerTween = breakTimer;
		game.gamePlayObjects = new GameObject[] { mouse, game.scoreText.gameObject, roundTimer };
		// The mouse, score and round timer all start inactive.
		foreach (GameObject obj in game.gamePlayObjects) obj.SetActive(false);

		Spawner spawner = new GameObject("Spawner").AddComponent<Spawner>();
		spawner.gameCamera = camera;
		spawner.spawnTimerSet = 2f;
		spawner.catSpawnOffSet = new Vector3(40f, 40f, 0f);
		spawner.distractionSpawnOffSet = new Vector3(0.25f, 0.25f, 0.5f);
		spawner.distractionSpawnOffsetAmount = new Vector3(0.15f, 0.1f, 0f);
		// Cat3 alone is a turbo cat, at speed 1.8 against 1 for the other two.
		spawner.catSpawns = new GameObject[] { CatPrefab("Cat1", 1f, false), CatPrefab("Cat2", 1f, false), CatPrefab("Cat3", 1.8f, true) };
		spawner.preDistractionSpawn = TreatDropPrefab();
		spawner.distractionSpawns = new GameObject[] { TreatPrefab() };
	}

	static GameObject CatPrefab(string name, float speed, bool turbo)
	{
		GameObject cat = Sprite(name, null, 0f, 0f);
		StandIn.MakePrefab(cat);
		cat.tag = "Cat";
		Collider(cat, null, 0.8f, 0.8f);
		cat.AddComponent<Rigidbody>();
		// Three clips per cat, e.g. "Cat3_Run", "Cat3_Sleep" and "Cat3_Wake".
		Animator(cat, name + "_Run", name + "_Sleep", name + "_Wake");
		Cat script = cat.AddComponent<Cat>();
		script.catName = name;
		script.catSpeed = speed;
		script.speedOffset = 0.6f;
		script.turboCat = turbo;
		script.sleepEffect = Sprite("SleepEffect", cat, 0.5f, 0.6f);
		script.scrunchPivotPoint = Place("ScrunchPivot", cat, 0f, 0.6f).transform;
		// The scrunch is its own root prefab, not a child of the cat. Its z of -0.1 puts it
		// slightly in front of z 0.
		GameObject scrunch = Sprite("Scrunch", null, 0f, 0f, -0.1f);
		StandIn.MakePrefab(scrunch);
		scrunch.AddComponent<ScrunchRotateAround>().scrunchSprites = new int[] { 0, 1, 2 };
		script.scrunchEffect = scrunch;
		return cat;
	}

	// The treat's shadow as it drops; it fades and goes once it has landed.
	static GameObject TreatDropPrefab()
	{
		// At z 0.4 the shadow sits behind the treat at z 0.
		GameObject drop = Sprite("TreatDrop", null, 0f, 0f, 0.4f);
		StandIn.MakePrefab(drop);
		InterfaceTweenScale scale = Popper(drop, true, false);
		scale.tweenIn_time = 0.3f;
		// The pop-in lasts 0.3 s; when it ends, "FadeOutAndDestroy" goes to the drop itself, whose
		// fade takes 0.4 s.
		scale.SetTweenInEndCall(drop, "FadeOutAndDestroy");
		drop.AddComponent<InterfaceTweenFade>().fadeOut_time = 0.4f;
		return drop;
	}

	static GameObject TreatPrefab()
	{
		GameObject treat = Sprite("Treat", null, 0f, 0f);
		StandIn.MakePrefab(treat);
		Collider(treat, null, 1.2f, 1.2f);
		Distraction distraction = treat.AddComponent<Distraction>();
		distraction.distractionFade = treat.AddComponent<InterfaceTweenFade>();
		GameObject eaten = Sprite("TreatEaten", treat, 0f, 0f, 0.1f);
		// The eaten sprite starts fully transparent, and its z of 0.1 puts it just behind the
		// treat.
		eaten.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0f);
		distraction.distractionEatenFade = eaten.AddComponent<InterfaceTweenFade>();
		distraction.landingEffect = Place("LandingDust", treat).AddComponent<ParticleSystem>();
		distraction.brawlEffect = Place("BrawlCloud", treat).AddComponent<ParticleSystem>();
		return treat;
	}

	// ---- Small builders ----

	static void MainCamera()
	{
		GameObject obj = new GameObject("Main Camera");
		// Unity's Camera.main looks cameras up by the "MainCamera" tag.
		obj.tag = "MainCamera";
		obj.transform.position = new Vector3(0f, 0f, -10f);
		camera = obj.AddComponent<Camera>();
	}

	// An object at a local position under its parent (a root when the parent is null).
	static GameObject Place(string name, GameObject parent, float x = 0f, float y = 0f, float z = 0f)
	{
		GameObject obj = new GameObject(name);
		// The position is set after parenting, so it is relative to the parent.
		if (parent != null) obj.transform.parent = parent.transform;
		obj.transform.localPosition = new Vector3(x, y, z);
		return obj;
	}

	static GameObject Sprite(string name, GameObject parent, float x, float y, float z = 0f)
	{
		GameObject obj = Place(name, parent, x, y, z);
		// Besides its transform, a sprite object holds only a tk2dSprite component.
		obj.AddComponent<tk2dSprite>();
		return obj;
	}

	static GameObject Text(string name, GameObject parent, float x, float y, string text)
	{
		GameObject obj = Place(name, parent, x, y);
		obj.AddComponent<tk2dTextMesh>().text = text;
		return obj;
	}

	// A trigger: a box of width x height, or a circle of radius width when height is 0.
	static Collider Collider(GameObject obj, string tag, float width, float height)
	{
		// A null tag leaves whatever tag the object already has.
		if (tag != null) obj.tag = tag;
		Collider collider;
		if (height == 0f) collider = obj.AddComponent<SphereCollider>();
		else collider = obj.AddComponent<BoxCollider>();
		// For example, Collider(mouse, null, 1.2f, 0f) gives a sphere of radius 1.2, and a
		// button's (3f, 1.2f) gives a 3 × 1.2 × 1 box.
		if (height == 0f) ((SphereCollider)collider).radius = width;
		else ((BoxCollider)collider).size = new Vector3(width, height, 1f);
		collider.isTrigger = true;
		return collider;
	}

	static GameObject Button(string name, GameObject parent, string tag, GameObject target, string message)
	{
		// Buttons are built at the parent's origin; callers place them afterwards with Mover or
		// localPosition.
		GameObject obj = Sprite(name, parent, 0f, 0f);
		Collider(obj, tag, 3f, 1.2f);
		Button button = obj.AddComponent<Button>();
		button.target = target;
		button.message = message;
		// Sprite 0 is shown normally and sprite 1 while pressed.
		button.defaultSprite = 0;
		button.pressedSprite = 1;
		return obj;
	}

	static tk2dSpriteAnimator Animator(GameObject obj, params string[] clips)
	{
		tk2dSpriteAnimator animator = obj.AddComponent<tk2dSpriteAnimator>();
		// Each animator gets a fresh library whose clips carry only their names.
		animator.Library = new tk2dSpriteAnimation();
		animator.Library.clips = new tk2dSpriteAnimationClip[clips.Length];
		for (int i = 0; i < clips.Length; i++) animator.Library.clips[i] = new tk2dSpriteAnimationClip { name = clips[i] };
		return animator;
	}

	// Slides in from `off` to `on` (local) when enabled, and back out on TweenOut.
	static InterfaceTweenMove Mover(GameObject obj, Vector3 off, Vector3 on, GameObject outTarget = null, string outMessage = "")
	{
		// Starting at `off` keeps the object at its out position until the tween runs.
		obj.transform.localPosition = off;
		InterfaceTweenMove move = obj.AddComponent<InterfaceTweenMove>();
		move.tweenInOnEnable = true;
		move.tweenIn_UseStartPos = true;
		move.tweenIn_startPosLocal = true;
		move.tweenIn_startPos = off;
		move.tweenIn_Position = on;
		move.tweenIn_isLocal = true;
		move.tweenIn_time = 0.5f;
		move.tweenIn_easeType = iTween.EaseType.easeOutBack;
		move.tweenOut_Position = off;
		move.tweenOut_isLocal = true;
		move.tweenOut_time = 0.4f;
		move.tweenOut_easeType = iTween.EaseType.easeInBack;
		// With the defaults, the out-end call has a null target and an empty message.
		move.SetTweenOutEndCall(outTarget, outMessage);
		return move;
	}

	// Grows from nothing on TweenIn (or when enabled), and shrinks away on TweenOut.
	static InterfaceTweenScale Popper(GameObject obj, bool onEnable, bool deactivateOut)
	{
		// At zero scale the object is invisible until its tween-in runs. deactivateOut decides
		// whether the tween-out also deactivates it.
		obj.transform.localScale = Vector3.zero;
		InterfaceTweenScale scale = obj.AddComponent<InterfaceTweenScale>();
		scale.tweenIn_OnEnable = onEnable;
		scale.tweenIn_useStartScale = true;
		scale.tweenIn_startScale = Vector3.zero;
		scale.tweenIn_scale = Vector3.one;
		scale.tweenIn_time = 0.4f;
		scale.tweenIn_easeType = iTween.EaseType.easeOutBack;
		scale.tweenOut_scale = Vector3.zero;
		scale.tweenOut_time = 0.3f;
		scale.tweenOut_easeType = iTween.EaseType.easeInBack;
		scale.tweenOut_deactive = deactivateOut;
		return scale;
	}

	static AudioSource Sound(GameObject obj, string clip, float length, bool loop)
	{
		AudioSource source = obj.AddComponent<AudioSource>();
		source.clip = new AudioClip(clip, length);
		source.loop = loop;
		return source;
	}

	static AudioTrack Track(GameObject parent, string name, int sources, float length, bool loop)
	{
		GameObject obj = Place(name, parent);
		AudioTrack track = obj.AddComponent<AudioTrack>();
		track.sources = new AudioSource[sources];
		// All sources share the one child object, and each gets its own clip with the track's name
		// and length.
		for (int i = 0; i < sources; i++) track.sources[i] = Sound(obj, name, length, loop);
		return track;
	}
}
