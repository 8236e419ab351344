/*
 * Runs the race start as a coroutine: it disables every ShiftShipControl3 and waits for Pause or
 * Enter. It then turns off fly-over mode on each player's TrackingCamera and shows a 3-2-1-Go
 * countdown on the attached GUIText while the audio plays. Finally it enables player controls, AI
 * on non-player objects, pausing and timers.
 */
using UnityEngine;
using System.Collections;

public class Game : MonoBehaviour {

public Font readySetGoFont;
public Font pressStartFont;
public GameObject pauseMenu;
public AudioSource xmasSounds;

public IEnumerator Start () {
	// Disabled first so no ship reacts during the one-second wait and the prompt.
	Object[] players = FindObjectsOfType(typeof(ShiftShipControl3));
	foreach(Object shift in players){
		(shift as ShiftShipControl3).enabled = false;
	}
	yield return new WaitForSeconds(1);
	guiText.pixelOffset = new Vector2(-550, 80);
	guiText.alignment = TextAlignment.Center;	
	guiText.font = pressStartFont;
	guiText.text = "Press Start or Enter";
	// Polled once per frame; holding either button continues.
	while(!Input.GetButton("Pause") && !Input.GetButton("Enter")){
		yield return null;
	}	
	guiText.font = readySetGoFont;
	players = FindObjectsOfType(typeof(ShiftShipControl3));
	foreach(Object shift in players){
		(shift as ShiftShipControl3).cameraRef.GetComponent<TrackingCamera>().flyOverMode = false;
	}
	// With zero players no branch matches and the prompt's offset is kept.
	if (players.Length == 1) guiText.pixelOffset = new Vector2(-80, 100);
	else if (players.Length == 2) guiText.pixelOffset = new Vector2(-90, 80);
	else if (players.Length > 2) guiText.pixelOffset = new Vector2(-90, 80);
		
	xmasSounds.Play();
	
	guiText.text = "3";
	yield return new WaitForSeconds(1.3f);
	guiText.text = "2";
	yield return new WaitForSeconds(1.2f);
	guiText.text = "1";
	yield return new WaitForSeconds(1.3f);
	guiText.text = "Go";
	foreach(Object shift in players){
		(shift as ShiftShipControl3).enabled = true;
	}
	Object[] enemies = FindObjectsOfType(typeof(AIControl));
	foreach(Object behav in enemies){
		AIControl playerTest = behav as AIControl;
		// Objects that also carry ShiftShipControl3 keep their AIControl as it was.
		if (!playerTest.transform.GetComponent<ShiftShipControl3>()){
			playerTest.enabled = true;
		}
	}
	pauseMenu.GetComponent<PauseMenu>().canPause = true;
	Object[] timers = FindObjectsOfType(typeof(timer));
	foreach(Object timerTest in timers){
		(timerTest as timer).enabled = true;
	}
	yield return new WaitForSeconds(.75f);
	guiText.text = "";
}

public void Main () {}
}
