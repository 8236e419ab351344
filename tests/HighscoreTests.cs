// The rules the high-score job rests on, through HighscoreTable on the stand-in's loop.
using System.IO;
using UnityEngine;
using Xunit;

public class HighscoreTests
{
	static HighscoreTable Table(int maxEntryCount, params (string name, float score)[] saved) => Table(maxEntryCount, false, saved);

	/// <summary>
	/// The saved entries are written to the prefs before the scene loads, so the table can find
	/// them when it starts. maxEntryCount is set only after AddComponent returns, and the row
	/// counts asserted below expect it to take effect even so.
	/// </summary>
	static HighscoreTable Table(int maxEntryCount, bool keepPrefs, params (string name, float score)[] saved)
	{
		Run.Start(Scenes.Intro, keepPrefs);
		for (int i = 0; i < saved.Length; i++)
		{
			PlayerPrefs.SetString("HighScore Name " + i, saved[i].name);
			PlayerPrefs.SetFloat("HighScore Score " + i, saved[i].score);
		}
		HighscoreTable table = null;
		Engine.Scenes["Table"] = () =>
		{
			var go = new GameObject("Table");
			go.AddComponent<GUIText>();
			table = go.AddComponent<HighscoreTable>();
			table.maxEntryCount = maxEntryCount;
		};
		Engine.Load("Table");
		return table;
	}

	[Fact]
	public void EntriesAreReadFromPrefsAndEmptySlotsFilled()
	{
		// 70.5 seconds shows as 1:10.5. Bob's score of 0 gives no row, so Cy moves up and the last
		// two of the four rows are Empty.
		var table = Table(4, ("Ann", 70.5f), ("Bob", 0), ("Cy", 90f));
		Assert.Equal("Ann\t1:10.5\nCy\t1:30.0\nEmpty\t0:00.0\nEmpty\t0:00.0\n", table.guiText.text);
	}

	[Fact]
	public void NewTimeGoesBeforeTheFirstSlowerOrEmptySlotAndTheTableIsCut()
	{
		var table = Table(3, ("Ann", 60f), ("Cy", 90f));
		// 75 goes before Cy's 90 at index 1 with an empty name. 95 is slower than every row of the
		// full table, so it gives -1. 10 goes first and pushes Cy off the three rows.
		Assert.Equal(1, table.InsertEntry(75f));
		Assert.Equal("Ann\t1:00.0\n\t1:15.0\nCy\t1:30.0\n", table.guiText.text);
		Assert.Equal(-1, table.InsertEntry(95f));
		Assert.Equal(0, table.InsertEntry(10f));
		Assert.Equal("\t0:10.0\nAnn\t1:00.0\n\t1:15.0\n", table.guiText.text);
	}

	[Fact]
	public void ScoresAreFormattedAsMinutesSecondsAndTenths()
	{
		var table = Table(1);
		// 83.47 gives 1:23.4, so tenths are cut rather than rounded; 600.99 gives 10:00.9, with
		// minutes past 9 shown in full.
		Assert.Equal("1:23.4", table.FormatScore(83.47f));
		Assert.Equal("0:05.0", table.FormatScore(5f));
		Assert.Equal("10:00.9", table.FormatScore(600.99f));
	}

	[Fact]
	public void SavedEntriesAreReadBack()
	{
		var table = Table(3, ("Ann", 60f));
		table.ChangeName(table.InsertEntry(42f), "Dee");
		table.SaveEntries();
		// keepPrefs is true here, so the prefs saved by the first table survive the restart.
		var again = Table(3, true);
		Assert.Equal(table.guiText.text, again.guiText.text);
		Assert.StartsWith("Dee\t0:42.0\nAnn\t1:00.0\n", again.guiText.text);
	}
}
