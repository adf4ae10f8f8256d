// Stand-in for the Unity editor's scene and prefabs: builds in code what they hold - the camera, the
// game's managers, the board with its pieces, the dialogs with their labels and buttons, the menu
// panels - and registers the prefabs that Resources.Load asks for. Art and sound are blank.
using UnityEngine;

/// <summary>
/// Make() with no arguments is the whole scene builder: Build hands it to PlayerLoop.Load, and the
/// two-argument Make below only creates single objects.
/// </summary>
public static class GameScene
{
	/// <summary>
	/// The order of these seven names is the piece index everywhere in this file: piece prefab i in
	/// go_pieces and texture i from Textures() both take name i. The two loops with the bound 7
	/// rely on there being exactly seven entries.
	/// </summary>
	static readonly string[] s_pieces = { "lion", "snake", "elephant", "spearman", "croc", "hyena", "giraffe" };

	public static void Build()
	{
		PlayerLoop.Load(Make);
	}

	static void Make()
	{
		GameObject go_camera = Make("camera", null);
		// The camera sits at z -100 and looks toward the board and dialogs at z 0. With an
		// orthographic size of 100, the view spans 200 world units vertically.
		go_camera.AddComponent<Camera>().orthographicSize = 100;
		go_camera.transform.position = new Vector3(0, 0, -100);

		GameObject go_splash = Make("splash", null);
		Plane(go_splash);
		go_splash.AddComponent<SplashFade>();

		GameObject go_hdBackground = Make("hdBackground", null);
		Plane(go_hdBackground);
		// Only the flag is set here; DestroyAsset decides what it does with it.
		go_hdBackground.AddComponent<DestroyAsset>().destroyOnAndroid = true;

		//prefabs stay under an inactive root, as assets do
		GameObject go_prefabs = Make("prefabs", null);
		go_prefabs.SetActive(false);

		GameObject[] go_pieces = new GameObject[7];
		for(int i = 0; i < 7; i++)
		{
			// Every normal piece gets a mesh named "tile", so Piece also gives it the hidden
			// spearman effect. Entry i is the piece s_pieces[i]; for example, i = 3 gives
			// "piece_spearman".
			go_pieces[i] = Piece("piece_" + s_pieces[i], "tile", go_prefabs);
		}
		GameObject go_mapPiece = Piece("piece_map", "map01", go_prefabs);
		// Only the map piece's mesh child gets the looping map_shake clip. The normal pieces get
		// only the three clips that Piece adds.
		go_mapPiece.transform.GetChild(0).gameObject.animation.AddClip("map_shake", 0.5f, true);

		for(int i = 1; i < 8; i++)
		{
			// The names run from Extra01 to Extra07, because ToString("00") pads to two digits.
			// Each one is registered at the path "Extras/ExtraNN" so that Resources.Load finds it
			// before it looks for any file.
			GameObject go_extra = Make("Extra" + i.ToString("00"), go_prefabs);
			Plane(go_extra);
			Plane(Make("fill", go_extra));
			Resources.Register("Extras/Extra" + i.ToString("00"), go_extra);
		}
		for(int i = 1; i < 4; i++)
		{
			// The lock prefabs lock01 to lock03 are registered at top-level paths, without a
			// folder.
			GameObject go_lock = Make("lock" + i.ToString("00"), go_prefabs);
			Plane(go_lock);
			Resources.Register("lock" + i.ToString("00"), go_lock);
		}

		GameObject go_soul = Make("soul", go_prefabs);
		Plane(go_soul);
		SpriteSheet o_sheet = go_soul.AddComponent<SpriteSheet>();
		// A 4 by 4 sheet gives 16 frames, and at 20 fps one pass through it takes 0.8 seconds.
		o_sheet.i_uTile = 4;
		o_sheet.i_vTile = 4;
		o_sheet.f_fps = 20;

		GameObject go_chainLabel = Make("chainLabel", go_prefabs);
		go_chainLabel.AddComponent<UILabel>();

		// This single Material instance is the sharedMaterial of all eight map pieces, and it is
		// also Puzzle.m_map. A change made through it reaches every piece that has not yet read
		// its own Renderer.material.
		Material m_map = new Material();
		GameObject[] go_mapPieces = new GameObject[8];
		for(int i = 0; i < 8; i++)
		{
			go_mapPieces[i] = Make("map" + (i + 1), go_prefabs);
			go_mapPieces[i].AddComponent<Renderer>().sharedMaterial = m_map;
			// The 20 by 20 collider matches f_itemSize = 20 set on the puzzle below, so one cell
			// of the puzzle is one collider.
			go_mapPieces[i].AddComponent<BoxCollider>().size = new Vector3(20, 20, 1);
			go_mapPieces[i].AddComponent<MapPiece>();
		}

		//managers; the music comes with the first scene and stays
		if(MusicPlayer.Instance == null)
		{
			// This object is built only when no MusicPlayer instance exists yet. A later rebuild
			// through Host.Start or the show command therefore adds no second music object.
			GameObject go_music = Make("music", null);
			go_music.AddComponent<AudioSource>();
			// The clip is named "music" on purpose: Host.Show leaves a clip with this name out of
			// its list of playing sounds.
			go_music.AddComponent<MusicPlayer>().ac_music = new AudioClip("music", 120);
			go_music.AddComponent<DontDestroy>();
		}

		Make("highScores", null).AddComponent<HighScores>();
		Make("achievements", null).AddComponent<Achievements>();
		Make("gameCenter", null).AddComponent<GameCenter>();

		GameObject go_board = Make("board", null);
		go_board.transform.position = new Vector3(-50, 70, 0);
		Board o_board = go_board.AddComponent<Board>();
		// Board receives the same prefab array that ExtraHandler gets below, plus the map piece as
		// its special prefab and the camera object.
		o_board.go_piecePrefabs = go_pieces;
		o_board.go_specialPrefab = go_mapPiece;
		o_board.go_mainCamera = go_camera;

		GameObject go_extras = Make("extras", null);
		go_extras.transform.position = new Vector3(-120, 0, 0);
		GameObject go_extraHandler = Make("extraHandler", null);
		Sound(go_extraHandler);
		ExtraHandler o_extraHandler = go_extraHandler.AddComponent<ExtraHandler>();
		o_extraHandler.go_extraParent = go_extras;
		o_extraHandler.go_soulPrefab = go_soul;
		o_extraHandler.go_normalPieces = go_pieces;
		// Every extra clip is one second long, so in Host.Show it is listed as playing for one
		// second after Play.
		o_extraHandler.ac_lion = new AudioClip("extra_lion", 1);
		o_extraHandler.ac_snake = new AudioClip("extra_snake", 1);
		o_extraHandler.ac_elephant = new AudioClip("extra_elephant", 1);
		o_extraHandler.ac_spearman = new AudioClip("extra_spearman", 1);
		o_extraHandler.ac_croc = new AudioClip("extra_croc", 1);
		o_extraHandler.ac_hyena = new AudioClip("extra_hyena", 1);
		o_extraHandler.ac_giraffe = new AudioClip("extra_giraffe", 1);

		Make("chainMessage", null).AddComponent<ChainMessage>().go_labelPrefab = go_chainLabel;

		GameObject go_breakLock = Make("breakLock", null);
		Sound(go_breakLock);
		go_breakLock.AddComponent<BreakLockSound>().ac_breakLock = new AudioClip("break_lock", 0.5f);

		GameObject go_timeLow = Make("timeRunningLow", null);
		go_timeLow.AddComponent<AudioSource>();
		go_timeLow.AddComponent<TimeRunningLow>().ac_timeLow = new AudioClip("time_low", 2);

		// Tutorial() runs before the gameMenu dialogs are made. The Tutorial object's dummyBtn is
		// what Host.Pressable looks up by name to decide whether the tutorial blocks other
		// buttons.
		Tutorial();

		GameObject go_puzzle = Make("puzzleBoard", null);
		go_puzzle.transform.position = new Vector3(-20, 20, 0);
		Puzzle o_puzzle = go_puzzle.AddComponent<Puzzle>();
		o_puzzle.go_mapPieces = go_mapPieces;
		o_puzzle.m_map = m_map;
		o_puzzle.go_mainCamera = go_camera;
		// Host.Cell and Host.PuzzleTiles both take a cell's size as f_itemSize times f_itemScale,
		// so this value sets how puzzle cells map to world positions.
		o_puzzle.f_itemSize = 20;
		o_puzzle.f_speed = 100;
		o_puzzle.f_screenWidth = 300;

		// The hud's pause button sends BtnPause to the object named gameMenu. Host's press command
		// uses the first word of the message as the object to find and the second as the method.
		Button("btnPause", Make("hud", null), "gameMenu BtnPause");

		// Dialogs must come before Menu so that the gameMenu children, in creation order, are only
		// dialogs. Host.Pressable takes the first active one of them as the top.
		Dialogs();
		Menu();
	}

