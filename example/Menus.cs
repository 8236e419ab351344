// The menus and setup screens: the main menu, the classic menu and its screens (number of players,
// racer, track, controls) and the high-score table.
using UnityEngine;

public static partial class Scenes
{
	// The tracks' scene names as the scripts name them, their laps, and the difficulties the race reads.
	static readonly string[] Tracks = { "Alphacross", "NeptunesWake" };
	static readonly int[] TrackLaps = { 3, 2 };
	static readonly string[] Difficulties = { "easy", "medium", "hard" };
	static readonly string[] RacerNames = { "Racer 1", "Racer 2", "Racer 3", "Racer 4" };

	static partial void RegisterMenus()
	{
		Engine.Scenes["AlphacrossIndex"] = BuildMainMenu;
		Engine.Scenes["Index"] = BuildIndex;
		Engine.Scenes["NumberOfPlayers"] = () => MainCamera().AddComponent<SelectNumberOfPlayers>().racerSkin = new GUISkin();
		Engine.Scenes["SelectPlayer"] = BuildSelectPlayer;
		Engine.Scenes["SelectTrack"] = BuildSelectTrack;
		Engine.Scenes["Controls"] = BuildControls;
		Engine.Scenes["HighScore"] = BuildHighScore;
	}

	// Every public texture slot of a script gets a blank placeholder named after the slot.
	static T Textured<T>(T script) where T : Component
	{
		foreach (var f in typeof(T).GetFields())
			if (f.FieldType == typeof(Texture2D)) f.SetValue(script, Blank(f.Name));
		return script;
	}

	static Transform[] PlayerShips()
	{
		var ships = new Transform[RacerNames.Length];
		for (int i = 0; i < ships.Length; i++) ships[i] = Ships.Player("PlayerShip" + (i + 1));
		return ships;
	}

	// The Storage's data: the computer ships the race spawns.
	static DataUpdater Storage(GameObject go)
	{
		var data = go.AddComponent<DataUpdater>();
		data.comPreFab1 = Ships.Computer("ComputerShip1");
		data.comPreFab2 = Ships.Computer("ComputerShip2");
		data.comPreFab3 = Ships.Computer("ComputerShip3");
		return data;
	}

	static void BuildMainMenu()
	{
		var cam = MainCamera();
		var menu = Textured(cam.AddComponent<MenuScreen>());
		menu.guiSkin = new GUISkin();
		menu.tickSound = Make("Tick", cam.transform).AddComponent<AudioSource>();
		menu.tickSoundUp = Make("TickUp", cam.transform).AddComponent<AudioSource>();
		// These assignments share the static arrays themselves, not copies, so a script that
		// writes into tracks or difficulties changes them for every later screen built in the same
		// run.
		menu.tracks = Tracks;
		menu.difficulties = Difficulties;
		// There is one racer texture per racer name, with texture i named "racer" + (i+1). It is
		// in the same order as racerTransforms from PlayerShips, so index i of both arrays refers
		// to PlayerShip(i+1).
		menu.racerTextures = new Texture2D[RacerNames.Length];
		for (int i = 0; i < RacerNames.Length; i++) menu.racerTextures[i] = Blank("racer" + (i + 1));
		menu.racerTransforms = PlayerShips();
		// Textured sets only fields whose type is exactly Texture2D, so the array fields
		// racerTextures and hintTextures must be filled by hand as done here.
		menu.hintTextures = new[] { Blank("hint1"), Blank("hint2"), Blank("hint3") };
		// The Storage object gets its three computer ships before it is passed to Engine.Prefab,
		// so the dataStorageRef handed to the menu already carries them.
		var storage = Make("Storage", null, "Storage");
		Storage(storage);
		menu.dataStorageRef = Engine.Prefab(storage);

		// Layout: x is measured from the right edge of the screen, y from the top.
		menu.multiplayerButtonOffset = new Vector2(700, 150);
		// The sub-menu rows step 60 apart in y (130, 190, 250, 310). Each value label
		// (trackNamePos and the others) uses the same y as its selector row, so moving a row means
		// changing both.
		menu.newButtonOffset = new Vector2(700, 300);
		menu.quitButtonOffset = new Vector2(700, 520);
		menu.menuSubBackOffset = new Vector2(700, 100);
		menu.menuTrackSelectOffset = new Vector2(620, 130);
		menu.menuPlayerSelectOffset = new Vector2(620, 190);
		menu.menuAIracersOffset = new Vector2(620, 250);
		menu.menuDifficultyOffset = new Vector2(620, 310);
		menu.menuNextButtonOffset = new Vector2(640, 370);
		menu.menuBackButtonOffset = new Vector2(400, 370);
		menu.menuLeftArrowOffset = new Vector2(50, -16);
		menu.menuRightArrowOffset = new Vector2(420, -16);
		menu.trackNamePos = new Vector2(330, 130);
		menu.numberOfPlayersPos = new Vector2(330, 190);
		menu.numberOfAIPos = new Vector2(330, 250);
		menu.difficultyPos = new Vector2(330, 310);
		// The chained assignment gives all four value boxes the same size of 120 by 46.
		menu.trackNameWidth = menu.numberOfPlayersWidth = menu.numberOfAIWidth = menu.difficultyWidth = 120;
		menu.trackNameHeight = menu.numberOfPlayersHeight = menu.numberOfAIHeight = menu.difficultyHeight = 46;
		// Each chained line ties two screens' positions together, so giving one its own place
		// means splitting the assignment.
		menu.menuSelectRacerOffset = menu.hintsAndTipsOffset = new Vector2(660, 110);
		menu.PTagOffset = new Vector2(690, 180);
		menu.racerOffset = menu.hintOffset = new Vector2(580, 180);
		menu.racerLeftArrowExtraOffset = menu.hintLeftArrowExtraOffset = new Vector2(0, 100);
		menu.racerRightArrowExtraOffset = menu.hintRightArrowExtraOffset = new Vector2(-20, 100);
	}

