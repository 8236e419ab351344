// Helpers shared by the tests: a run of the example host with its own PlayerPrefs file, a race in a
// track scene, and the drawing of the last frame. The engine stand-in is one global loop, so tests
// run one at a time.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Run
{
	// Starts a new run in the named scene, with an empty PlayerPrefs file of its own.
	public static void Start(string scene, bool keepPrefs = false)
	{
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-tests.PlayerPrefs.txt");
		if (!keepPrefs) File.Delete(PlayerPrefs.path);
		Program.Start(scene);
	}

	// Runs the example's commands, one a line, and returns what they printed.
	public static string Commands(params string[] lines)
	{
		var output = new StringWriter();
		foreach (var line in lines) Program.Execute(line, output);
		return output.ToString();
	}

	// A race started in the track scene, its Storage set as the menus would.
	public static DataUpdater Race(int players = 1, int computers = 1, int laps = 2, string track = "Alphacross")
	{
		Start(track);
		var storage = GameObject.FindGameObjectsWithTag("Storage")[0].GetComponent<DataUpdater>();
		storage.players = players;
		storage.computers = computers;
		storage.numberOfLaps = laps;
		if (players > 1) storage.prefab2 = Ships.Player("PlayerShip2");
		if (players > 2) storage.prefab3 = Ships.Player("PlayerShip3");
		if (players > 3) storage.prefab4 = Ships.Player("PlayerShip4");
		return storage;
	}

	// Enter at the prompt, then the countdown to Go.
	public static void Go() => Commands("wait 1.1", "hold Enter", "wait 0.1", "release Enter", "wait 4");

	public static T[] All<T>() where T : Component => Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
	public static ShiftShipControl3 Player(int id = 0) => All<ShiftShipControl3>().First(s => (int)s.shipID == id);
	public static AIControl[] Computers => All<AIControl>().Where(a => a.tag == "AI").OrderBy(a => (int)a.shipID).ToArray();

	public static void Near(Vector3 want, Vector3 got, float within = 0.1f) => Assert.True((want - got).magnitude < within, got + " is not near " + want);

	public static string Drawn => string.Join("\n", GUI.lastFrame);
	public static bool Drew(string text) => GUI.lastFrame.Any(l => l.Contains(text));
}

// The loop logs a script's exception to standard error and goes on: a test of this kind keeps it to be checked.
public abstract class LoggedTest : IDisposable
{
	readonly TextWriter stderr = Console.Error;
	readonly StringWriter errors = new StringWriter();
	protected LoggedTest() => Console.SetError(errors);
	public void Dispose() => Console.SetError(stderr);
	protected void NoExceptions() => Assert.DoesNotContain("Exception", errors.ToString());
}