	//a piece: a unit-square mesh child that animates, a flash plane and the spearman's mark
	static GameObject Piece(string as_name, string as_mesh, GameObject go_prefabs)
	{
		GameObject go_piece = Make(as_name, go_prefabs);
		// Every piece has its own AudioSource, and both clips below are set on its PieceScript.
		go_piece.AddComponent<AudioSource>();
		go_piece.AddComponent<BoxCollider>();
		PieceScript o_piece = go_piece.AddComponent<PieceScript>();
		o_piece.moveSound = new AudioClip("move", 0.3f);
		o_piece.extraSound = new AudioClip("extra_born", 1);

		// The mesh must be the piece's first child, because Host.Piece reads GetChild(0).animation
		// to spot a running hint. That is why the fade plane and the spearman effect are made
		// after it.
		GameObject go_mesh = Make(as_mesh, go_piece);
		Plane(go_mesh);
		Animation o_anim = go_mesh.AddComponent<Animation>();
		// tile_hint is the first clip added, so it becomes the Animation's default for Play() with
		// no argument. It loops, so IsPlaying stays true until it is stopped.
		o_anim.AddClip("tile_hint", 1, true);
		o_anim.AddClip("tile_die", 0.3f, false);
		o_anim.AddClip("tile_born", 0.5f, false);

		o_piece.go_fadePlane = Make("fadePlane", go_piece);
		// The fade plane starts as fully transparent white, with alpha 0. Plane returns its
		// material so that the colour can be set right here.
		Plane(o_piece.go_fadePlane).SetColor("_Color", new Color(1, 1, 1, 0));

		if(as_mesh == "tile")
		{
			o_piece.go_spearManEffect = Make("spearmanEffect", go_piece);
			Plane(o_piece.go_spearManEffect);
			o_piece.go_spearManEffect.SetActive(false);
		}
		return go_piece;
	}

