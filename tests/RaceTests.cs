// A race in the example's track scene, from the grid to the results, then the rules it rests on.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Run;

public class RaceTests : LoggedTest
{
	static RaceWatcher Watcher => All<RaceWatcher>()[0];
	static Transform Spawn => GameObject.FindGameObjectsWithTag("Spawn")[0].transform;
	/// <summary>
	/// Reads a non-public instance field through reflection; a name that does not match such a
	/// field throws.
	/// </summary>
	static object Field(object o, string name) => o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
	/// <summary>
	/// Each racers entry is a UnityScript Array with completed laps at index 0 and the next
	/// checkpoint at index 1, as the checks further down read them.
	/// </summary>
	static int Laps(int id) => (int)((UnityScript.Lang.Array)Watcher.racers[id])[0];

	// Puts the ship on a checkpoint for a moment, as if driven through it.
	static void Through(Component ship, int checkpoint)
	{
		var cp = All<checkpoint>().First(c => c.id == checkpoint).transform;
		// The ship is placed 2 units above the checkpoint, and the 0.1 s wait gives the game
		// frames to notice it there.
		ship.transform.position = cp.position + Vector3.up * 2;
		Run.Commands("wait 0.1");
	}

	static void Lap(Component ship)
	{
		// Checkpoints are passed in id order from 0, which together make one full lap.
		for (int i = 0; i < Watcher.checkpoints.length; i++) Through(ship, i);
	}

	[Fact]
	public void TheGridIsLaidOutAndTheCountdownStartsTheRace()
	{
		// The menus' Storage is kept into the track; the track's own removes itself.
		var storage = Race(computers: 3);
		Run.Commands("wait 0.1");
		// The count is changed after the menus' Storage exists and before the track loads, so two
		// computers appear on the grid instead of three.
		storage.computers = 2;
		Application.LoadLevel("NeptunesWake");
		Run.Commands("wait 1.2");
		Assert.Same(storage.gameObject, GameObject.FindGameObjectsWithTag("Storage").Single());
		Assert.Equal("NeptunesWake", Application.loadedLevelName);

		// Computers first, then the player, each a step back along -x and across in z.
		var ships = Computers.Select(c => c.transform).Append(Player().transform).ToArray();
		Assert.Equal(new[] { 1, 2 }, Computers.Select(c => (int)c.shipID));
		for (int i = 0; i < ships.Length; i++)
		{
			// With the spawn at x = s, the first computer sits at s with z = 7.5 and the second at
			// s - 5 with z = -7.5. The player, at index 2, sits at s - 10 with z = 7.5. Both
			// checks allow one decimal place.
			Assert.Equal(Spawn.position.x - 5 * i, ships[i].position.x, 1);
			Assert.Equal(i % 2 == 0 ? 7.5f : -7.5f, ships[i].position.z, 1);
		}
		Assert.Equal(3, Watcher.racers.length);
		Assert.Equal("Vertical1", Player().verticalControl);

		Assert.True(Run.Drew("guitext Game \"Press Start or Enter\""));
		Assert.False(Player().enabled);
		Assert.False(Computers[0].enabled);
		// "3" shows on the frame of the press, "2" by 1.3 s, "1" by 2.5 s and "Go" by 3.8 s. The
		// ships stay disabled until "Go".
		Run.Commands("hold Enter", "wait 0.1", "release Enter");
		Assert.True(Run.Drew("guitext Game \"3\""));
		Run.Commands("wait 1.3");
		Assert.True(Run.Drew("guitext Game \"2\""));
		Run.Commands("wait 1.2");
		Assert.True(Run.Drew("guitext Game \"1\""));
		Assert.False(Player().enabled);
		Run.Commands("wait 1.3");
		Assert.True(Run.Drew("guitext Game \"Go\""));
		Assert.True(Player().enabled);
		Assert.All(Computers, c => Assert.True(c.enabled));
		Assert.True(All<PauseMenu>()[0].canPause);
		Assert.True(All<timer>()[0].enabled);
		NoExceptions();
	}

