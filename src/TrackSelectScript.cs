/*
 * Menu where the player picks a track, the number of AI racers and the AI difficulty. On START
 * RACE it writes these choices to the shared DataUpdater on the Storage-tagged object and loads
 * the Controls scene. tracks, TrackPics and trackLaps are read as parallel arrays indexed by
 * currentTrack, so they need matching lengths.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class TrackSelectScript : MonoBehaviour {

	private GameObject storagePoint;
	public GUISkin racerSkin;
	public string[] tracks;
	public Texture2D[] TrackPics;
	public int[] trackLaps;
	public string[] difficulties;

	
	/// <summary>
	/// Index into tracks, TrackPics and trackLaps; the Prev and Next buttons keep it within 0 to
	/// tracks.Length-1.
	/// </summary>
	private int currentTrack = 0;
	private int computerPlayers = 5;
	private int numberOfLaps = 3;
	private int currentDifficulty = 1;
	public int MAX_LAPS = 10;
	

	
	
	public void Start () {
		storagePoint = GameObject.FindGameObjectsWithTag("Storage")[0];
	}
	

	
	public void OnGUI () {
		
		GUI.skin = racerSkin;
		GUI.Label(new Rect((Screen.width / 2) - 130, 30, 300, 40),"Select your Track");
		GUI.Label(new Rect(Screen.width / 2 - 150, 60, 300, 40), tracks[currentTrack]);
		
		if(GUI.Button(new Rect(200,180,100,70),"{ Prev")){
			// Wraps around, so with three tracks, Prev at index 0 moves to index 2.
			if(currentTrack > 0){
				currentTrack = currentTrack -1;
			
			}else if(currentTrack == 0){
				currentTrack = tracks.Length-1;
			}
		}
		
		if(GUI.Button(new Rect(Screen.width  - 300,180,100,70),"Next }")){
			if(currentTrack < tracks.Length-1){
				currentTrack = currentTrack +1;
			
			}else if(currentTrack == tracks.Length-1){
				currentTrack = 0;
			}
		}
		
		GUI.Label(new Rect(Screen.width/2 - 319, 60, 641, 426), TrackPics[currentTrack]);
		
		
		
		GUI.Label(new Rect(200,Screen.height - 100, 300,40), "Number of AI Racers:");
		if(GUI.Button(new Rect(450,Screen.height - 110,40,40), "-")){
			// These two buttons keep computerPlayers within 0 to 12.
			if(computerPlayers > 0){
				computerPlayers = computerPlayers - 1;
			}
		}
		
		GUI.Label(new Rect(512,Screen.height - 102,40,40), computerPlayers.ToString());
		if(GUI.Button(new Rect(550,Screen.height - 110,40,40), "+")){
			if(computerPlayers < 12){
				computerPlayers = computerPlayers + 1;
			}
		}
		
		GUI.Label(new Rect(200,Screen.height - 50,300,40), "AI Difficulty:");
		if(GUI.Button(new Rect(450,Screen.height - 60,40,40), "-")){
			// Kept within 0 to difficulties.Length-1; the name at this index is shown and is also
			// the value stored.
			if(currentDifficulty > 0){
				currentDifficulty = currentDifficulty - 1;
			}
		}
		
		
		GUI.Label(new Rect(512,Screen.height - 52,200,40), difficulties[currentDifficulty]);
		
		if(GUI.Button(new Rect(630,Screen.height - 60,40,40), "+")){
			if(currentDifficulty < difficulties.Length-1){
				currentDifficulty = currentDifficulty + 1;
			}
		}
		
		
		
		
		// The "label" style makes the button draw as plain text, and its position comes from this
		// object's camera rather than Screen.
		if(GUI.Button(new Rect(camera.pixelWidth - 200,camera.pixelHeight - 60,150,40), "START RACE", "label")){
			DataUpdater storage = storagePoint.GetComponent<DataUpdater>();
			storage.computers = computerPlayers;
			// The lap count is taken per track from trackLaps.
			storage.numberOfLaps = trackLaps[currentTrack];
			storage.difficulty = difficulties[currentDifficulty];
			storage.track = tracks[currentTrack];
			Camera.main.SendMessage("fadeOut");
			StartCoroutine(wait());
			Application.LoadLevel("Controls");
		
		}
		
		
	
	}
	
	public IEnumerator wait() {
    yield return new WaitForSeconds(4);
	}
	
}
