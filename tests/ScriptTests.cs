// Timers, finish line, cameras, scenery, older controllers and sparks, each
// through its own scripts on the stand-in's loop, in a small scene built here as Unity's would be.
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Deriving from LoggedTest sends standard error into a buffer for the whole test, so the closing
/// NoExceptions fails the test if any script logged an exception during the frames it ran.
/// </summary>
public class ScriptTests : LoggedTest
{
	// Builds the scene and starts a run in it, with the GameController the intro would have kept.
	static void Load(Action build)
	{
		// The builder replaces any earlier test's builder under the name "Test". The variables it
		// assigns are read right after Load returns, so Run.Start must run it while starting the
		// run; it also deletes the shared PlayerPrefs file first.
		Engine.Scenes["Test"] = build;
		Run.Start("Test");
	}

	/// <summary>
	/// The parent is set before the position, so `at` is a world position even under a parent:
	/// Propeller1 at (0, 100, -5) under the blimp at (0, 100, 0) sits 5 behind it. The tag defaults
	/// to "Untagged".
	/// </summary>
	static GameObject Obj(string name, Vector3 at, Transform parent = null, string tag = "Untagged")
	{
		var go = new GameObject(name) { tag = tag };
		go.transform.parent = parent;
		go.transform.position = at;
		return go;
	}