	static void Tutorial()
	{
		GameObject go_tutorial = Make("tutorial", null);
		Tutorial o_tutorial = go_tutorial.AddComponent<Tutorial>();
		o_tutorial.go_titles = Make("titles", go_tutorial);
		// The label starts empty, and Host.Show lists only labels with text, so it appears once
		// the game fills it.
		o_tutorial.o_title2 = Label("title2", o_tutorial.go_titles, "");
		o_tutorial.go_fadePlane = Make("fadePlane", go_tutorial);
		Plane(o_tutorial.go_fadePlane);
		o_tutorial.go_btnContinue = Button("btnContinue", go_tutorial, "tutorial BtnContinue");
		o_tutorial.go_backgrounds = new GameObject[] { Make("background", go_tutorial) };
		o_tutorial.go_labels = new GameObject[] { Label("label0", go_tutorial, "").gameObject, Label("label1", go_tutorial, "").gameObject };
		// Host.Pressable checks for any object named dummyBtn. While one is found, only buttons
		// under the tutorial object count as pressable.
		o_tutorial.go_dummyBtn = Make("dummyBtn", go_tutorial);
		o_tutorial.go_extra = Extra("extra", go_tutorial);
		o_tutorial.go_extraBG = Make("extraBG", go_tutorial);
		o_tutorial.t_extras = Textures();
		o_tutorial.go_dontShow = Make("dontShow", go_tutorial);
		o_tutorial.o_dontShow = o_tutorial.go_dontShow.AddComponent<UICheckbox>();
		// The checkbox and its label are on the same object, so Host.Show prints this text with a
		// [ ] or [x] mark, and "check dontShow" flips it.
		o_tutorial.go_dontShow.AddComponent<UILabel>().text = "DON'T SHOW AGAIN";
	}

