/*
 * Tracks each racer's laps and next checkpoint, keeps a live ranking, and ends the race once every
 * human player has finished. setUp must run first: it reads the lap count from the Storage
 * object's DataUpdater, orders the checkpoints, slots racers by shipID, then enables per-frame
 * work and ranks once. Update calls checkRanking each frame, which runs the full re-sort in
 * updateRanking only when neighbouring racers are level or out of order. Checkpoint hits arrive
 * through updateRacerPos, which advances the shared racers progress, counts laps, records
 * standings and hands finished players to AI control.
 */
using UnityEngine;

[System.Serializable]
public class RaceWatcher : MonoBehaviour
{
	//Settable Vars
	public int totalLaps = 3;
	/// <summary>
	/// Checkpoint GameObjects ordered by their checkpoint id, so an index here is the value stored
	/// as a racer's next checkpoint.
	/// </summary>
	public UnityScript.Lang.Array checkpoints = new UnityScript.Lang.Array();
	public int totalPoints = 0;
	/// <summary>
	/// Indexed by shipID; each entry is a two-element array read with LAPS and CHECKPOINT, holding
	/// completed laps and the index of the next checkpoint to hit.
	/// </summary>
	public UnityScript.Lang.Array racers = new UnityScript.Lang.Array();
	/// <summary>
	/// GameObjects indexed by shipID, parallel to racers.
	/// </summary>
	public UnityScript.Lang.Array racerReference = new UnityScript.Lang.Array();
	/// <summary>
	/// Entries are [points, shipID] pairs read with POINTS and ID, with first place at index 0.
	/// </summary>
	public UnityScript.Lang.Array rankings = new UnityScript.Lang.Array();
	/// <summary>
	/// Finish labels in finishing order, capped at eight entries.
	/// </summary>
	public UnityScript.Lang.Array standingsArray = new UnityScript.Lang.Array();

	//Constants
	private int LAPS = 0;
	/// <summary>
	/// LAPS and CHECKPOINT index racers entries while POINTS and ID index rankings entries, so the
	/// shared values do not clash.
	/// </summary>
	private int CHECKPOINT = 1;
	private int ID = 1;
	private int POINTS = 0;
	/// <summary>
	/// Stays false until setUp has filled checkpoints and racers, so Update and updateRanking do
	/// nothing before then.
	/// </summary>
	private bool updateReady = false;
	private int playersFinished = 0;
	/// <summary>
	/// Speed bonus given to every AI not currently in first place.
	/// </summary>
	private int catchUpStrength = 15;
	/// <summary>
	/// Baseline max speed per shipID; updateRanking resets to it before adding the bonus, so the
	/// bonus never stacks across re-sorts.
	/// </summary>
	private UnityScript.Lang.Array initialMaxSpeeds = new UnityScript.Lang.Array();
	
	public void  setUp (){
		totalLaps = (int)((dynamic)GameObject.FindGameObjectsWithTag("Storage")[0].GetComponent("DataUpdater")).numberOfLaps;
		// Order matters: getRacers reads checkpoints[0] for player ships, and updateRanking exits
		// unless updateReady is already set.
		getCheckpoints();
		getRacers();
		showStats();
		updateReady = true;
		updateRanking();

	}

	public void  showStats (){}


	public void  Update (){
		if (updateReady){
		checkRanking();}
	}
	    
	//RANKING 1: used every frame to determine which of two racers are furthest in the race (Expensive)
	public void  checkRanking (){
		int fullPoints1;
		int fullPoints2;
		// With a single racer there are no neighbours to compare.
		if (racers.length > 1){
			for (int a=0; a<(rankings.length-1); a++) {
				// Progress score is laps times checkpoint count plus next checkpoint index; with 5
				// checkpoints, lap 2 at checkpoint 3 scores 13.
				// Neighbours in the current ranking, a and a+1, by their racer ids.
				dynamic racer1 = racers[(int)((dynamic)rankings[a])[ID]];
				dynamic racer2 = racers[(int)((dynamic)rankings[a+1])[ID]];
				fullPoints1 = ((racer1[LAPS]*checkpoints.length )+ racer1[CHECKPOINT]);
				fullPoints2 = ((racer2[LAPS]*checkpoints.length )+ racer2[CHECKPOINT]);
				// A racer level with or past the one ranked above it triggers a full re-sort; a tie
				// is settled there by distance to the next checkpoint.
				if (fullPoints1<=fullPoints2){
					updateRanking();
					break;
				}
			}
		}
	}

