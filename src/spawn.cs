/*
 * Builds the race grid from settings held on the first "Storage" object. It spawns the computer
 * ships first and then the player ships, each with a tracking camera and split-screen layout.
 * moveSpawner steps this spawner between lanes after every ship, so no two ships share a spot. At
 * the end, the spawner's position is put back and the race watcher is set up, once every ship
 * exists and has its ID.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Spawn : MonoBehaviour
{
	/// <summary>
	/// Distance moved along z on each step; its sign alternates with switcher.
	/// </summary>
	private float zoffset;

	private float xoffset;

	/// <summary>
	/// Starts at -1 and flips sign on each moveSpawner call, so ships alternate between two z
	/// lanes.
	/// </summary>
	private int switcher;

	/// <summary>
	/// Boxed copy of the start position, restored once all ships are placed.
	/// </summary>
	private object initialPos;

	public GameObject camReference;

	public GameObject blimpCamera;

	public GameObject blimpFocus;

	/// <summary>
	/// Scale for the x step: 20 when numberOfLaps is below zero, otherwise 1.
	/// </summary>
	private object xoffsetMultiplier;

	public Spawn()
	{
		zoffset = 15f;
		xoffset = 5f;
		switcher = -1;
	}

	public void Start()
	{
		var storage = GameObject.FindGameObjectsWithTag("Storage")[0].GetComponent(typeof(DataUpdater));
		object cam = null;
		if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", RuntimeServices.GetProperty(storage, "numberOfLaps"), 0)))
			xoffsetMultiplier = 20;
		else
			xoffsetMultiplier = 1;
		initialPos = transform.position;
		// The saved start has its z lowered by xoffset / 2 (5 / 2 = 2.5), so the restored spawner
		// ends up 2.5 off its scene position.
		RuntimeServices.SetProperty(initialPos, "z", RuntimeServices.InvokeBinaryOperator("op_Subtraction", RuntimeServices.GetProperty(initialPos, "z"), (xoffset / 2)));

		var prefabIndex = 0;
		Transform computerShip = null;
		// Computers are placed before players, so they take the front slots of the grid.
		for (int i = 1; RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", i, RuntimeServices.GetProperty(storage, "computers"))); i = checked(i + 1))
		{
			// Cycles the three computer prefabs; for 4 computers, i = 1..4 gives indexes 0, 1, 2,
			// 0.
			prefabIndex = checked(i - 1) % 3;
			if (prefabIndex == 0)
				computerShip = (Transform)UnityEngine.Object.Instantiate((UnityEngine.Object)RuntimeServices.Coerce(RuntimeServices.GetProperty(storage, "comPreFab1"), typeof(UnityEngine.Object)), transform.position, transform.rotation);
			else if (prefabIndex == 1)
				computerShip = (Transform)UnityEngine.Object.Instantiate((UnityEngine.Object)RuntimeServices.Coerce(RuntimeServices.GetProperty(storage, "comPreFab2"), typeof(UnityEngine.Object)), transform.position, transform.rotation);
			else if (prefabIndex == 2)
				computerShip = (Transform)UnityEngine.Object.Instantiate((UnityEngine.Object)RuntimeServices.Coerce(RuntimeServices.GetProperty(storage, "comPreFab3"), typeof(UnityEngine.Object)), transform.position, transform.rotation);
			RuntimeServices.SetProperty(computerShip.GetComponent("RespawnScript"), "spawnPoint", transform);
			computerShip.tag = "AI";
			// AI IDs follow the player IDs 0..players-1. With 2 players, computers get 2, 3, and
			// so on, so the IDs never overlap.
			RuntimeServices.SetProperty(computerShip.GetComponent("AIControl"), "shipID", RuntimeServices.InvokeBinaryOperator("op_Subtraction", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetProperty(storage, "players"), i), 1));
			RuntimeServices.SetProperty(computerShip.GetComponent("AIControl"), "shipHealthSystem", UnityRuntimeServices.Invoke(computerShip.GetComponent("AIControl"), "GetComponent", new object[]{"HealthSystem"}, typeof(MonoBehaviour)));
			UnityRuntimeServices.Invoke(computerShip.GetComponent("AIControl"), "setDifficulty", new object[]{RuntimeServices.GetProperty(storage, "difficulty")}, typeof(MonoBehaviour));
			// Moves the spawner before the next ship is created at transform.position.
			moveSpawner();
		}

		// With exactly three players, the fourth quarter of the screen would be empty, so it is
		// given to a camera that follows the blimp targets.
		if (RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(storage, "players"), 3))
		{
			cam = UnityEngine.Object.Instantiate(camReference, transform.position, transform.rotation);
			RuntimeServices.SetProperty(RuntimeServices.Invoke(cam, "GetComponent", new object[]{"TrackingCamera"}), "flyTarget", blimpCamera.transform);
			RuntimeServices.SetProperty(RuntimeServices.Invoke(cam, "GetComponent", new object[]{"TrackingCamera"}), "flyFocusPoint", blimpFocus.transform);
			// Viewport rect in normalised coordinates: the right half, bottom half, which is the
			// slot splitScreen would give player 4.
			var blimpRect = new Rect(0.5f, 0, 0.5f, 0.5f);
			var trackingCamera = UnityRuntimeServices.Invoke(cam, "GetComponent", new object[]{"TrackingCamera"}, typeof(MonoBehaviour));
			var blimpView = RuntimeServices.GetProperty(trackingCamera, "camera");
			RuntimeServices.SetProperty(blimpView, "rect", blimpRect);
			// Writes the changed camera member back through the UnityScript runtime after setting
			// rect on the fetched value.
			UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[]{new UnityRuntimeServices.MemberValueTypeChange(trackingCamera, "camera", blimpView)});
		}

		for (int i = 1; RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", i, RuntimeServices.GetProperty(storage, "players"))); i = checked(i + 1))
		{
			cam = UnityEngine.Object.Instantiate(camReference, transform.position, transform.rotation);
			Transform playerShip = null;
			// Only i from 1 to 4 has a prefab. Any other i leaves playerShip null, and its next
			// use throws.
			if (i == 1)
				playerShip = (Transform)UnityEngine.Object.Instantiate((UnityEngine.Object)RuntimeServices.Coerce(RuntimeServices.GetProperty(storage, "prefab1"), typeof(UnityEngine.Object)), transform.position, transform.rotation);
			else if (i == 2)
				playerShip = (Transform)UnityEngine.Object.Instantiate((UnityEngine.Object)RuntimeServices.Coerce(RuntimeServices.GetProperty(storage, "prefab2"), typeof(UnityEngine.Object)), transform.position, transform.rotation);
			else if (i == 3)
				playerShip = (Transform)UnityEngine.Object.Instantiate((UnityEngine.Object)RuntimeServices.Coerce(RuntimeServices.GetProperty(storage, "prefab3"), typeof(UnityEngine.Object)), transform.position, transform.rotation);
			else if (i == 4)
				playerShip = (Transform)UnityEngine.Object.Instantiate((UnityEngine.Object)RuntimeServices.Coerce(RuntimeServices.GetProperty(storage, "prefab4"), typeof(UnityEngine.Object)), transform.position, transform.rotation);
			RuntimeServices.SetProperty(RuntimeServices.Invoke(cam, "GetComponent", new object[]{"TrackingCamera"}), "shipTarget", playerShip);
			RuntimeServices.SetProperty(RuntimeServices.Invoke(cam, "GetComponent", new object[]{"TrackingCamera"}), "flyTarget", blimpCamera.transform);
			RuntimeServices.SetProperty(RuntimeServices.Invoke(cam, "GetComponent", new object[]{"TrackingCamera"}), "flyFocusPoint", blimpFocus.transform);
			RuntimeServices.SetProperty(RuntimeServices.Invoke(cam, "GetComponent", new object[]{"TrackingCamera"}), "shipFocusPoint", playerShip.Find("CamTarget"));
			// Input names take the player number as a suffix, so player 2 reads "Horizontal2",
			// "boost2", "Shield2" and so on.
			RuntimeServices.SetProperty(playerShip.GetComponent("ShiftShipControl3"), "horizontalControl", RuntimeServices.op_Addition("Horizontal", i.ToString()));
			RuntimeServices.SetProperty(playerShip.GetComponent("ShiftShipControl3"), "verticalControl", RuntimeServices.op_Addition("Vertical", i.ToString()));
			RuntimeServices.SetProperty(playerShip.GetComponent("ShiftShipControl3"), "boostBut", RuntimeServices.op_Addition("boost", i.ToString()));
			RuntimeServices.SetProperty(playerShip.GetComponent("Inventory"), "itemBut", RuntimeServices.op_Addition("item", i.ToString()));
			RuntimeServices.SetProperty(playerShip.GetComponent("Inventory"), "getItemBut", RuntimeServices.op_Addition("getItem", i.ToString()));
			RuntimeServices.SetProperty(playerShip.GetComponent("Inventory"), "tossitemBut", RuntimeServices.op_Addition("tossitem", i.ToString()));
			RuntimeServices.SetProperty(playerShip.GetComponent("ShiftShipControl3"), "shieldBut", RuntimeServices.op_Addition("Shield", i.ToString()));
			RuntimeServices.SetProperty(playerShip.GetComponent("ShiftShipControl3"), "brakeBut", RuntimeServices.op_Addition("Brake", i.ToString()));
			RuntimeServices.SetProperty(playerShip.GetComponent("ShiftShipControl3"), "respawnBut", RuntimeServices.op_Addition("Respawn", i.ToString()));
			RuntimeServices.SetProperty(playerShip.GetComponent("ShiftShipControl3"), "cameraRef", RuntimeServices.GetProperty(cam, "camera"));
			RuntimeServices.SetProperty(playerShip.GetComponent("ShiftShipControl3"), "trackingCameraComponent", UnityRuntimeServices.Invoke(RuntimeServices.GetProperty(cam, "camera"), "GetComponent", new object[]{"TrackingCamera"}, typeof(MonoBehaviour)));
			// As an int, -1 has every bit set, so the culling mask renders all layers.
			var everything = -1;
			var shipControl = playerShip.GetComponent("ShiftShipControl3");
			var shipCamera = RuntimeServices.GetProperty(shipControl, "cameraRef");
			RuntimeServices.SetProperty(shipCamera, "cullingMask", everything);
			UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[]{new UnityRuntimeServices.MemberValueTypeChange(shipControl, "cameraRef", shipCamera)});
			// Player IDs are zero-based: player 1 gets 0.
			RuntimeServices.SetProperty(playerShip.GetComponent("ShiftShipControl3"), "shipID", checked(i - 1));
			RuntimeServices.SetProperty(playerShip.GetComponent("RespawnScript"), "spawnPoint", transform);
			playerShip.tag = "Player";
			// This overwrites the spawnPoint set just above, so the first "Spawn"-tagged Transform
			// is the one that remains.
			RuntimeServices.SetProperty(playerShip.GetComponent("RespawnScript"), "spawnPoint", GameObject.FindGameObjectsWithTag("Spawn")[0].GetComponent(typeof(Transform)));
			// Passes the player count and the one-based index so each camera gets its own screen
			// region.
			splitScreen(RuntimeServices.GetProperty(storage, "players"), i, RuntimeServices.GetProperty(cam, "camera"));
			moveSpawner();
		}
		// Undoes every moveSpawner step, returning to the adjusted start position.
		transform.position = (Vector3)initialPos;
		// Called last, because the watcher's setup runs only once all ships exist with their tags
		// and IDs.
		UnityRuntimeServices.Invoke(GameObject.Find("RaceWatcher").GetComponent("RaceWatcher"), "setUp", new object[0], typeof(MonoBehaviour));
	}

	/// <summary>
	/// Each call moves z by zoffset * switcher and x back by xoffset * xoffsetMultiplier, then
	/// flips switcher. With multiplier 1 and start (x, z), the first two calls give (x-5, z-15) and
	/// then (x-10, z).
	/// </summary>
	public void moveSpawner()
	{
		var newZ = transform.position.z + (zoffset * switcher);
		var position = transform.position;
		object newX;
		Vector3 shifted;
		position.z = newZ;
		transform.position = position;
		newX = RuntimeServices.InvokeBinaryOperator("op_Subtraction", transform.position.x, RuntimeServices.InvokeBinaryOperator("op_Multiply", xoffset, xoffsetMultiplier));
		shifted = transform.position;
		shifted.x = RuntimeServices.UnboxSingle(newX);
		transform.position = shifted;
		switcher = checked(switcher * -1);
	}

	/// <summary>
	/// Chooses the viewport rect for a player's camera from the player count and the one-based id.
	/// Unity rects start at the bottom left, so for more than two players id 1 is top-left, 2
	/// top-right, 3 bottom-left and 4 bottom-right.
	/// </summary>
	public void splitScreen(
		object numPlayers,
		object id,
		object cam
	)
	{
		// One player fills the screen, and two players split it into left and right halves.
		if (RuntimeServices.EqualityOperator(numPlayers, 1)) RuntimeServices.SetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(cam, "camera"), "GetComponent", new object[]{"TrackingCamera"}), "camRect", new Rect(0, 0, 1, 1)); else if (RuntimeServices.EqualityOperator(numPlayers, 2))
		{
			if (RuntimeServices.EqualityOperator(id, 1)) RuntimeServices.SetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(cam, "camera"), "GetComponent", new object[]{"TrackingCamera"}), "camRect", new Rect(0, 0, 0.5f, 1)); else RuntimeServices.SetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(cam, "camera"), "GetComponent", new object[]{"TrackingCamera"}), "camRect", new Rect(0.5f, 0, 0.5f, 1));
		}
		else if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", numPlayers, 2)))
		{
			if (RuntimeServices.EqualityOperator(id, 1)) RuntimeServices.SetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(cam, "camera"), "GetComponent", new object[]{"TrackingCamera"}), "camRect", new Rect(0, 0.5f, 0.5f, 0.5f)); else if (RuntimeServices.EqualityOperator(id, 2)) RuntimeServices.SetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(cam, "camera"), "GetComponent", new object[]{"TrackingCamera"}), "camRect", new Rect(0.5f, 0.5f, 0.5f, 0.5f)); else if (RuntimeServices.EqualityOperator(id, 3)) RuntimeServices.SetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(cam, "camera"), "GetComponent", new object[]{"TrackingCamera"}), "camRect", new Rect(0, 0, 0.5f, 0.5f)); else if (RuntimeServices.EqualityOperator(id, 4)) RuntimeServices.SetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(cam, "camera"), "GetComponent", new object[]{"TrackingCamera"}), "camRect", new Rect(0.5f, 0, 0.5f, 0.5f));
		}
	}
}