	//GameMenu's dialogs, hidden until it shows them
	static void Dialogs()
	{
		// gameMenu's children are the dialogs in the order made here. When several are active,
		// Host.Pressable uses the first one, so startGame takes precedence over pause, and pause
		// over gameOver.
		GameObject go_menu = Make("gameMenu", null);
		go_menu.AddComponent<GameMenu>();

		GameObject go_start = Dialog("startGame", go_menu);
		StartGame o_start = go_start.AddComponent<StartGame>();
		// The 0.1-second counter clip is set on the dialog's own AudioSource, next to a
		// SoundVolumeChanger.
		go_start.AddComponent<AudioSource>().clip = new AudioClip("counter", 0.1f);
		go_start.AddComponent<SoundVolumeChanger>();
		o_start.o_title = Label("title", go_start, "");
		o_start.o_title2 = Label("title2", go_start, "");
		o_start.o_goal = Label("goal", go_start, "");
		o_start.o_goalDesc = Label("goalDesc", go_start, "");
		o_start.go_continueBtn = Button("btnContinue", go_start, "gameMenu BtnStartContinue");
		// The start dialog, and results below, each get three flashing extra icons and their own
		// array of the seven extra textures.
		o_start.go_extras = new GameObject[] { Extra("extra1", go_start), Extra("extra2", go_start), Extra("extra3", go_start) };
		o_start.t_extraMaps = Textures();

		GameObject go_pause = Dialog("pause", go_menu);
		PauseGame o_pause = go_pause.AddComponent<PauseGame>();
		o_pause.o_title = Label("title", go_pause, "");
		o_pause.o_title2 = Label("title2", go_pause, "");
		o_pause.o_goal = Label("goal", go_pause, "");
		o_pause.o_goalDesc = Label("goalDesc", go_pause, "");
		Button("btnResume", go_pause, "gameMenu BtnResume");

		GameObject go_gameOver = Dialog("gameOver", go_menu);
		GameOver o_gameOver = go_gameOver.AddComponent<GameOver>();
		o_gameOver.o_level = Label("level", go_gameOver, "");
		o_gameOver.o_desc = Label("desc", go_gameOver, "");
		Button("btnRetry", go_gameOver, "gameMenu BtnResultsRetry");

		GameObject go_results = Dialog("results", go_menu);
		Results o_results = go_results.AddComponent<Results>();
		go_results.AddComponent<AudioSource>();
		o_results.go_storyAssets = Make("storyAssets", go_results);
		o_results.o_level = Label("level", o_results.go_storyAssets, "");
		o_results.o_totalScore = Label("totalScore", o_results.go_storyAssets, "");
		o_results.go_puzzleSkip = Make("puzzleSkip", o_results.go_storyAssets);
		// The skip penalty text is fixed here and lives under storyAssets, so it is shown or
		// hidden along with that group.
		Label("text", o_results.go_puzzleSkip, "PUZZLE SKIPPED: -10,000");
		o_results.go_arcadeAssets = Make("arcadeAssets", go_results);
		o_results.o_timePlayed = Label("timePlayed", o_results.go_arcadeAssets, "");
		o_results.go_voodooAssets = Make("voodooAssets", go_results);
		o_results.o_voodooPieces = Label("voodooPieces", o_results.go_voodooAssets, "");
		// Play-again and restart send the same message to the object named results, so pressing
		// either one gives the same call.
		o_results.go_btnPlayAgain = Button("btnPlayAgain", go_results, "results BtnResultsRetry");
		o_results.go_btnRestart = Button("btnRestart", go_results, "results BtnResultsRetry");
		o_results.go_btnContinue = Button("btnContinue", go_results, "gameMenu BtnResultsContinue");
		// This value is a note, not a command. Host.Show prints it as it stands because it starts
		// with "(". A press command has exactly two words after the verb, so it can never equal
		// this value.
		o_results.go_btnQuit = Button("btnQuit", go_results, "(the main menu, not part of this game: type new MODE [LOCATION])");
		o_results.go_btnChallenge = Button("btnChallenge", go_results, "results BtnScoreChallenge");
		o_results.go_extras = new GameObject[] { Extra("extra1", go_results), Extra("extra2", go_results), Extra("extra3", go_results) };
		o_results.t_extraMaps = Textures();
		// There is one bonus per extra slot, in the same order as the three extras above: 5000,
		// 12000 and 25000.
		o_results.i_extraBonuses = new int[] { 5000, 12000, 25000 };
		o_results.o_currScore = Label("currScore", go_results, "");
		o_results.o_extraBonus = Label("extraBonus", go_results, "");
		o_results.o_highScore = Label("highScore", go_results, "");
		o_results.go_highscoreParent = Make("highscore", go_results);
		// highscore_new lasts 1.5 seconds and does not loop, so IsPlaying turns false again after
		// that time.
		o_results.go_highscoreParent.AddComponent<Animation>().AddClip("highscore_new", 1.5f, false);
		o_results.ac_highscore = new AudioClip("highscore", 2);
		o_results.ac_scorecount = new AudioClip("scorecount", 0.2f);

		GameObject go_puzzle = Dialog("puzzle", go_menu);
		go_puzzle.AddComponent<PuzzleHandler>().o_location = Label("location", go_puzzle, "");
		Button("btnSkip", go_puzzle, "gameMenu BtnPuzzleSkip");

		GameObject go_trophyRoom = Dialog("trophyRoom", go_menu);
		TrophyHandler o_trophies = go_trophyRoom.AddComponent<TrophyHandler>();
		// The six trophies are named trophy1 to trophy6, without zero padding, unlike the
		// achievement entries below.
		o_trophies.go_trophies = new GameObject[6];
		for(int i = 0; i < 6; i++)
		{
			o_trophies.go_trophies[i] = Make("trophy" + (i + 1), go_trophyRoom);
			Plane(o_trophies.go_trophies[i]);
		}
		o_trophies.go_messageBG = Make("messageBG", go_trophyRoom);
		o_trophies.go_messageLabel = Label("message", go_trophyRoom, "PLAY THE STORY TO COLLECT TROPHIES").gameObject;
		o_trophies.o_collected = Label("collected", go_trophyRoom, "");
		o_trophies.go_glow = Make("glow", go_trophyRoom);
		Plane(o_trophies.go_glow);

		// This dialog holds only its fade plane and one fixed label, with no component of its own.
		Label("text", Dialog("trophiesCollected", go_menu), "ALL TROPHIES COLLECTED");
	}