	//RANKING 2: used when it is apparent that a less expensive, more accurate ranking calling is required (Less Expensive)
	public void  updateRanking (){
		UnityScript.Lang.Array temporaryRank;
		object fullPoints;
		dynamic ship;
		if (updateReady){
			if (racers.length>1){
				// Each racer's score is paired with its shipID so the id survives the sort.
				UnityScript.Lang.Array rankingHolder = new UnityScript.Lang.Array();
				for (int i=0; i<racers.length;i++){
					fullPoints = (((((dynamic)racers[i])[LAPS])*checkpoints.length )+ (((dynamic)racers[i])[CHECKPOINT]));
					rankingHolder.Add(new UnityScript.Lang.Array(new object[]{fullPoints, i}));
				}
				temporaryRank = new UnityScript.Lang.Array();
				// Selection-style sort, descending by score: position j swaps with any later entry
				// that scores higher, or that ties and is at least as close to its next
				// checkpoint. Example: scores 4, 9, 6 end as 9, 6, 4.
				for (int j=0; j<rankingHolder.length; j++){
					temporaryRank = (UnityScript.Lang.Array)rankingHolder[j];
					for (int k=j+1; k<rankingHolder.length;k++){
						if (((dynamic)rankingHolder[k])[POINTS] > (dynamic)temporaryRank[POINTS]){
							rankings[j] = rankingHolder[k];
							temporaryRank = (UnityScript.Lang.Array)rankingHolder[k];
							rankingHolder[k] = rankingHolder[j];
							rankingHolder[j] = temporaryRank;
						}else if (((dynamic)rankingHolder[k])[POINTS] == (dynamic)temporaryRank[POINTS]){
							if (distanceToNextCheckpoint((object)((dynamic)rankingHolder[k])[ID],temporaryRank[ID]) == 1){
								rankings[j] = rankingHolder[k];
								temporaryRank = (UnityScript.Lang.Array)rankingHolder[k];
								rankingHolder[k] = rankingHolder[j];
								rankingHolder[j] = temporaryRank;
								
							}else{
								rankings[j] = rankingHolder[j];
							}
						}else{
							rankings[j] = rankingHolder[j];
						}
					}
					// The last position has no later entries to compare against, so it is written
					// here.
					if (j == rankingHolder.length -1){
						rankings[j] = rankingHolder[j];
					}
				}
				// Ranks are 1-based. AI speed is reset to its baseline and then raised by
				// catchUpStrength unless first, so an AI with base 100 in second place gets 115.
				for (int s=0; s<rankings.length;s++){
					if (((dynamic)racerReference[(int)((dynamic)rankings[s])[ID]]).tag == "Player"){
						ship = ((dynamic)racerReference[(int)((dynamic)rankings[s])[ID]]).GetComponent("ShiftShipControl3");
						ship.rank = (s+1);
					}else{
						ship = ((dynamic)racerReference[(int)((dynamic)rankings[s])[ID]]).GetComponent("AIControl");
						ship.maxSpeedWithoutBoost = (dynamic)initialMaxSpeeds[(int)((dynamic)rankings[s])[ID]];
						ship.rank = (s+1);
						if (ship.rank != 1){
							ship.maxSpeedWithoutBoost = ship.maxSpeedWithoutBoost + catchUpStrength;
						}
					}
				}

			}else{
				((dynamic)racerReference[0]).GetComponent( "ShiftShipControl3").rank = 1;
			}
		}
	}

	// Checks to see which racer is furthest in the race, requires shipIDs
    public int distanceToNextCheckpoint (object shipID1,object shipID2){
		// Both racers are measured against racer one's next checkpoint; squared distances avoid a
		// square root and keep the ordering.
		GameObject beacon = (GameObject)checkpoints[(int)(((dynamic)racers[(int)shipID1])[CHECKPOINT])];
		float racer1Dist = (((dynamic)racerReference[(int)shipID1]).transform.position - beacon.transform.position).sqrMagnitude;
		float racer2Dist = (((dynamic)racerReference[(int)shipID2]).transform.position - beacon.transform.position).sqrMagnitude;
		// Returns 1 when racer one is as close as or closer than racer two, equal distances
		// included.
		if (racer2Dist >= racer1Dist){
			return 1;
		}else{
			return 0;
		}
	}