	[Fact]
	public void ThePlayerHoversDrivesTurnsBoostsAndBrakes()
	{
		Race();
		Go();
		var ship = Player();
		var body = ship.rigidbody;
		Camera cam = ship.cameraRef;
		// A Vertical1 axis of -1 drives forward. Within 1.5 s the ship hovers at about y = 2 and
		// moves along +x at 30 to 60.
		Run.Commands("axis Vertical1 -1", "wait 1.5");
		Assert.InRange(ship.transform.position.y, 1.9f, 2.1f);
		Assert.InRange(body.velocity.x, 30, 60);
		Assert.Equal(60, cam.fieldOfView);
		Assert.True(Run.Drew("Lap:"));
		Assert.True(Run.Drew("2nd") || Run.Drew("1st"));

		float health = ship.GetComponent<HealthSystem>().shipHealth, speed = body.velocity.magnitude;
		// Boosting costs health, adds more than 20 to the speed and widens the camera's view past
		// 60. Braking below does the reverse.
		Run.Commands("hold boost1", "wait 0.5", "release boost1");
		Assert.True(ship.GetComponent<HealthSystem>().shipHealth < health);
		Assert.True(body.velocity.magnitude > speed + 20);
		Assert.True(cam.fieldOfView > 60);

		speed = body.velocity.magnitude;
		Run.Commands("axis Vertical1 0", "hold Brake1", "wait 0.5", "release Brake1");
		Assert.True(body.velocity.magnitude < speed - 20);
		Assert.True(cam.fieldOfView < 60);
		Run.Commands("axis Horizontal1 -1", "wait 0.5", "axis Horizontal1 0");
		Assert.InRange(ship.transform.eulerAngles.y, 30, 80);

		// Turned to face back down the straight, the checkpoint ahead is behind it.
		Assert.False((bool)Field(ship, "wrongWay"));
		// Facing -x points the ship back down the straight, away from its next checkpoint.
		ship.transform.rotation = Quaternion.LookRotation(-Vector3.right);
		Run.Commands("wait 0.1");
		Assert.True((bool)Field(ship, "wrongWay"));
		NoExceptions();
	}

	[Fact]
	public void AWallHalvesTheSpeedAndRaisesTheWarningThatThenFades()
	{
		Race();
		Go();
		var ship = Player();
		var health = ship.GetComponent<HealthSystem>();
		// After 3.2 s at full throttle the ship is about to reach the wall. Within the next 0.3 s
		// its speed falls below half, and the warning value reads 0 at the hit and 1 again 0.3 s
		// later.
		Run.Commands("axis Vertical1 -1", "wait 3.2");
		float speed = ship.rigidbody.velocity.magnitude;
		Run.Commands("wait 0.3");
		Assert.True(ship.rigidbody.velocity.magnitude < speed / 2);
		Assert.Equal(0, health.getOuch());
		Assert.True(Run.Drew("[ouchTex]"));
		Assert.True(health.shipHealth < 150);
		Run.Commands("wait 0.3");
		Assert.Equal(1, health.getOuch());
		NoExceptions();
	}

	[Fact]
	public void ComputersBoostBrakeAndFollowTheWaypointsLapAfterLap()
	{
		Race(computers: 1);
		Go();
		var com = Computers[0];
		Assert.Equal(90, com.maxSpeedWithoutBoost);
		bool boosted = false;
		float fastest = 0, slowest = float.MaxValue;
		var waypoints = new System.Collections.Generic.List<int> { 0 };
		// 140 steps of 0.1 s make 14 s. The top speed is taken on the straight, where z < 25. The
		// lowest speed is taken once a second waypoint has been recorded. currWay is recorded only
		// when it changes, so 0, 1, 2, 3, 0, 1 shows four waypoints driven in a loop.
		for (int i = 0; i < 140; i++)
		{
			Run.Commands("wait 0.1");
			boosted |= com.boostFlame.particleEmitter.emit;
			float speed = com.rigidbody.velocity.magnitude;
			// The first bend: braking from the straight's top speed.
			if (com.transform.position.z < 25) fastest = Mathf.Max(fastest, speed);
			else if (waypoints.Count == 2) slowest = Mathf.Min(slowest, speed);
			int way = (int)Field(com, "currWay");
			if (way != waypoints.Last()) waypoints.Add(way);
		}
		Assert.True(boosted);
		Assert.True(com.GetComponent<HealthSystem>().shipHealth < 150);
		Assert.True(slowest < fastest - 8, fastest + " then " + slowest);
		Assert.Equal(new[] { 0, 1, 2, 3, 0, 1 }, waypoints.Take(6));
		Assert.Equal(1, Laps(1));
		NoExceptions();
	}