	//the menu screens, brought in by ID
	static void Menu()
	{
		GameObject go_menu = Make("menu", null);
		go_menu.AddComponent<UIPanelManager>();
		go_menu.AddComponent<ResetPlayerPref>();

		GameObject go_store = Panel("01store", go_menu);
		Store o_store = go_store.AddComponent<Store>();
		o_store.o_ad = Label("ad", go_store, "REMOVE ADS");
		o_store.o_timer = Label("timer", go_store, "MORE STORY TIME");
		o_store.o_restore = Label("restore", go_store, "RESTORE PURCHASES");
		// c_off is a mid grey, with each channel at 0.5.
		o_store.c_off = new Color(0.5f, 0.5f, 0.5f);

		GameObject go_highScores = Panel("02highScores", go_menu);
		HighScores2 o_highScores = go_highScores.AddComponent<HighScores2>();
		o_highScores.o_story = Label("story", go_highScores, "");
		o_highScores.o_arcade = Label("arcade", go_highScores, "");
		o_highScores.o_voodoo = Label("voodoo", go_highScores, "");
		HighScoresHandler o_handler = go_highScores.AddComponent<HighScoresHandler>();
		o_handler.o_title = Label("title", go_highScores, "HIGH SCORES");

		GameObject go_achievements = Panel("03achievements", go_menu);
		// Entry names are padded to two digits: ID 1 becomes achievement01 and ID 12 becomes
		// achievement12. Each entry's i_ID holds the number itself.
		foreach(int i_ID in new int[] { 1, 2, 3, 4, 12, 13, 14, 15, 16, 17, 18 })
		{
			GameObject go_entry = Make("achievement" + i_ID.ToString("00"), go_achievements);
			AchievementEntry o_entry = go_entry.AddComponent<AchievementEntry>();
			o_entry.i_ID = i_ID;
			o_entry.o_title = Label("title", go_entry, "");
			o_entry.o_desc = Label("desc", go_entry, "");
			o_entry.o_percent = Label("percent", go_entry, "");
		}

		GameObject go_options = Panel("04options", go_menu);
		SoundSliders o_sliders = go_options.AddComponent<SoundSliders>();
		o_sliders.ui_soundSlider = Make("soundSlider", go_options).AddComponent<UISlider>();
		o_sliders.ui_musicSlider = Make("musicSlider", go_options).AddComponent<UISlider>();
	}