	public void  getCheckpoints (){
		// For each id from 0 upward the inner loop finds checkpoints with that id, so the list
		// comes out in id order; a checkpoint whose id is not below the total count is never
		// added.
		UnityEngine.GameObject[] checkpointHolder = UnityEngine.GameObject.FindGameObjectsWithTag("Checkpoint");
		for (int i=0;i<checkpointHolder.Length;i++){
			for (int subId=0;subId<checkpointHolder.Length;subId++){
				if (((dynamic)checkpointHolder[subId].GetComponent("checkpoint")).id == i){
					checkpoints.Push(checkpointHolder[subId]);
				}
			}
		}
		
		// Example: 5 checkpoints and 3 laps give 15.
		totalPoints = checkpoints.length * totalLaps;
	}	

	public void  getRacers (){
		UnityScript.Lang.Array racerTransforms = new UnityScript.Lang.Array();
		racerTransforms = new UnityScript.Lang.Array(UnityEngine.GameObject.FindGameObjectsWithTag("Player"));
		racerTransforms = racerTransforms.Concat(UnityEngine.GameObject.FindGameObjectsWithTag("AI"));
		
		// Each pass over i places the racer whose shipID equals i at index i, so the arrays line
		// up by shipID regardless of tag search order.
		for (int i=0;i< racerTransforms.length;i++){
			foreach (GameObject racerTransform in racerTransforms){
				if (racerTransform.tag == "AI"){
					if (((dynamic)racerTransform.GetComponent ("AIControl")).shipID == i){
						if (totalLaps < 0){
							((Behaviour)racerTransform.GetComponent("AIControl")).enabled = true;
						}
						racerReference[i] = racerTransform;
						// Every racer starts on lap 0 heading for checkpoint 0.
						racers[i] = new UnityScript.Lang.Array(new object[]{0,0});
						initialMaxSpeeds[i] = ((dynamic)racerTransform.GetComponent("AIControl")).maxSpeedWithoutBoost;
					}
				}else if (((dynamic)racerTransform.GetComponent("ShiftShipControl3")).shipID == i){
					// Player ships also get checkpoint 0 as their target, lap number 1 for
					// display, and the lap total.
					racerReference[i] = racerTransform;
					racers[i] = new UnityScript.Lang.Array(new object[]{0,0});
					((dynamic)racerReference[i]).GetComponent("ShiftShipControl3").currentCheckpointObject = (dynamic)checkpoints[(int)((dynamic)racers[i])[CHECKPOINT]];
					initialMaxSpeeds[i] = ((dynamic)racerTransform.GetComponent("ShiftShipControl3")).maxSpeedWithoutBoost;
					((dynamic)racerTransform.GetComponent("ShiftShipControl3")).lapNumber = 1;
					((dynamic)racerTransform.GetComponent("ShiftShipControl3")).totalLaps = totalLaps;
				}
			}
		}
	}
	
	//Removes Itself From Execution
	public void DestroySelf()
	{
		// Removes only this component; the GameObject stays.
		Destroy(this);
	}

	//Ends Race
	public void endRace(){
		// Notifies the GameController through SendMessage with "CompletedRace".
		var gc= (GameController)FindObjectOfType(typeof(GameController)); 
		gc.SendMessage("CompletedRace");	
	}

