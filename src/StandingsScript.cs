/*
 * Draws an end-of-race standings panel over a ship's viewport once that ship's race is over and
 * the game is not paused. Start finds the ship control on this object, then the race watcher,
 * shared data store and pause menu by tag. It then sizes the panel from the player count and fills
 * the eight rank slots, and only after that sets the flag that lets OnGUI draw. OnGUI centres the
 * scaled panel in the ship's camera and places one racer badge per standings entry, in rank order.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class StandingsScript : MonoBehaviour {
	private RaceWatcher raceWatcher;
	private ShiftShipControl3 shipControl;
	private DataUpdater storage;
	private PauseMenu pauseMenu;
	
	public Texture2D standingsTexture;
	private Vector2 standingsPos = new Vector2(0,0);
	private int standingsWidth = 1064;
	private int standingsHeight = 1139;
	
	/// <summary>
	/// Rank slot offsets in unscaled panel pixels, indexed by finishing place; standingsSetup fills
	/// them in order from 1st to 8th.
	/// </summary>
	private Array standingsPositions = new Array();
	
	private Vector2 standings1stPos = new Vector2(516,334);
	private Vector2 standings2ndPos = new Vector2(516,426);
	private Vector2 standings3rdPos = new Vector2(516,510);
	private Vector2 standings4thPos = new Vector2(516,590);
	private Vector2 standings5thPos = new Vector2(516,660);
	private Vector2 standings6thPos = new Vector2(516,734);
	private Vector2 standings7thPos = new Vector2(516,808);
	private Vector2 standings8thPos = new Vector2(516,880);
	
	public Texture2D standings1PTex;
	public Texture2D standings2PTex;
	public Texture2D standings3PTex;
	public Texture2D standings4PTex;
	public Texture2D standingsCOMTex;
	
	private float scale = .5f;
	private int racerIDWidth;
	private int racerIDHeight = 64;
	
	private int YOffset;
	private bool updateReady = false;
	
	public void Start(){
		 shipControl = transform.GetComponent("ShiftShipControl3") as ShiftShipControl3;
		 // Each tagged object must exist, since indexing [0] on an empty result throws;
		 // updateReady then stays false and OnGUI draws nothing.
		 raceWatcher = GameObject.FindGameObjectsWithTag("racewatcher")[0].GetComponent("RaceWatcher") as RaceWatcher;
		 storage = GameObject.FindGameObjectsWithTag("Storage")[0].GetComponent("DataUpdater") as DataUpdater;
		 pauseMenu = GameObject.FindGameObjectsWithTag("Pause")[0].GetComponent("PauseMenu") as PauseMenu;
		 determineScale();
		 standingsSetup();
		 updateReady = true;
	
	}
	
	public void determineScale(){
		// One or two players draw the panel at half size, three or more at 0.3.
		if(storage.players<=2){
			scale = .5f;
		
		}else{
			scale = .3f;
		}
		
		if(storage.players<=2){
			YOffset = 150;
		
		}else{
			YOffset = 0;
		}
	
	}
	
	public void standingsSetup(){
		standingsPositions.Add(standings1stPos);
		standingsPositions.Add(standings2ndPos);
		standingsPositions.Add(standings3rdPos);
		standingsPositions.Add(standings4thPos);
		standingsPositions.Add(standings5thPos);
		standingsPositions.Add(standings6thPos);
		standingsPositions.Add(standings7thPos);
		standingsPositions.Add(standings8thPos);
	
	}
	
	public void OnGUI() {
	
	Texture2D racerIDTexture = null;
	if(updateReady && shipControl.raceOver && !pauseMenu.gamePaused){
	// Centres the scaled panel in the ship's camera, shifted by guiPos. Example: an 800-pixel-wide
	// camera, guiPos.x 0 and scale 0.5 give 400 - 532 * 0.5 = 134. standingsHeight / 2 is integer
	// division, so 1139 halves to 569 before scaling.
	standingsPos.x = shipControl.guiPos.x + ((shipControl.cameraRef.pixelWidth/2)-((standingsWidth / 2) * scale));
	standingsPos.y = shipControl.guiPos.y + ((shipControl.cameraRef.pixelHeight/2)-((standingsHeight / 2) * scale));
	
	
	GUI.DrawTexture(new Rect(standingsPos.x,standingsPos.y,standingsWidth * scale,standingsHeight * scale),standingsTexture);
	
	for (int i =0; i< raceWatcher.standingsArray.length; i++){
	
		if(object.Equals(raceWatcher.standingsArray[i], "1P")){
			racerIDTexture = standings1PTex;
			racerIDWidth = 151;
		
		}else if(object.Equals(raceWatcher.standingsArray[i], "2P")){
			racerIDTexture = standings2PTex;
			racerIDWidth = 151;
		
		}else if(object.Equals(raceWatcher.standingsArray[i], "3P")){
			racerIDTexture = standings3PTex;
			racerIDWidth = 170;
		
		}else if(object.Equals(raceWatcher.standingsArray[i], "4P")){
			racerIDTexture = standings4PTex;
			racerIDWidth = 151;
		
		}else if(object.Equals(raceWatcher.standingsArray[i], "COM")){
			racerIDTexture = standingsCOMTex;
			racerIDWidth = 151;
		}
		
		// The slot offset is scaled along with the panel, so 2nd place at (516,426) lands 258 and
		// 213 pixels into a half-size panel.
		GUI.DrawTexture(new Rect(standingsPos.x +(((Vector2)standingsPositions[i]).x * scale),standingsPos.y + (((Vector2)standingsPositions[i]).y * scale),racerIDWidth * scale,racerIDHeight * scale),racerIDTexture);
		
	}
	
	
	
	}
	}
	
	public void Main () {}
}