	static GameObject Make(string as_name, GameObject go_parent)
	{
		GameObject go_object = new GameObject(as_name);
		// When the parent is null, the object stays at the root. GameObject.Find and Host.Path
		// then see it by its own name alone.
		if(go_parent != null)
		{
			go_object.transform.parent = go_parent.transform;
		}
		return go_object;
	}

	//a button, and the message NGUI sends its target when it is tapped
	static GameObject Button(string as_name, GameObject go_parent, string as_message)
	{
		GameObject go_button = Make(as_name, go_parent);
		// The dictionary is keyed by the object, so a btnContinue in tutorial and one in startGame
		// are separate entries. Registering the same object again overwrites its message.
		Host.d_buttons[go_button] = as_message;
		return go_button;
	}

	static Material Plane(GameObject go_object)
	{
		Renderer o_renderer = go_object.AddComponent<Renderer>();
		// Every call makes a new material, so no two planes share one unless a caller sets that
		// up.
		o_renderer.sharedMaterial = new Material();
		return o_renderer.sharedMaterial;
	}

	static AudioSource Sound(GameObject go_object)
	{
		// Sound always pairs an AudioSource with a SoundVolumeChanger on the same object.
		go_object.AddComponent<SoundVolumeChanger>();
		return go_object.AddComponent<AudioSource>();
	}

	static UILabel Label(string as_name, GameObject go_parent, string as_text)
	{
		UILabel o_label = Make(as_name, go_parent).AddComponent<UILabel>();
		o_label.text = as_text;
		return o_label;
	}

	//a dialog with its dimmed background
	static GameObject Dialog(string as_name, GameObject go_menu)
	{
		GameObject go_dialog = Make(as_name, go_menu);
		GameObject go_fadePlane = Make("fadePlane", go_dialog);
		Plane(go_fadePlane);
		go_fadePlane.AddComponent<FadePlane>();
		// A dialog is inactive from the start. Its fade plane is its first child and carries a
		// FadePlane component.
		go_dialog.SetActive(false);
		return go_dialog;
	}

	//an extra's icon that flashes
	static GameObject Extra(string as_name, GameObject go_parent)
	{
		GameObject go_extra = Make(as_name, go_parent);
		Plane(go_extra);
		// Each icon's flash clip is half a second long, and its flash plane becomes the
		// DialogExtra's fade plane.
		Sound(go_extra).clip = new AudioClip("flash", 0.5f);
		DialogExtra o_extra = go_extra.AddComponent<DialogExtra>();
		o_extra.go_fadePlane = Make("flash", go_extra);
		Plane(o_extra.go_fadePlane);
		return go_extra;
	}

	static GameObject Panel(string as_name, GameObject go_menu)
	{
		GameObject go_panel = Make(as_name, go_menu);
		go_panel.AddComponent<UIPanel>();
		go_panel.AddComponent<UITransition_Translate>();
		// Every panel starts inactive, with a UIPanel and a translate transition, until the panel
		// manager brings it in.
		go_panel.SetActive(false);
		return go_panel;
	}

	//the seven extras' pictures
	static Texture[] Textures()
	{
		Texture[] t_textures = new Texture[7];
		for(int i = 0; i < 7; i++)
		{
			// Texture i is named extra_ plus piece name i. Every call builds new Texture objects,
			// so each dialog holds its own.
			t_textures[i] = new Texture { name = "extra_" + s_pieces[i] };
		}
		return t_textures;
	}
}