	// A GUIText button of the classic menu, sending its action to the GameController.
	static void MenuButton(string name, string text, string action, float y)
	{
		// The button is created at the scene root, tagged Untagged, and gets an AudioSource of its
		// own.
		var go = Make(name);
		var label = go.AddComponent<GUIText>();
		label.text = text;
		label.font = new Font("menu");
		// The four buttons are placed 40 apart at y 60, 20, -20 and -60, evenly spread around 0.
		label.pixelOffset = new Vector2(0, y);
		go.AddComponent<AudioSource>();
		go.AddComponent<Button>().action = action;
	}

	static void BuildIndex()
	{
		MainCamera();
		MenuButton("NewGame", "New Game", "NewGame", 60);
		// The action string, not the object name, is what Button carries: "MultiPlayer" and
		// "DisplayHighscore" differ from the object names.
		MenuButton("Multiplayer", "Multiplayer", "MultiPlayer", 20);
		MenuButton("HighScores", "High Scores", "DisplayHighscore", -20);
		MenuButton("Quit", "Quit", "Quit", -60);
		// This Storage is an ordinary scene object set to one player. It is not passed to
		// Engine.Prefab, unlike the main menu's.
		Storage(Make("Storage", null, "Storage")).players = 1;
	}

	static void BuildSelectPlayer()
	{
		var menu = Textured(MainCamera().AddComponent<MenuScript>());
		menu.racerSkin = new GUISkin();
		menu.racerName = RacerNames;
		// racerName, racerPrefabs and racers line up by index, so entry i of each belongs to the
		// same racer.
		menu.racerPrefabs = PlayerShips();
		// The display ships, one shown at a time.
		menu.racers = new Transform[RacerNames.Length];
		// Each display ship is just a named object with a MeshRenderer and no model, one per racer
		// name.
		for (int i = 0; i < RacerNames.Length; i++)
		{
			var ship = Make("Racer" + (i + 1));
			ship.AddComponent<MeshRenderer>();
			menu.racers[i] = ship.transform;
		}
	}

	static void BuildSelectTrack()
	{
		var select = MainCamera().AddComponent<TrackSelectScript>();
		select.racerSkin = new GUISkin();
		select.tracks = Tracks;
		// The pictures are named after the tracks and follow their order. Only the first two
		// tracks get one, so a track added to Tracks must also be added here.
		select.TrackPics = new[] { Blank(Tracks[0]), Blank(Tracks[1]) };
		// TrackLaps is read at the same index as Tracks: Alphacross has 3 laps and NeptunesWake 2,
		// the same numbers RegisterTracks passes to BuildTrack.
		select.trackLaps = TrackLaps;
		select.difficulties = Difficulties;
	}

	static void BuildControls()
	{
		// controlInformation gets only its Texture2D fields and a skin.
		var controls = Textured(MainCamera().AddComponent<controlInformation>());
		controls.racerSkin = new GUISkin();
	}

	static void BuildHighScore()
	{
		MainCamera();
		// The table's GUIText has only a placeholder font; HighscoreTable is added after it on the
		// same object.
		var table = Make("HighscoreTable");
		table.AddComponent<GUIText>().font = new Font("menu");
		table.AddComponent<HighscoreTable>();
	}
}
