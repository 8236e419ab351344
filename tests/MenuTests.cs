// The intro, the menus, the setup screens and the high scores, run through the example's scenes.
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	// The main menu's controls, a letter each: Up, Down, Left, Right, Select; each let go after.
	static void Menu(string keys)
	{
		foreach (char k in keys)
		{
			string press = k switch
			{
				'U' => "axis VerticalMenuControl 1", 'D' => "axis VerticalMenuControl -1",
				'L' => "axis HorizontalMenuControl -1", 'R' => "axis HorizontalMenuControl 1", _ => "hold MenuSelect",
			};
			// An axis is let go by putting 0 in place of its last word, so "axis
			// VerticalMenuControl 1" becomes "axis VerticalMenuControl 0". Select is held, so it
			// is released instead. The 0.1 s waits let the menu see each press and release as
			// separate frames.
			string letGo = k == 'S' ? "release MenuSelect" : press.Substring(0, press.LastIndexOf(' ')) + " 0";
			Run.Commands(press, "wait 0.1", letGo, "wait 0.1");
		}
	}

	// Clicks a GUI point, then lets a frame draw what it changed.
	static void Click(params string[] points)
	{
		// Each click waits 0.05 s, so several points in one call are handled one after another,
		// each on its own frame.
		foreach (var p in points) Run.Commands("click " + p, "wait 0.05");
	}

	/// <summary>
	/// Takes the first object tagged Storage. After a scene change this may be a different object
	/// from the one read earlier.
	/// </summary>
	static DataUpdater Storage => GameObject.FindGameObjectsWithTag("Storage")[0].GetComponent<DataUpdater>();

	static float FadeAlpha()
	{
		// The first drawn line marked [fade] holds the overlay. Its alpha, when present, is the
		// number after the last space, read with the invariant culture. A line without "alpha"
		// counts as fully opaque, 1.
		string fade = GUI.lastFrame.First(l => l.Contains("[fade]"));
		return fade.Contains("alpha") ? float.Parse(fade.Substring(fade.LastIndexOf(' ')), CultureInfo.InvariantCulture) : 1;
	}

	[Fact]
	public void IntroFadesInShowsTheLogoAndOpensTheMainMenu()
	{
		Run.Start(Scenes.Intro);
		Run.Commands("wait 1");
		Assert.True(Run.Drew("texture (-128, 144, 1280, 480) [logo]"));
		// The overlay's alpha falls from about 0.7 at 1 s to 0 by 4.9 s. It rises again to about
		// 0.3 at 5.5 s, and by 6.1 s the main menu scene has loaded.
		Assert.InRange(FadeAlpha(), 0.65f, 0.75f);
		Run.Commands("wait 3.9");
		Assert.Equal(0, FadeAlpha());
		Run.Commands("wait 0.6");
		Assert.InRange(FadeAlpha(), 0.25f, 0.35f);
		Run.Commands("wait 0.6");
		Assert.Equal("AlphacrossIndex", Application.loadedLevelName);
	}

	[Fact]
	public void SinglePlayerWritesTheStorageAndLoadsTheTrack()
	{
		Run.Start("AlphacrossIndex");
		Menu("U");
		// Up from the default button lights Multiplayer, while Single Player is still drawn unlit.
		Assert.True(Run.Drew("[menuMultiplayerLit]"));
		Assert.True(Run.Drew("texture (324, 300, 311.3, 130.7) [menuSinglePlayer]")); // scaled as the other buttons
		Menu("DS");
		// track, computers up to 8, difficulty; down from Next wraps to the top, up from Back skips Next
		Menu("RDRRRRDRDD");
		Assert.True(Run.Drew("[menuTrackSelectLit]"));
		Menu("UU");
		Assert.True(Run.Drew("[menuDifficultyLit]"));
		// ") 8" matches text drawn right after a rectangle, so this finds the computer count,
		// difficulty and track as drawn values.
		Assert.True(Run.Drew(") 8") && Run.Drew(") hard") && Run.Drew(") NeptunesWake"));
		Menu("DS");
		Assert.True(Run.Drew("[racer2]") && Run.Drew("[P1]"));
		Menu("RS");
		Menu("R");
		Assert.True(Run.Drew("[hint2]"));
		Menu("DS");
		Assert.Equal("NeptunesWake", Application.loadedLevelName);
		var s = Storage;
		// All six Storage values are compared in a single tuple, so the failure message shows
		// every field together.
		Assert.Equal((1, 8, "PlayerShip3", 2, "NeptunesWake", "hard"), (s.players, s.computers, s.prefab1.name, s.numberOfLaps, s.track, s.difficulty));
		Assert.Equal("ComputerShip1", s.comPreFab1.name);
	}

	[Fact]
	public void MultiplayerTakesTwoToFourPlayersAndOnePickEach()
	{
		Run.Start("AlphacrossIndex");
		// Up and Select open Multiplayer. Down reaches the player count and three Rights raise it
		// to 4. Three Lefts from 4 stop at 2, which is the floor, and the Right in the next step
		// brings it back to 3.
		Menu("USDRRR");
		Assert.True(Run.Drew("[menuPlayerSelectLit]") && Run.Drew(") 4"));
		Menu("LLL");
		Assert.True(Run.Drew(") 2"));
		Menu("RDDDS");
		Assert.True(Run.Drew("[P1]"));
		Menu("SRS");
		Assert.True(Run.Drew("[P3]"));
		// Back takes back player 2's pick
		Menu("DRS");
		Assert.True(Run.Drew("[P2]"));
		Menu("SLS");
		Assert.True(Run.Drew("[hintsAndTipsTexture]"));
		Menu("DS");
		var s = Storage;
		// Player 1 picked PlayerShip2. Player 2's first pick was taken back, and the second pick
		// was PlayerShip2 again. Player 3 kept PlayerShip1.
		Assert.Equal((3, "PlayerShip2", "PlayerShip2", "PlayerShip1", 3), (s.players, s.prefab1.name, s.prefab2.name, s.prefab3.name, s.numberOfLaps));
		Assert.Equal("Alphacross", Application.loadedLevelName);
	}

	[Fact]
	public void ExitQuitsThroughTheGameController()
	{
		Run.Start("AlphacrossIndex");
		Menu("D");
		Assert.True(Run.Drew("[menuExitLit]"));
		Menu("S");
		// Selecting Exit only sets the engine's quit request, so the test run goes on afterwards.
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void ClassicNewGamePicksRacerTrackAndControls()
	{
		Run.Start("Index");
		// The mouse messages are sent straight to the NewGame object rather than produced by
		// moving a pointer. The green channel of its text colour drops to 0.920 while hovered, and
		// the "show" output reports NewGame as playing.
		Run.Commands("send NewGame OnMouseEnter", "wait 0.05");
		Assert.True(Run.Drew("guitext NewGame \"New Game\" RGBA(1.000, 0.920"));
		Assert.Contains("playing: NewGame", Run.Commands("show"));
		Run.Commands("send NewGame OnMouseExit", "wait 0.05");
		Assert.True(Run.Drew("guitext NewGame \"New Game\" RGBA(1.000, 1.000"));
		Run.Commands("send NewGame OnMouseDown", "wait 0.05");
		Assert.True(Run.Drew("Select your racer"));
		Click("250 200");
		Assert.True(Run.Drew("Racer 4"));
		// One click at the left arrow goes from the first racer back round to Racer 4. Two clicks
		// at the right arrow go on from 4 through 1 to Racer 2, so the selection wraps both ways.
		Click("790 200", "790 200");
		Assert.True(Run.Drew("Racer 2"));
		Click("830 715");
		Assert.Equal("SelectTrack", Application.loadedLevelName);
		Assert.Equal("PlayerShip2", Storage.prefab1.name);
		Click("770 200");
		Assert.True(Run.Drew("NeptunesWake") && Run.Drew("[NeptunesWake]"));
		// Eight clicks raise the computer count to 12, and the next click sets the difficulty to
		// hard.
		for (int i = 0; i < 8; i++) Click("570 678");
		Click("650 728");
		Assert.True(Run.Drew(") 12") && Run.Drew(") hard"));
		Click("830 715");
		Assert.Equal("Controls", Application.loadedLevelName);
		var s = Storage;
		Assert.Equal((12, 2, "NeptunesWake", "hard"), (s.computers, s.numberOfLaps, s.track, s.difficulty));
		Click("830 715");
		Assert.Equal("NeptunesWake", Application.loadedLevelName);
	}

	[Fact]
	public void ClassicMultiplayerAsksEachPlayerForARacer()
	{
		Run.Start("Index");
		var first = Storage;
		Run.Commands("send Multiplayer OnMouseDown", "wait 0.05");
		Click("770 728");
		Assert.Equal("Index", Application.loadedLevelName);
		// After Back reloads Index, the Storage read before it converts to false, so it no longer
		// exists.
		Assert.False(first);
		Run.Commands("send Multiplayer OnMouseDown", "wait 0.05");
		// Three clicks raise the player count to 4, as drawn. The click at 360 210 lowers it to 3,
		// and 900 728 moves on to the racer picks.
		Click("660 210", "660 210", "660 210");
		Assert.True(Run.Drew(") 4"));
		Click("360 210", "900 728");
		Assert.True(Run.Drew("Player 1 - Select your racer"));
		Click("830 715");
		Assert.True(Run.Drew("Player 2 - Select your racer"));
		// Players 2 and 3 each confirm the racer shown, so player 3 keeps the default PlayerShip1.
		Click("830 715", "830 715");
		Assert.Equal("SelectTrack", Application.loadedLevelName);
		Assert.Equal(3, Storage.players);
		Assert.Equal("PlayerShip1", Storage.prefab3.name);
	}

	[Fact]
	public void HighScoresAreEnteredSavedAndShown()
	{
		// an entry saved by an earlier run, then a new run on the table
		Run.Start("HighScore");
		PlayerPrefs.SetString("HighScore Name 0", "Cy");
		PlayerPrefs.SetFloat("HighScore Score 0", 90);
		Run.Start("HighScore", keepPrefs: true);
		// The Enter typed before any name is ignored. The "x" is removed again by the backspace,
		// so the name is "Ann".
		Run.Commands("send HighscoreTable EnterHighScore 70", @"type \n", "type Ann", "type x", @"type \b", "wait 0.05");
		// the empty Enter was ignored and nothing is saved before the name's Enter
		Assert.True(Run.Drew("\"Ann"));
		Assert.Equal("Cy", PlayerPrefs.GetString("HighScore Name 0"));
		Run.Commands(@"type \n");
		Assert.Equal(("Ann", 70f, "Cy"), (PlayerPrefs.GetString("HighScore Name 0"), PlayerPrefs.GetFloat("HighScore Score 0"), PlayerPrefs.GetString("HighScore Name 1")));
		// still there after a restart; any key returns to Index
		Run.Start("Index", keepPrefs: true);
		Run.Commands("send HighScores OnMouseDown", "wait 0.05");
		// The table text is matched as drawn, with its tab and newlines escaped.
		Assert.True(Run.Drew("\"Ann\\t1:10.0\\nCy\\t1:30.0\\nEmpty"));
		Run.Commands("hold Space", "wait 0.05");
		Assert.Equal("Index", Application.loadedLevelName);
	}
}
