/*
 * Persists across scene loads and drives scene changes: after startup it hides the cursor, fades
 * the main camera and loads AlphacrossIndex. CompletedRace removes the stored DataUpdater, waits,
 * restores timing and returns there. The other methods load menu scenes or quit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

	public class GameController : MonoBehaviour {
	private float startRaceTime = 0.0f;
	private GameObject storagePoint;
	public GUISkin guiSkin;
	private bool raceOver = false;

	public IEnumerator Start () {
		Screen.showCursor = false;
		// Keeps this object alive so its coroutines continue after LoadLevel.
		DontDestroyOnLoad (this);
		yield return new WaitForSeconds(5);
		Camera.main.SendMessage("fadeOut");
		yield return new WaitForSeconds(1);
		Application.LoadLevel("AlphacrossIndex");
	}

	public void OnGUI () {

	}

	public IEnumerator CompletedRace () {
		yield return null;
		raceOver = true;
		if (GameObject.FindGameObjectsWithTag("Storage")[0].GetComponent<DataUpdater>()) GameObject.FindGameObjectsWithTag("Storage")[0].GetComponent<DataUpdater>().DestroySelf();
		// The seven-second delay is skipped when the game is paused or no Pause-tagged object
		// exists.
		if (GameObject.FindGameObjectsWithTag("Pause").Length > 0 && GameObject.FindGameObjectsWithTag("Pause")[0].GetComponent<PauseMenu>().gamePaused == false){
			yield return new WaitForSeconds(7);
		}
		raceOver = false;
		// Restored before loading so the next scene runs at normal speed and physics step.
		Time.timeScale = 1.0f;
		Time.fixedDeltaTime = 0.02f;
		Application.LoadLevel("AlphacrossIndex");
		yield return null;
	}
	
	public IEnumerator DisplayHighscore () {
		Application.LoadLevel("HighScore");
		
		// wait until the key is released
		while (Input.anyKey)	{
			yield return null;
		}
		
		// wait until we are ready to go back to the main menu
		while (!Input.anyKey)	{
			yield return null;
		}
		Application.LoadLevel("Index");
	}
	
	public void Quit () {
		Application.Quit();
	}
	
	public void NewGame () {
		Application.LoadLevel("SelectPlayer");
	}

	public void MultiPlayer () {
		Application.LoadLevel("NumberOfPlayers");
	}
}