	//Main function that checks stats when a racer has used a checkpoint
	public void updateRacerPos (object shipId,object checkPoint){
		// Only the checkpoint the racer is due at counts, so skipped or repeated triggers are
		// ignored.
		if (((dynamic)racers[(int)shipId])[CHECKPOINT] == (dynamic)checkPoint){
			((dynamic)racers[(int)shipId])[CHECKPOINT] = (dynamic)checkPoint+1;
			// Passing the last checkpoint wraps the target back to 0 and completes a lap.
			if (((dynamic)racers[(int)shipId])[CHECKPOINT] == checkpoints.length){
				((dynamic)racers[(int)shipId])[CHECKPOINT] = 0;
				// Example: with 3 laps, a racer finishing its third lap has 2 recorded laps, so
				// 2+1 matches and it is treated as finished.
				if (((dynamic)racers[(int)shipId])[LAPS]+1 == totalLaps){
					Debug.Log("Winner is: " + shipId);
					((dynamic)racers[(int)shipId])[LAPS] = ((dynamic)racers[(int)shipId])[LAPS]+1;
					if (GameObject.FindGameObjectsWithTag("Storage").Length > 0 && GameObject.FindGameObjectsWithTag("Storage")[0]){
						dynamic storage = GameObject.FindGameObjectsWithTag("Storage")[0].GetComponent("DataUpdater");
						// A ShiftShipControl3 component marks a human player; it is switched off
						// and AIControl takes over the ship, with the GUI hidden and the camera
						// released into fly-over.
						if (((GameObject)racerReference[(int)shipId]).GetComponent("ShiftShipControl3")){
							playersFinished = playersFinished + 1;
							((dynamic)racerReference[(int)shipId]).GetComponent("AIControl").raceOver = true;
							((dynamic)racerReference[(int)shipId]).GetComponent("AIControl").enabled = true;
							((dynamic)racerReference[(int)shipId]).GetComponent("ShiftShipControl3").enabled = false;
							((dynamic)racerReference[(int)shipId]).GetComponent("effects").enabled = false;
							((dynamic)racerReference[(int)shipId]).GetComponent("ShiftShipControl3").raceOver = true;
							((dynamic)racerReference[(int)shipId]).GetComponent("RotatableGuiItem").showGUI = false;
							((dynamic)racerReference[(int)shipId]).GetComponent("ShiftShipControl3").cameraRef.GetComponent("TrackingCamera").flyOverMode = true;
							((dynamic)racerReference[(int)shipId]).GetComponent("ShiftShipControl3").cameraRef.GetComponent("TrackingCamera").target = null;
							// shipIDs 0 to 3 map to labels 1P to 4P.
							if (standingsArray.length < 8){
								if ((int)shipId == 0){
									standingsArray.Add("1P");
								}else if ((int)shipId == 1){
									standingsArray.Add("2P");
								}else if ((int)shipId == 2){
									standingsArray.Add("3P");
								}else if ((int)shipId == 3){
									standingsArray.Add("4P");
								}
							}
						}else{
							if (standingsArray.length < 8){
								standingsArray.Add("COM");
							}
						}
						// The race ends once the count of finished human players matches the
						// players value stored in DataUpdater.
						if (playersFinished == storage.players){
							endRace();
						}
					}else{
						// Without a Storage object every finisher, player or not, is recorded as
						// COM and endRace is not reached from here.
						if (standingsArray.length < 8){
							standingsArray.Add("COM");
						}
					}
				}else{
					((dynamic)racers[(int)shipId])[LAPS] = ((dynamic)racers[(int)shipId])[LAPS]+1;
					// The player's display lap advances and newLapThisFrame is flagged; finalLap
					// is set when completed laps reach totalLaps-1, e.g. after the second of
					// three.
					if (((GameObject)racerReference[(int)shipId]).GetComponent("ShiftShipControl3")){
						if (((dynamic)racerReference[(int)shipId]).GetComponent("ShiftShipControl3").lapNumber != totalLaps){
							((dynamic)racerReference[(int)shipId]).GetComponent("ShiftShipControl3").lapNumber = ((dynamic)racerReference[(int)shipId]).GetComponent("ShiftShipControl3").lapNumber+1;
							((dynamic)racerReference[(int)shipId]).GetComponent("ShiftShipControl3").newLapThisFrame = true;
							if (((dynamic)racers[(int)shipId])[LAPS] == (totalLaps-1)){
								((dynamic)racerReference[(int)shipId]).GetComponent("ShiftShipControl3").finalLap = true;
							}
						}
					}
					Debug.Log("LAP!");
					Debug.Log(((dynamic)racers[(int)shipId])[LAPS]);
				}
				
			}else{
				// showStats has an empty body.
				showStats();
			}
			// Points the player ship at its new target checkpoint, which is index 0 right after a
			// lap.
			if (((GameObject)racerReference[(int)shipId]).GetComponent("ShiftShipControl3")){
				((dynamic)racerReference[(int)shipId]).GetComponent("ShiftShipControl3").currentCheckpointObject = (dynamic)checkpoints[(int)((dynamic)racers[(int)shipId])[CHECKPOINT]];
			}
		}
	}
	public void Main (){}
}
