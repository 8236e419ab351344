// The track scenes the menus load by name: a closed loop of track pieces with walls along it,
// checkpoints and waypoints around it, the grid's spawn point, the race watcher, the countdown,
// the pause menu, music and a timer.
using UnityEngine;

public static partial class Scenes
{
	const float TrackWidth = 50;

	static partial void RegisterTracks()
	{
		// Each loop by the corners of its centre line, in driving order; the start straight runs
		// along +x from the first corner. Laps as the menus give them.
		Engine.Scenes["Alphacross"] = () => BuildTrack("Alphacross", 3,
			new Vector3(-80, 0, 0), new Vector3(160, 0, 0), new Vector3(160, 0, 120), new Vector3(-80, 0, 120));
		Engine.Scenes["NeptunesWake"] = () => BuildTrack("NeptunesWake", 2,
			new Vector3(-80, 0, 0), new Vector3(180, 0, 0), new Vector3(240, 0, 80), new Vector3(180, 0, 160),
			new Vector3(-80, 0, 160), new Vector3(-140, 0, 80));
	}

	static void BuildTrack(string name, int laps, params Vector3[] corners)
	{
		// The menus keep their Storage into the race; this one, for a race started here, removes
		// itself on Awake when that one is already there.
		var storage = Storage(Make("Storage", null, "Storage"));
		storage.players = 1;
		storage.computers = 3;
		storage.numberOfLaps = laps;
		storage.track = name;
		storage.difficulty = "medium";
		storage.prefab1 = Ships.Player("PlayerShip1");

		// Pieces along the loop, each as long as its side plus the corners; walls outside every
		// side, and inside it between the corners. Checkpoints halfway along each side after the
		// first, the last on the start line; a waypoint on each corner, the first corner first.
		var track = Make("Track", null, "Track").transform;
		var walls = Make("Walls", null, "Wall").transform;
		Vector3 centre = Vector3.zero;
		foreach (var c in corners) centre += c / corners.Length;
		int n = corners.Length;
		for (int i = 0; i < n; i++)
		{
			Vector3 a = corners[i], b = corners[(i + 1) % n];
			Quaternion along = Quaternion.LookRotation(b - a);
			float length = (b - a).magnitude;
			Vector3 mid = (a + b) / 2;
			Vector3 inward = along * Vector3.right;
			if (Vector3.Dot(centre - mid, inward) < 0) inward = -inward;
			Box("Piece" + i, track, mid - Vector3.up / 2, along, new Vector3(TrackWidth, 1, length + TrackWidth));
			Box("Outer" + i, walls, mid - inward * (TrackWidth / 2 + 1), along, new Vector3(2, 6, length + TrackWidth + 4));
			Box("Inner" + i, walls, mid + inward * (TrackWidth / 2 + 1), along, new Vector3(2, 6, length - TrackWidth - 4));
			var waypoint = Box("Waypoint" + i, null, b, along, new Vector3(TrackWidth, 10, TrackWidth), "Waypoint", true).AddComponent<CheckpointTriggerScript>();
			waypoint.checkVal = i;
			waypoint.nextCheck = (i + 1) % n;
			if (i > 0) Checkpoint(i - 1, mid, along);
		}
		// The grid's front on the start straight, 2 above it; the start line just ahead.
		Vector3 start = corners[0] + new Vector3(95, 2, 7.5f);
		Checkpoint(n - 1, new Vector3(start.x + 15, 0, corners[0].z), Quaternion.LookRotation(Vector3.right));

		// An item box across the start straight past the line; a healing cloud halfway along the
		// side after the first bend, on its outer half, off the computers' line.
		Box("ItemBox", null, new Vector3(start.x + 55, 2, corners[0].z), Quaternion.LookRotation(Vector3.right), new Vector3(TrackWidth, 6, 4), "Untagged", true).AddComponent<Item>();
		Quaternion side = Quaternion.LookRotation(corners[2] - corners[1]);
		Box("HealingCloud", null, (corners[1] + corners[2]) / 2 + side * Vector3.right * 15 + Vector3.up * 2, side, new Vector3(16, 6, 20), "Untagged", true).AddComponent<HealingCloud>();

		// Blimp view high over the middle of the loop.
		var blimpCamera = Make("BlimpCamera");
		blimpCamera.transform.position = centre + new Vector3(0, 150, -150);
		var blimpFocus = Make("BlimpFocus");
		blimpFocus.transform.position = centre;

		// The grid: made before Game, so the ships are there when Game disables their controls.
		var spawn = Make("Spawn", null, "Spawn");
		spawn.transform.position = start;
		spawn.transform.rotation = Quaternion.LookRotation(Vector3.right);
		var grid = spawn.AddComponent<Spawn>();
		grid.camReference = PlayerCamera();
		grid.blimpCamera = blimpCamera;
		grid.blimpFocus = blimpFocus;

		Make("RaceWatcher", null, "racewatcher").AddComponent<RaceWatcher>();
		var pause = Make("PauseMenu", null, "Pause").AddComponent<PauseMenu>();
		pause.pauseTexture = Blank("pause");
		pause.quitTexture = Blank("quit");
		pause.yesTexture = Blank("yes");
		pause.yesTextureLit = Blank("yesLit");
		pause.noTexture = Blank("no");
		pause.noTextureLit = Blank("noLit");
		pause.pausePos = new Vector2(489, 100);
		pause.quitPos = new Vector2(91, 300);
		pause.yesPos = new Vector2(200, 400);
		pause.noPos = new Vector2(-60, 400);
		var music = Make("Music", null, "Music").AddComponent<AudioSource>();
		music.volume = 0.4f;
		music.Play();

		var game = Make("Game");
		game.AddComponent<GUIText>();
		var countdown = game.AddComponent<Game>();
		countdown.readySetGoFont = new Font("readySetGo");
		countdown.pressStartFont = new Font("pressStart");
		countdown.pauseMenu = pause.gameObject;
		countdown.xmasSounds = Make("XmasSounds", game.transform).AddComponent<AudioSource>();

		// Game turns the timer on at Go.
		Make("Timer").AddComponent<timer>().enabled = false;
	}

	static GameObject Box(string name, Transform parent, Vector3 position, Quaternion rotation, Vector3 size, string tag = "Untagged", bool trigger = false)
	{
		var go = Make(name, parent, tag);
		go.transform.position = position;
		go.transform.rotation = rotation;
		var box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return go;
	}

	static void Checkpoint(int id, Vector3 position, Quaternion along)
	{
		Box("Checkpoint" + id, null, position, along, new Vector3(TrackWidth, 10, 6), "Checkpoint", true).AddComponent<checkpoint>().id = id;
	}

	// The camera each player gets, and the blimp view with three players.
	static GameObject PlayerCamera()
	{
		var cam = Engine.Prefab(new GameObject("PlayerCamera"));
		cam.AddComponent<Camera>();
		cam.AddComponent<TrackingCamera>();
		return cam;
	}
}