	[Fact]
	public void APlayerWhoFinishesSeesTheStandingsAndTheGameReturnsToTheMenu()
	{
		Race(computers: 1, laps: 2);
		Go();
		var ship = Player();
		Lap(ship);
		Assert.True(Run.Drew("FINAL LAP!"));
		Assert.Equal(2, (int)ship.lapNumber);

		// The computer finishes first, then the player.
		Run.Commands("wait 14");
		// After 14 s only the computer has finished. The player's second lap then adds 1P after
		// COM.
		Assert.Equal(new object[] { "COM" }, Watcher.standingsArray.Cast<object>());
		Lap(ship);
		Assert.Equal(new object[] { "COM", "1P" }, Watcher.standingsArray.Cast<object>());
		Assert.False(ship.enabled);
		Assert.True(ship.GetComponent<AIControl>().enabled);
		Assert.True(Run.Drew("[standings]"));
		// The line drawn after [COM] holds [1P], so the standings are drawn in finishing order.
		Assert.Contains("[1P]", GUI.lastFrame.SkipWhile(l => !l.Contains("[COM]")).Skip(1).First());
		Assert.True(((Camera)ship.cameraRef).GetComponent<TrackingCamera>().flyOverMode);

		// Its AIControl drives the ship on.
		Vector3 at = ship.transform.position;
		Run.Commands("wait 2");
		Assert.True((ship.transform.position - at).magnitude > 100);
		Run.Commands("wait 4.5");
		Assert.True(Run.Drew("[Blimp Cam]"));
		Run.Commands("wait 0.6");
		Assert.Equal("AlphacrossIndex", Application.loadedLevelName);
		NoExceptions();
	}

	[Fact]
	public void PauseStopsTheRaceAndYesReturnsToTheMenuAtNormalSpeed()
	{
		Race();
		Go();
		Run.Commands("hold Pause", "wait 0.02", "release Pause", "wait 0.5");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Run.Drew("[pause]"));
		// No is lit when the pause menu opens, so one Right is needed to reach Yes.
		Assert.True(Run.Drew("[noLit]"));
		Run.Commands("axis HorizontalMenuControl 1", "wait 0.1", "axis HorizontalMenuControl 0", "wait 0.1");
		Assert.True(Run.Drew("[yesLit]"));
		Run.Commands("hold MenuSelect", "wait 0.02", "release MenuSelect", "wait 0.1");
		Assert.Equal("AlphacrossIndex", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
		// Leaving through Yes restores the time scale to 1 and the fixed step to 0.02 s.
		Assert.Equal(0.02f, Time.fixedDeltaTime);
	}

	[Fact]
	public void AShipOffTheTrackOrOnRespawnIsPutBackAtTheSpawnPoint()
	{
		Race();
		Go();
		var ship = Player();
		Run.Commands("axis Vertical1 -1", "wait 1", "axis Vertical1 0", "hold Respawn1", "wait 0.1", "release Respawn1");
		Near(Spawn.position, ship.transform.position);

		// A ship placed at z = -200 is still there after 2.5 s and back at the spawn point by 3.2
		// s.
		ship.transform.position = new Vector3(0, 2, -200);
		Run.Commands("wait 2.5");
		Assert.Equal(-200, ship.transform.position.z, 1);
		Run.Commands("wait 0.7");
		Near(Spawn.position, ship.transform.position);
		NoExceptions();
	}

	[Fact]
	public void OnlyTheNextCheckpointCountsAndTheRaceEndsAtTotalLaps()
	{
		Race(laps: 3);
		Run.Commands("wait 0.1");
		var ship = Player();
		var watcher = Watcher;
		// The next checkpoint is 0, so passing 2 or 1 leaves it at 0. Passing 0 moves it to 1, and
		// a second 0 then changes nothing.
		watcher.updateRacerPos(0, 2);
		watcher.updateRacerPos(0, 1);
		Assert.Equal(0, (int)((UnityScript.Lang.Array)watcher.racers[0])[1]);
		watcher.updateRacerPos(0, 0);
		watcher.updateRacerPos(0, 0);
		Assert.Equal(1, (int)((UnityScript.Lang.Array)watcher.racers[0])[1]);

		// Checkpoints 1 to 3 finish lap 1, so four checkpoints, 0 to 3, make a lap. A second round
		// of 0 to 3 brings the final lap of 3. In the third round the race ends only when
		// checkpoint 3 is passed.
		for (int c = 1; c < 4; c++) watcher.updateRacerPos(0, c);
		Assert.Equal(1, Laps(0));
		Assert.Equal(2, (int)ship.lapNumber);
		Assert.True(ship.newLapThisFrame && !ship.finalLap);
		for (int c = 0; c < 4; c++) watcher.updateRacerPos(0, c);
		Assert.True(ship.finalLap);
		for (int c = 0; c < 3; c++) watcher.updateRacerPos(0, c);
		Assert.False(ship.raceOver);
		watcher.updateRacerPos(0, 3);
		Assert.True(ship.raceOver);
		Assert.Equal(3, Laps(0));
		Assert.Equal(1, (int)Field(watcher, "playersFinished"));
	}

