// The example host: does Unity's part of starting the game. It builds the scenes that the scripts
// load by name, runs the stand-in engine's loop, feeds it the commands read from standard input and
// prints what each frame draws.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
	public const float FrameTime = 1f / 60;

	public static void Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : Scenes.Intro);
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) Execute(line, Console.Out);
	}

	// A new run starting in the named scene. Started elsewhere than the intro, it provides the
	// GameController that the intro would have kept, never started.
	public static void Start(string scene)
	{
		Engine.Reset();
		Scenes.Register();
		if (scene != Scenes.Intro)
		{
			var keeper = new GameObject("GameController");
			keeper.AddComponent<GameController>().enabled = false;
			Object.DontDestroyOnLoad(keeper);
		}
		Engine.Load(scene);
	}

	public static void Frames(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds / FrameTime) && !Engine.QuitRequested; i++) Engine.Frame(FrameTime);
	}

	public static void Execute(string line, TextWriter output)
	{
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return;
		string rest = words.Length > 1 ? line.Trim().Substring(words[0].Length).Trim() : "";
		switch (words[0])
		{
			case "wait": Frames(Number(words[1])); break;
			case "hold": Input.SetButton(rest, true); break;
			case "release": Input.SetButton(rest, false); break;
			case "axis": Input.SetAxis(words[1], Number(words[2])); break;
			case "type":
				Input.inputString = rest.Replace("\\n", "\n").Replace("\\b", "\b");
				Frames(FrameTime);
				break;
			case "click":
				GUI.Click(Number(words[1]), Number(words[2]));
				Frames(FrameTime);
				break;
			case "send":
				var target = GameObject.Find(words[1]);
				if (!target) output.WriteLine("no object named " + words[1]);
				else if (words.Length > 3) target.SendMessage(words[2], float.TryParse(words[3], NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : (object)words[3]);
				else target.SendMessage(words[2]);
				break;
			case "show": Show(output); break;
			default: output.WriteLine("unknown command: " + words[0]); break;
		}
	}

	static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

	public static void Show(TextWriter output)
	{
		output.WriteLine("scene " + Application.loadedLevelName + " at " + Time.timeSinceLevelLoad.ToString("0.00", CultureInfo.InvariantCulture) + " s");
		foreach (var drawn in GUI.lastFrame) output.WriteLine("  " + drawn);
		var playing = Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().Where(a => a.isPlaying && a.enabled).Select(a => a.name);
		output.WriteLine("  playing: " + string.Join(", ", playing));
	}
}
