using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Entry {
	public float score = 0;
	public string name = "";
}

public class HighscoreTable : MonoBehaviour {
	private ArrayList entries = new ArrayList();
	
	// this is the slots where you can store one highscore entry
	public int maxEntryCount = 10;
	public int maxNameLength = 10;
	
	public void Awake () {
		LoadEntries();
		SetupHighscoreTableText();
	}
	
	public IEnumerator EnterHighScore (float score) {
		SetupHighscoreTableText();
		// put in and check if it has to be saved
		int index = InsertEntry (score);
		// -1 means the time did not place in the table, so no name is asked for.
		if (index == -1) yield break;
		
		// The previous name is offered as a starting value.
		string name = PlayerPrefs.GetString("LastHighscoreName");
			
		while (true) {
			foreach (char c in Input.inputString) {
					if (c == "\b"[0]){
						if (name.Length != 0)
							name = name.Substring(0, name.Length - 1);
					}
					else {
						// Enter with an empty name is ignored, so a saved entry always has a name.
						if (c == "\n"[0]){
							if (name.Length != 0) {
								ChangeName(index, name);
								SaveEntries();
								PlayerPrefs.SetString("LastHighscoreName", name);
								yield break;
							}
						}
						else name += c;
					}
				}   
											
		    // Typed text is cut to maxNameLength every frame.
		    if (name.Length > maxNameLength) name = name.Substring(0, maxNameLength);
		    string decoratedName = name;
		    float cursorBlink = Mathf.Repeat(Time.time, 1);
		    // A trailing dot blinks for half of each second as a cursor.
		    if (cursorBlink > 0.5f) decoratedName = name +".";
		    else decoratedName = name;
		    
			ChangeName(index, decoratedName);	
			yield return null;  
			
		}
	}
	
	// this function will insert the entry and return the index it was inserted at
	public int InsertEntry (float score) {
		// add the new entry
		Entry entry = new Entry();
		entry.score = score;

		// put it before the first slower or empty entry
		for (int i = 0; i < entries.Count; i++) {
			Entry other = (Entry)entries[i];
			// Lower times rank higher; a score of 0 marks an empty slot, so the new entry goes in
			// front of it. If no slot qualifies nothing is inserted and IndexOf returns -1.
			if (entry.score < other.score || other.score == 0) {
				entries.Insert(i, entry);
				break;
			}
		}
		
		// make sure the maxEntries constraint is followed
		if (entries.Count > maxEntryCount)
			entries.RemoveRange (maxEntryCount, entries.Count - maxEntryCount);
		
		// update the highscore table text
		SetupHighscoreTableText();
		
		// return the index of the new entry
		return entries.IndexOf(entry);
	}
	
	// change the name of a specific entry and update the table
	public void ChangeName (int index, string name) {
		((Entry)entries[index]).name = name;
		SetupHighscoreTableText();
	}
	
	// load entries from the preferences
	public void LoadEntries () {
		// clear the entries
		entries.Clear();
		
		// load the preferences
		for (int i = 0; i < maxEntryCount; i++) {
			Entry entry = new Entry();
			entry.name = PlayerPrefs.GetString("HighScore Name "+i);
			entry.score = PlayerPrefs.GetFloat("HighScore Score "+i);
			
			// skip empty slots
			if (entry.score != 0.0f) entries.Add(entry);
		}

		//if nothing there, fill list with dummy empty entries to make sure that each entry is writeable
		while (entries.Count < maxEntryCount) {
			Entry entry = new Entry();
			entry.name = "Empty";
			entry.score = 0;
			entries.Add(entry);
		}

		// loaded too many entries?
		if (entries.Count > maxEntryCount)
			entries.RemoveRange (maxEntryCount, entries.Count - maxEntryCount);	
	}
	
	// save entries from the preferences
	public void SaveEntries () {
		for (int i = 0; i < entries.Count; i++) {
			PlayerPrefs.SetString("HighScore Name "+i, ((Entry)entries[i]).name);
			PlayerPrefs.SetFloat("HighScore Score "+i, ((Entry)entries[i]).score);
		}
	}
	
	// refresh the highscore table TextMesh
	public void SetupHighscoreTableText () {
		// refresh the highscore table test
		string text = "";
		
		foreach (Entry entry in entries) {
			text += entry.name + "\t" + FormatScore(entry.score) + "\n";
		}
		
		guiText.text = text;
	}
	
	// wipeout the preferences
	public void WipeoutPrefs () {
		// wipeout the preferences
		for (int i = 0; i < maxEntryCount; i++) {
			PlayerPrefs.SetString("HighScore Name "+i, "");
			PlayerPrefs.SetFloat("HighScore Score "+i, 0.0f);
		}
		
		// refresh
		Awake();
	}
	
	// format a score as a string
	public string FormatScore (float time) {
		int seconds = (int)time;
		int minutes = seconds / 60;	//seconds in a min
		seconds = seconds % 60;				//get remainder
		
		// Tenths of a second: 83.47 gives 1:23.4.
		int fraction = (int)(time * 10);
		fraction = fraction % 10;
 
		string formated = "" + minutes + ":";
		if (seconds < 10) formated += "0" + seconds; else formated += seconds;
		
		formated += "." + fraction;
		
		return formated;
	}
}