	/// <summary>
	/// With trigger true, the box is a volume that things pass through, such as the finish line,
	/// the zone or the gates. With it false, the box is a solid that things hit, such as the road
	/// or the wall.
	/// </summary>
	static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
	{
		var box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// This default tolerance of 0.05 is tighter than the 0.1 of Run.Near.
	/// </summary>
	static void Near(Vector3 want, Vector3 got, float within = 0.05f) =>
		Assert.True((want - got).magnitude < within, got + " is not near " + want);
	/// <summary>
	/// This passes when the forward axis is within one degree of the direction to the point.
	/// </summary>
	static void Faces(Transform t, Vector3 point) => Assert.True(Vector3.Angle(t.forward, point - t.position) < 1, t.name + " does not face " + point);
	/// <summary>
	/// This is the horizontal length, with y dropped: (3, 9, 4) gives 5.
	/// </summary>
	static float Flat(Vector3 v) => new Vector3(v.x, 0, v.z).magnitude;

	[Fact]
	public void TimerShowsSplitsAndTheFinishLineFinishesIt()
	{
		// These are declared outside the builder so the lambda can hand the built objects back to
		// the test.
		timer t = null;
		Rigidbody ship = null;
		Load(() =>
		{
			t = Obj("Timer", Vector3.zero).AddComponent<timer>();
			// The timer is disabled at build, so the first frame draws nothing, as the next
			// assertion checks.
			t.enabled = false;
			Obj("Storage", Vector3.zero, null, "Storage");
			var line = Obj("FinishLine", new Vector3(0, 0, 20));
			Box(line, new Vector3(10, 10, 1), true);
			line.AddComponent<FinishLine>();
			var s = Obj("Ship", Vector3.zero, null, "Ship");
			Box(s, Vector3.one);
			ship = s.AddComponent<Rigidbody>();
		});
		// An empty scene under this name gives the level load on finishing somewhere to go; the
		// last assertion checks that it happened.
		Engine.Scenes["AlphacrossIndex"] = () => { };
		Program.Frames(1);
		Assert.Empty(GUI.lastFrame);
		t.enabled = true; // as Game does at "Go": it counts from here
		Program.Frames(1.5f);
		// The pattern accepts 1.480 to 1.499, which allows for the frame steps falling just short
		// of 1.5 s.
		Assert.Matches(@"^label \(10, 10, 300, 200\) Time Elapsed: 1\.4[89]\d \\n$", Run.Drawn);
		// After this message, the test expects the first line to stay frozen at 1.4x while a
		// second line keeps counting, reaching 2.4x one second later.
		t.SendMessage("passedCheckpoint");
		Program.Frames(1);
		Assert.Matches(@"Time Elapsed: 1\.4[89]\d \\nTime Elapsed: 2\.4[89]\d \\n$", Run.Drawn);

		ship.velocity = new Vector3(0, 0, 10);
		// The loop steps one frame at a time and stops on the frame where the finish time first
		// appears. The cap of 180 frames makes a missed trigger fail the assertion instead of
		// looping forever.
		for (int i = 0; i < 180 && !Run.Drew("Finish Time"); i++) Program.Frames(Program.FrameTime);
		Assert.Matches(@"Time Elapsed: 1\.4[89]\d \\nTime Elapsed: 4\.\d+ \\nFinish Time: 4\.[34]\d\d$", Run.Drawn);
		// The extra 0.1 s gives the level change time to take effect.
		Program.Frames(0.1f);
		Assert.Equal("AlphacrossIndex", Application.loadedLevelName); // GameController's CompletedRace
		NoExceptions();
	}

	[Fact]
	public void CamerasFollowTheirTargets()
	{
		Transform ship = null, c2 = null, c4 = null, c5 = null, soft = null, pan = null, camTarget = null;
		Load(() =>
		{
			// Travels along -x while it faces +z.
			ship = Obj("Ship", new Vector3(0, 2, 0)).transform;
			ship.gameObject.AddComponent<Rigidbody>().velocity = new Vector3(-20, 0, 0);
			camTarget = Obj("CamTarget", new Vector3(0, 5, 0), ship).transform;
			camTarget.gameObject.AddComponent<CamTarget>();
			var track = Obj("Track", Vector3.zero, null, "Track");
			Box(Obj("Road", new Vector3(0, -1, 0), track.transform), new Vector3(1000, 1, 1000));
			var yawed = Obj("Yawed", new Vector3(100, 0, 0)).transform;
			yawed.rotation = Quaternion.Euler(0, 90, 0);
			var rolled = Obj("Rolled", new Vector3(200, 0, 0)).transform;
			rolled.rotation = Quaternion.Euler(0, 90, 60);

			c2 = Obj("camera2", Vector3.zero).transform;
			c2.gameObject.AddComponent<camera2>().target = ship;
			c4 = Obj("camera4", Vector3.zero).transform;
			var follow = c4.gameObject.AddComponent<camera4>();
			follow.target = yawed;
			follow.damping = follow.rotationDamping = 30;
			c5 = Obj("camera5", Vector3.zero).transform;
			var level = c5.gameObject.AddComponent<camera5>();
			level.target = rolled;
			level.positionDamping = level.rotationDamping = 30;
			soft = Obj("SoftCamera", new Vector3(0, 10, -10)).transform;
			soft.gameObject.AddComponent<SoftCamera>().camTarget = ship;
			pan = Obj("PanCam", Vector3.zero).transform;
			pan.gameObject.AddComponent<PanCam>().movement = 30;
		});
		// With movement 30, the test expects the pan camera at z 30 after 0.5 s and back at 0
		// after another 0.5 s.
		Program.Frames(0.5f);
		Assert.Equal(30, pan.position.z, 3);
		Program.Frames(0.5f);
		Assert.Equal(0, pan.position.z, 3);
		// Three seconds in all lets the cameras with damping 30 settle before their positions are
		// checked.
		Program.Frames(2);
		// Behind its direction of travel (the facing only tilts it half a unit), 5 up.
		Near(ship.position + new Vector3(10, 5, -0.5f), c2.position, 0.1f);
		Faces(c2, ship.position);
		// Euler(0, 90, 0) points the target's forward along +x, so 3 behind and 3 above (100, 0,
		// 0) is (97, 3, 0).
		Near(new Vector3(97, 3, 0), c4.position);
		Faces(c4, new Vector3(100, 0, 0));
		// 10 behind the rolled target and 5 above it in world space, not along its tilted up.
		Near(new Vector3(190, 5, 0), c5.position);
		Faces(soft, ship.position);
		// The child was placed 5 above the ship at build, and after the frames it is expected 3
		// above.
		Near(ship.position + new Vector3(0, 3, 0), camTarget.position);
		NoExceptions();
	}

	[Fact]
	public void SceneryTurns()
	{
		Transform blimp = null, prop1 = null, prop2 = null, cog = null, racer = null, master = null, puppet = null;
		Load(() =>
		{
			blimp = Obj("Blimp", new Vector3(0, 100, 0)).transform;
			prop1 = Obj("Propeller1", new Vector3(0, 100, -5), blimp).transform;
			prop2 = Obj("Propeller2", new Vector3(0, 100, 5), blimp).transform;
			var b = blimp.gameObject.AddComponent<Blimp>();
			b.propeller1 = prop1.gameObject;
			b.propeller2 = prop2.gameObject;
			cog = Obj("Cog", Vector3.zero).transform;
			cog.gameObject.AddComponent<CogScript>().RotationSpeed = -90;
			racer = Obj("DisplayRacer", Vector3.zero).transform;
			racer.gameObject.AddComponent<DisplayRotation>();
			master = Obj("Master", Vector3.zero).transform;
			master.rotation = Quaternion.Euler(0, 90, 0);
			master.gameObject.AddComponent<Rigidbody>().velocity = new Vector3(3, 0, 0);
			puppet = Obj("Puppet", Vector3.zero).transform;
			puppet.gameObject.AddComponent<PuppetControl>().puppetMaster = master;
		});
		Program.Frames(1);
		// The propellers turn by equal and opposite amounts, -50 and +50 degrees; -50 reads back
		// as 310.
		Assert.Equal(310, prop1.localEulerAngles.y, 0);
		Assert.Equal(50, prop2.localEulerAngles.y, 0);
		// A RotationSpeed of -90 for one second gives z -90, which eulerAngles reports as 270.
		Assert.Equal(270, cog.eulerAngles.z, 0);
		Assert.Equal(36, racer.eulerAngles.z, 0);
		Near(master.position, puppet.position);
		// The puppet takes the master's position straight away, but its yaw is still short of the
		// master's 90 after one second.
		Assert.InRange(puppet.eulerAngles.y, 80, 89);
		// Half a circle at 7 degrees and 50 units a second: turned about and a diameter to the left.
		Program.Frames(180 / 7f - 1);
		Assert.Equal(180, blimp.eulerAngles.y, 0);
		Near(new Vector3(-2 * 50 / (7 * Mathf.PI / 180), 100, 0), blimp.position, 2);
		Assert.Equal(90, puppet.eulerAngles.y, 1);
		NoExceptions();
	}

	// The Jump, boost and item buttons, its axes, boost paid through HealthSystem, the item through Inventory.
	[Fact]
	public void PlayerControlDrivesBoostsBrakesAndUsesItems()
	{
		Transform ship = null;
		HealthSystem health = null;
		Inventory inventory = null;
		Load(() =>
		{
			Time.fixedDeltaTime = 0.01f; // one or two fixed steps a frame
			// Copies of this prefab are looked up later by the name "Mine(Clone)".
			var mine = Engine.Prefab(new GameObject("Mine")).AddComponent<Rigidbody>();
			// The road's top is at y -2.5, below the ship.
			Box(Obj("Road", new Vector3(0, -3, 0), null, "Track"), new Vector3(1000, 1, 1000));
			var s = Obj("Ship", Vector3.zero);
			ship = s.transform;
			Box(s, Vector3.one);
			s.AddComponent<Rigidbody>();
			var pc = s.AddComponent<PlayerControl>();
			pc.forwards = "Vertical1";
			pc.turning = "Horizontal1";
			pc.boostmultiplyer = 2;
			health = s.AddComponent<HealthSystem>();
			// The model is nested as Orient/RacerModel, the same path that ShipSystemTests reads
			// with Find.
			Obj("RacerModel", Vector3.zero, Obj("Orient", Vector3.zero, ship).transform).AddComponent<MeshRenderer>();
			Obj("blackSmokeEmitter", Vector3.zero, ship).AddComponent<ParticleEmitter>().emit = false;
			Obj("Launcher", Vector3.zero, ship).AddComponent<launchpoint>().mine = mine;
			inventory = s.AddComponent<Inventory>();
			inventory.enabled = false; // its own buttons are ShiftShipControl3's
			inventory.deployMineSound = s.AddComponent<AudioSource>();
		});
		// One second of full Vertical1 is expected to give about 10 along z, with no sideways
		// drift and the health unchanged at 150.
		Input.SetAxis("Vertical1", 1);
		Program.Frames(1);
		Vector3 v = ship.rigidbody.velocity;
		Assert.InRange(v.z, 9.5f, 10);
		Assert.Equal(0, v.x, 3);
		Assert.Equal(150, health.shipHealth);

		// Half a second at 0.01 a step is 50 fixed steps, which at 1 each takes the health from
		// 150 to 100.
		Input.SetButton("boost", true);
		Program.Frames(0.5f);
		Input.SetButton("boost", false);
		Assert.InRange(ship.rigidbody.velocity.z - v.z, 8.5f, 10); // twice the thrust, less the drag
		Assert.Equal(100, health.shipHealth); // 1 a fixed step

		v = ship.rigidbody.velocity;
		Input.SetAxis("Vertical1", 0);
		// With the thrust at zero, one second of Jump is expected to leave between 50% and 62% of
		// the speed.
		Input.SetButton("Jump", true);
		Program.Frames(1);
		Input.SetButton("Jump", false);
		Assert.InRange(ship.rigidbody.velocity.z, 0.5f * v.z, 0.62f * v.z);

		// Half a second of full Horizontal1 is expected to turn the ship 60 degrees, that is 120
		// degrees a second.
		Input.SetAxis("Horizontal1", 1);
		Program.Frames(0.5f);
		Input.SetAxis("Horizontal1", 0);
		Assert.Equal(60, ship.eulerAngles.y, 0);

		// Two mines held; let go on a long frame of five fixed steps, the button uses one.
		inventory.items.Push("mine");
		inventory.items.Push("mine");
		Input.SetButton("item", true);
		Program.Frames(Program.FrameTime);
		Input.SetButton("item", false);
		Engine.Frame(0.05f);
		Program.Frames(Program.FrameTime);
		Assert.Equal(1, inventory.items.length);
		Assert.True(inventory.deployMineSound.isPlaying);
		// The mine is expected half a unit or less from the point 5 behind the ship.
		Near(ship.position - ship.forward * 5, GameObject.Find("Mine(Clone)").transform.position, 0.5f);
		NoExceptions();
	}

	[Fact]
	public void DensityZoneChangesPlayerControlDragUntilLeft()
	{
		PlayerControl pc = null;
		Load(() =>
		{
			// The trigger spans z 15 to 25. The ship's front starts at 0.5 and moves at 20 a
			// second, so it enters at about 0.725 s. It is therefore outside at 0.5 s and inside
			// at 1 s.
			var zone = Obj("Zone", new Vector3(0, 0, 20));
			Box(zone, new Vector3(20, 40, 10), true);
			zone.AddComponent<DensityChange>();
			var s = Obj("Ship", Vector3.zero);
			Box(s, Vector3.one);
			s.AddComponent<Rigidbody>().velocity = new Vector3(0, 0, 20);
			pc = s.AddComponent<PlayerControl>();
		});
		Program.Frames(0.5f);
		Assert.Equal(1, pc.aeroMultiplier);
		float before = pc.rigidbody.velocity.z;
		Program.Frames(0.5f);
		Assert.Equal(10, pc.aeroMultiplier);
		Assert.InRange(pc.rigidbody.velocity.z, 0, before - 3);
		// The ship's back edge clears z 25 once its centre passes 25.5, so the loop stops at 26
		// with the zone left behind. The cap of 300 frames bounds the wait.
		for (int i = 0; i < 300 && pc.transform.position.z < 26; i++) Program.Frames(Program.FrameTime);
		Assert.Equal(1, pc.aeroMultiplier);
		NoExceptions();
	}

	[Fact]
	public void ShiftShipControl2ThrustsTurnsAndCoasts()
	{
		Transform ship = null, model = null;
		Load(() =>
		{
			Box(Obj("Road", new Vector3(0, -0.5f, 0), null, "Track"), new Vector3(1000, 1, 1000));
			ship = Obj("Ship", new Vector3(0, 3, 0)).transform;
			ship.gameObject.AddComponent<Rigidbody>();
			model = Obj("Orient", ship.position, ship).transform;
			ship.gameObject.AddComponent<ShiftShipControl2>().vModel = model;
		});
		// This controller reads the unsuffixed axes, "Vertical" and "Horizontal".
		Input.SetAxis("Vertical", 1);
		Program.Frames(1);
		Vector3 v = ship.rigidbody.velocity;
		Assert.InRange(v.z, 29, 30);
		Assert.Equal(0, v.x, 3);
		Input.SetAxis("Horizontal", 1);
		Program.Frames(0.5f);
		Input.SetAxis("Horizontal", 0);
		// Turned 90 degrees at 180 a second; its speed turned with it; the model leans into the turn.
		Assert.Equal(90, ship.eulerAngles.y, 0);
		Assert.Equal(0, ship.rigidbody.velocity.z, 2);
		Assert.InRange(ship.rigidbody.velocity.x, 40, 46);
		// A local z between 330 and 340 is a lean of -20 to -30 degrees.
		Assert.InRange(model.localEulerAngles.z, 330, 340);
		Input.SetAxis("Vertical", 0);
		float speed = Flat(ship.rigidbody.velocity);
		Program.Frames(1);
		Assert.InRange(Flat(ship.rigidbody.velocity), speed - 18, speed - 15); // coasting brakes by 50 / 3
		NoExceptions();
	}

	[Fact]
	public void AIControlBackUpTakesTheWaypointsInTurn()
	{
		Transform ai = null;
		Load(() =>
		{
			Box(Obj("Road", new Vector3(0, -0.5f, 0), null, "Track"), new Vector3(1000, 1, 1000));
			ai = Obj("AI", new Vector3(0, 2, 0)).transform;
			ai.gameObject.AddComponent<Rigidbody>();
			Box(ai.gameObject, Vector3.one);
			ai.gameObject.AddComponent<AIControlBackUp>().vModel = Obj("Orient", ai.position, ai).transform;
			// Gates 60 wide: ahead facing +z, then to the right facing +x, then facing -z.
			var at = new[] { new Vector3(0, 2, 40), new Vector3(60, 2, 50), new Vector3(80, 2, -20) };
			for (int i = 0; i < 3; i++)
			{
				var gate = Obj("Waypoint" + i, at[i], null, "Waypoint");
				// The gates yaw 0, 90 and 180 degrees, so each one faces along the leg that leads
				// out of it.
				gate.transform.rotation = Quaternion.Euler(0, 90 * i, 0);
				Box(gate, new Vector3(60, 20, 2), true);
				// Values 0, 1 and 2 give the order in which the gates are to be taken.
				gate.AddComponent<CheckpointTriggerScript>().checkVal = i;
			}
		});
		// After 2.5 s the ship is expected to have passed the first gate and to be heading about
		// +x toward the second.
		Program.Frames(2.5f);
		Assert.InRange(ai.eulerAngles.y, 85, 95);
		Assert.InRange(ai.position.z, 20, 80);
		Assert.InRange(ai.position.x, 30, 60);
		Program.Frames(1);
		Assert.InRange(ai.eulerAngles.y, 165, 185);
		Assert.InRange(ai.position.x, 60, 110);
		// With a precision of 1, both values are rounded to one decimal, so the ship must stay at
		// a height of 2.
		Assert.Equal(2, ai.position.y, 1);
		NoExceptions();
	}

	[Fact]
	public void SparksAppearAtTheContactAndGoWhenItEnds()
	{
		Rigidbody ship = null;
		Load(() =>
		{
			var sparks = Engine.Prefab(new GameObject("Sparks"));
			sparks.AddComponent<ParticleEmitter>();
			// The wall's near face is at z 9.5. It is offset to x 1, spanning x -4 to 6, so the
			// expected x 0 shows the sparks at the ship's contact point rather than at the wall's
			// centre.
			Box(Obj("Wall", new Vector3(1, 0, 10)), new Vector3(10, 10, 1));
			var s = Obj("Ship", Vector3.zero);
			Box(s, Vector3.one);
			ship = s.AddComponent<Rigidbody>();
			ship.velocity = new Vector3(0, 0, 5);
			s.AddComponent<CollisionSparks>().sparks = sparks;
		});
		// The loop steps one frame at a time until the first spark copy exists. The cap of 180
		// frames bounds the wait.
		for (int i = 0; i < 180 && !GameObject.Find("Sparks(Clone)"); i++) Program.Frames(Program.FrameTime);
		ship.velocity = Vector3.zero;
		Near(new Vector3(0, 0, 9.5f), GameObject.Find("Sparks(Clone)").transform.position); // on the wall's face
		Program.Frames(0.5f);
		// The speed is zero but the ship is still touching the wall, so the sparks remain.
		Assert.True(GameObject.Find("Sparks(Clone)"));
		// Backing away ends the contact, and half a second later the copy is gone.
		ship.velocity = new Vector3(0, 0, -5);
		Program.Frames(0.5f);
		Assert.False(GameObject.Find("Sparks(Clone)"));
		NoExceptions();
	}
}
