// The example host's scene: Unity would load the scene and its prefabs; here they are built in code,
// their fields set as the inspector would, then activated. Art is left out: no meshes or textures.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Scene {
	// Where a finger touches the left or the right half of the screen.
	public static readonly float Left = Screen.width * 0.25f;
	public static readonly float Right = Screen.width * 0.75f;

	public GameManager game;
	public TrackManager track;
	public BallContoller ball;
	public MainMenu menu;
	public MusicManager music;
	public SoundButton sound;
	public tk2dButton playButton;
	public GameObject googlePlayOff;
	public GameObject platform;
	float[] held = new float[0];
	int heldFrames;

	/// <summary>
	/// Lanes are x = -1, 0 and 1; the track scrolls toward -z past the ball at the origin.
	/// </summary>
	public Scene() {
		GameObject piece = Prefab("track piece", 15);
		TrackPiece trackPiece = piece.AddComponent<TrackPiece>();
		piece.AddComponent<Rigidbody>();
		piece.AddComponent<SphereCollider>();
		// A piece runs 8 units ahead of its position, rows from 7.5 back to 0.5; side lanes are
		// tilted and raised to where the swinging ball meets them.
		trackPiece.objectTopLeftPosition = Child(piece, "top left", -1f, 0.5f, 7.5f);
		trackPiece.leftHelperTransform = Child(piece, "left", -1f, 0.63f, 0f, -15f);
		trackPiece.rightHelperTransform = Child(piece, "right", 1f, 0.63f, 0f, 15f);

		GameObject spikes = Prefab("spikes", 10);
		spikes.AddComponent<SphereCollider>().radius = 0.3f;
		GameObject coin = Prefab("coin", 9);
		coin.AddComponent<SphereCollider>().radius = 0.3f;
		coin.AddComponent<Coin>().coinObject = Child(coin, "coin turning");

		GameObject line = Prefab("distance line", 0);
		line.AddComponent<DistanceLine>().scoreText = line.AddComponent<tk2dTextMesh>();
		// The start line's trigger reaches the ball in any lane, once.
		GameObject groundStart = Prefab("ground start", 14);
		groundStart.AddComponent<StartLineText>().textMesh = groundStart.AddComponent<tk2dTextMesh>();
		groundStart.AddComponent<SphereCollider>().radius = 0.75f;

		GameObject deathEffect = Prefab("death effect", 0);
		deathEffect.AddComponent<ParticleSystem>().duration = 1.5f;
		GameObject coinEffect = Prefab("coin effect", 0);
		coinEffect.AddComponent<ParticleSystem>().duration = 0.5f;

		List<GameObject> roots = new List<GameObject>();
		music = Root(roots, "music").AddComponent<MusicManager>();
		music.gameMusic = Child(music.gameObject, "game music").gameObject.AddComponent<AudioSource>();
		music.gameMusic.clip = Clip("game music");
		music.menuMusic = Child(music.gameObject, "menu music").gameObject.AddComponent<AudioSource>();
		music.menuMusic.clip = Clip("menu music");

		game = Root(roots, "game manager").AddComponent<GameManager>();
		game.gameObject.AddComponent<AudioSource>();
		track = Root(roots, "track manager").AddComponent<TrackManager>();
		menu = Root(roots, "menu").AddComponent<MainMenu>();
		menu.gameObject.AddComponent<AudioSource>();

		// The ball hangs below an anchor that BallContoller tilts 15 degrees to swing it one lane.
		GameObject anchor = Root(roots, "ball anchor");
		anchor.transform.position = new Vector3(0f, 4.364f, 0f);
		GameObject ballObject = Child(anchor, "ball", 0f, -3.864f).gameObject;
		ball = ballObject.AddComponent<BallContoller>();
		ball.sphere = ballObject.AddComponent<SphereCollider>();
		ballObject.AddComponent<AudioSource>();
		ball.ballAnchor = anchor.transform;
		ball.ballBaseTransform = Child(ballObject, "ball base");
		ball.ballObjectTransform = Child(ball.ballBaseTransform.gameObject, "ball rolling");
		ball.gameManager = game;
		ball.trackManager = track;
		ball.swooshSound = Clip("swoosh");

		game.trackManager = track;
		game.ballContoller = ball;
		game.menu = menu;
		game.deathParticlePrefab = deathEffect;
		game.coinsEffect = coinEffect;
		game.coinSound = Clip("coin");
		game.ballDeath = Clip("death");
		game.startSound = Clip("start");

		track.trackPiece = piece;
		track.spikes = spikes;
		track.coins = coin;
		track.distanceLine = line;
		track.groundStartPrefab = groundStart;
		track.startPosition = Root(roots, "start position").transform;
		track.startPosition.position = new Vector3(0f, 0f, -8f);
		track.ball = ball;
		track.gameManager = game;

		// The collector meets each piece once the piece has passed the ball.
		GameObject collector = Root(roots, "track collector");
		collector.transform.position = new Vector3(0f, 0.5f, -10f);
		collector.AddComponent<SphereCollider>();
		collector.AddComponent<TrackCollector>().trackManager = track;

		menu.gameManager = game;
		menu.trackManager = track;
		menu.ballContoller = ball;
		menu.mainMenu = Child(menu.gameObject, "main menu").gameObject;
		menu.gameMenu = Child(menu.gameObject, "game menu").gameObject;
		menu.startMenu = Child(menu.gameObject, "start menu").gameObject;
		menu.tutorialMenu = Child(menu.gameObject, "tutorial menu").gameObject;
		menu.scoreText = Text(menu.gameMenu, "score");
		menu.distanceText = Text(menu.gameMenu, "distance");
		menu.summaryHighScoreText = Text(menu.mainMenu, "high scores");
		menu.summaryLastScoreText = Text(menu.mainMenu, "last run");
		GameObject ribbon = Child(menu.gameObject, "ribbon").gameObject;
		menu.highScoreRibbon = ribbon.AddComponent<tk2dSprite>();
		ribbon.AddComponent<PulseAnim>();
		menu.buttonClick = Clip("click");

		playButton = Child(menu.gameObject, "play button").gameObject.AddComponent<tk2dButton>();
		ButtonHelper helper = playButton.gameObject.AddComponent<ButtonHelper>();
		helper.button = playButton;
		helper.ballContoller = ball;

		sound = Child(menu.gameObject, "sound button").gameObject.AddComponent<SoundButton>();
		sound.soundOnImage = Child(sound.gameObject, "sound on").gameObject.AddComponent<tk2dSprite>().gameObject;
		sound.soundOffImage = Child(sound.gameObject, "sound off").gameObject.AddComponent<tk2dSprite>().gameObject;

		Root(roots, "ads").AddComponent<AdManager>();
		Root(roots, "flurry").AddComponent<GRFlurry>();
		Root(roots, "analytics").AddComponent<UnityAnalyticsIntegration>();
		Root(roots, "leaderboards").AddComponent<LeaderBoardService>().trackManager = track;
		platform = Root(roots, "platform");
		platform.AddComponent<GRPlatform>();
		googlePlayOff = Root(roots, "amazon only");
		googlePlayOff.AddComponent<PlatformSpecific>().googlePlay = false;

		foreach(GameObject root in roots) root.SetActive(true);
	}

	// A prefab is an inactive object kept out of play.
	static GameObject Prefab(string name, int layer) {
		GameObject obj = new GameObject(name);
		obj.SetActive(false);
		obj.layer = layer;
		return obj;
	}

	// Scene objects are built inactive and activated once their fields are set.
	static GameObject Root(List<GameObject> roots, string name) {
		GameObject obj = Prefab(name, 0);
		roots.Add(obj);
		return obj;
	}

	static Transform Child(GameObject parent, string name, float x = 0f, float y = 0f, float z = 0f, float tilt = 0f) {
		Transform child = new GameObject(name).transform;
		child.parent = parent.transform;
		child.position = parent.transform.position + new Vector3(x, y, z);
		child.rotation = Quaternion.Euler(new Vector3(0f, 0f, tilt));
		return child;
	}

	static tk2dTextMesh Text(GameObject parent, string name) {
		return Child(parent, name).gameObject.AddComponent<tk2dTextMesh>();
	}

	static AudioClip Clip(string name) {
		AudioClip clip = new AudioClip();
		clip.name = name;
		return clip;
	}

	/// <summary>
	/// Frames with no touch: touches held until now lift on the first.
	/// </summary>
	public void Frames(int count) {
		for(int i = 0; i < count && !Engine.quitRequested; i++) {
			Input.touches = Touches(TouchPhase.Ended);
			held = new float[0];
			Engine.Step();
		}
		Input.touches = new Touch[0];
	}

	/// <summary>
	/// Holds touches at the given x positions for the frames given, the first beginning at once and
	/// each other one frame after the one before. They stay down until another command; other
	/// positions lift them first.
	/// </summary>
	public void Touch(int frames, params float[] xs) {
		if(!xs.SequenceEqual(held)) {
			Frames(held.Length > 0 ? 1 : 0);
			held = xs;
			heldFrames = 0;
		}
		for(int i = 0; i < frames && !Engine.quitRequested; i++, heldFrames++) {
			Input.touches = Touches(TouchPhase.Stationary);
			Engine.Step();
		}
	}

	Touch[] Touches(TouchPhase phase) {
		Touch[] touches = new Touch[System.Math.Min(held.Length, heldFrames + 1)];
		for(int k = 0; k < touches.Length; k++) {
			touches[k].position = new Vector2(held[k], 100f);
			touches[k].phase = k == heldFrames && phase != TouchPhase.Ended ? TouchPhase.Began : phase;
		}
		return touches;
	}

	/// <summary>
	/// Taps a menu button when its menu is up; play is pressed, held a few frames and released.
	/// </summary>
	public bool Tap(string button) {
		bool inMenu = menu.startMenu.activeSelf || menu.mainMenu.activeSelf;
		if(button == "done" ? !menu.tutorialMenu.activeSelf : !inMenu) return false;
		switch(button) {
		case "play":
			playButton.Press();
			Frames(5);
			playButton.Release();
			menu.PlayButton();
			return true;
		case "done": menu.TutorialDoneButton(); return true;
		case "sound": sound.ToggleSound(); return true;
		case "share": menu.ShareButton(); return true;
		case "more": menu.MoreGamesButton(); return true;
		case "leaderboard": menu.GameCenterButton(); return true;
		case "exit": menu.ExitGame(); return true;
		}
		return false;
	}

	public static IEnumerable<GameObject> Live(int layer) {
		return Engine.objects.Where(o => o.activeInHierarchy && o.layer == layer);
	}

	public string Describe() {
		GameObject[] menus = { menu.startMenu, menu.mainMenu, menu.tutorialMenu, menu.gameMenu };
		string shown = string.Join(" + ", menus.Where(m => m.activeSelf).Select(m => m.name));
		float tilt = ball.ballAnchor.rotation.eulerAngles.z;
		string music = this.music.gameMusic.isPlaying ? "game" : this.music.menuMusic.isPlaying ? "menu" : "none";
		return string.Format("[{0}] score {1} | distance {2} | {3} | {4} | ribbon {5} | ball {6} tilt {7:0.0} scale {8:0.00}"
			+ " | spikes {9} coins {10} ahead | music {11} | sound {12}",
			shown == "" ? "no menu" : shown, menu.scoreText.text, menu.distanceText.text,
			menu.summaryHighScoreText.text.Replace("\n", " "), menu.summaryLastScoreText.text.Replace("\n", " "),
			menu.highScoreRibbon.gameObject.activeSelf ? "on" : "off", ball.ballAnchor.gameObject.activeSelf ? "shown" : "hidden",
			tilt > 180f ? tilt - 360f : tilt, ball.ballBaseTransform.localScale.x, Live(10).Count(), Live(9).Count(),
			music, AudioListener.volume > 0f ? "on" : "off");
	}
}
