// Helpers shared by the tests: a run of the example host with its own PlayerPrefs file, and the
// drawing of the last frame. The engine stand-in is one global loop, so tests run one at a time.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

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

	public static string Drawn => string.Join("\n", GUI.lastFrame);
	public static bool Drew(string text) => GUI.lastFrame.Any(l => l.Contains(text));
}