	[Fact]
	public void RanksFollowLapsThenCheckpointsThenDistanceAndTheCatchUpSpeedsUpThoseBehind()
	{
		Race(computers: 2);
		Run.Commands("wait 0.1");
		var watcher = Watcher;
		var player = Player();
		var coms = Computers;
		// Replaces a racer's entry with its completed laps and next checkpoint.
		void Set(int id, int laps, int next) => watcher.racers[id] = new UnityScript.Lang.Array(laps, next);

		// The player and the first computer are level; the computer is nearer checkpoint 0.
		Set(0, 1, 0); Set(1, 1, 0); Set(2, 0, 3);
		watcher.updateRanking();
		Assert.Equal(new[] { 2, 1, 3 }, new[] { player.rank, coms[0].rank, coms[1].rank });
		Assert.Equal(90, coms[0].maxSpeedWithoutBoost);
		Assert.Equal(105, coms[1].maxSpeedWithoutBoost);

		// Moved to x = 150, the player is now nearer checkpoint 0 than the first computer. The
		// second computer, at 1 lap with next checkpoint 1, leads. The first computer drops to
		// last and takes the 105.
		player.transform.position = new Vector3(150, 2, 0);
		Set(2, 1, 1);
		watcher.updateRanking();
		Assert.Equal(new[] { 2, 3, 1 }, new[] { player.rank, coms[0].rank, coms[1].rank });
		Assert.Equal(105, coms[0].maxSpeedWithoutBoost);
		Assert.Equal(90, coms[1].maxSpeedWithoutBoost);

		// The last passes the player, never level with the racer next to it by id: the next frame ranks it.
		Set(0, 0, 3); Set(1, 2, 2); Set(2, 0, 2);
		watcher.updateRanking();
		// By its entries the second computer, at 1 lap, now leads the player, who has 0. After one
		// frame the ranks read player 3, first computer 1 (2 laps), second computer 2.
		Set(2, 1, 0);
		Run.Commands("wait 0.02");
		Assert.Equal(new[] { 3, 1, 2 }, new[] { player.rank, coms[0].rank, coms[1].rank });
	}

	[Fact]
	public void EachPlayerGetsAQuarterOrHalfOfTheScreenAndTheBlimpFillsTheFourth()
	{
		// Camera rects are viewport fractions measured from the bottom left, so y = 0.5 is the top
		// half. The quarters run top left, top right, bottom left, bottom right.
		var quarters = new[] { new Rect(0, 0.5f, 0.5f, 0.5f), new Rect(0.5f, 0.5f, 0.5f, 0.5f), new Rect(0, 0, 0.5f, 0.5f), new Rect(0.5f, 0, 0.5f, 0.5f) };
		var expected = new[]
		{
			new[] { new Rect(0, 0, 1, 1) },
			new[] { new Rect(0, 0, 0.5f, 1), new Rect(0.5f, 0, 0.5f, 1) },
			quarters.Take(3).ToArray(),
			quarters,
		};
		for (int players = 1; players <= 4; players++)
		{
			Race(players, computers: 0);
			Run.Commands("wait 1.1", "hold Enter", "wait 0.1", "release Enter");
			for (int id = 0; id < players; id++)
			{
				Assert.Equal(expected[players - 1][id], ((Camera)Player(id).cameraRef).rect);
				Assert.Equal("Horizontal" + (id + 1), Player(id).horizontalControl);
			}
			// The blimp is the tracking camera without a ship. It exists only with three players,
			// where it fills the fourth quarter.
			var blimp = All<TrackingCamera>().Where(c => c.shipTarget == null).ToArray();
			Assert.Equal(players == 3 ? 1 : 0, blimp.Length);
			if (players == 3) Assert.Equal(quarters[3], blimp[0].camera.rect);
		}
	}

	[Fact]
	public void PausedTimeStaysStoppedUntilResumed()
	{
		Race();
		Go();
		var ship = Player();
		Run.Commands("axis Vertical1 -1", "wait 0.5", "hold Pause", "wait 0.02", "release Pause", "wait 0.1");
		float time = Time.time;
		Vector3 at = ship.transform.position;
		Run.Commands("wait 3");
		Assert.Equal(time, Time.time);
		Assert.Equal(at, ship.transform.position);
		// No is lit by default, so selecting at once resumes the race. Time then moves on again
		// and the ship, still at full throttle, travels along +x.
		Run.Commands("hold MenuSelect", "wait 0.02", "release MenuSelect", "wait 0.5");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Time.time > time + 0.4f);
		Assert.True(ship.transform.position.x > at.x + 5);
	}
}
