using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(Rigidbody))]
public class ShiftShipControl3 : MonoBehaviour
{
	private Vector3 surfaceNormal = Vector3.up;

	public float checkDist = 10; // distance to detect ground

	public Transform vModel; // transform of car model
	private Vector3 vMatrix = Vector3.zero;

	public string horizontalControl = ""; 				//editor Input axis for horizontal movement
	public string verticalControl = "";				//editor Input axis for vertical movement
	public object boostBut;
	public object brakeBut;
	public object respawnBut;
	public object shieldBut;
	public dynamic shipID = null;

	public int rank = 0;
	public GUISkin guiSkin;

	public bool isDead = false;		//if the player is dead or not
	public dynamic cameraRef;
	private object cameraComponent;

	public dynamic trackingCameraComponent;

	public GameObject dust;
	public GameObject boostFlame;
	public GameObject steamSucker;

	public bool raceOver = false;

	public float sForce = 30; // Move Force
	public float rSpeed = 80; // Rotation Speed
	public int minRSpeed = 30; // Min Rotation Speed
	public float rSpeedIncrements = 1; // Rotation Speed Increments from zero to max
	private float currentRSpeed = 0; // current Rotation Speed

	public float brakeTurnMultiplier = 1.1f; // Rotation Speed Multiplier when breaking
	public float tiltAngle = 30; // Max tilt angle

	//Down Force Variables
	public float dForce = 10; // force to keep ship on surface
	public float aeroDynamic = .0006f; // Basically Drag when moving forward
	public float hHeight = 1.5f; // hHeight is the so we don't divide by zero. Must always be less than checkDist.

	public float bPower = 50;
	private float kVal;

	public float antiFloatMultiplier = 3;
	public int brakeDip = 5;

	public int slowPower = 3; // the delta vector return speed when no input is provided

	public int minHealthToBoost = 25;
	private float boostCost = 2;  //how fast boost should reduce health 
	public float maxSpeedWithoutBoost = 120; // max speed w/o boost
	public float maxSpeedWithBoost = 180;
	public float boostMultiplyer = 2.0f;  // how much to multiple speed 
	public float boostMultiplyerAfterBoost = 2.0f;
	public float soundBarrierBreak = 180;

	// Speed Based Camera Movement Variables
	public int FOVIncreaseSpeed = 10;
	public int FOVDecreaseSpeed = 10;
	public int FOVRestoreSpeed = 15;
	public int minFOV = 50;
	public int defaultFOV = 60;
	public int maxFOV = 100;

	public object predictedPos = null;
	private dynamic shipHealthSystem = null; //healthSystem script reference

	private dynamic totalPlayers;
	public Font positionsFont;
	public Font wrongWayFont;
	public GUIStyle guiStyle;

	public Vector2 guiPos;

	public string currentCheckpointString = "";
	public GameObject currentCheckpointObject = null;
	private bool respawnButDown = false;

	private bool hitSmoke = false;

	private bool wrongWay = false;
	private float wallDamage = 0.5f;
	public bool collidedWithWall = false;
	private Vector3 driftVel = Vector3.zero;
	private int APPEAR = 0;
	private int FADE = 1;

	private int STANDBY = 2;
	//These are the variables for the car to appear when hit by smoke
	public int smoked;
	public int smokedBeginTime = 0;
	public int smokedTimer = 4;

	//Variables relating to laps
	public dynamic totalLaps;		// total number of laps in the track
	public dynamic lapNumber;		// current lap
	public bool respawned = false;

	public AudioSource scrapeSound;
	public AudioSource brakeSound;
	public bool brakeDown = false;

	public bool newLapThisFrame = false;
	public bool finalLap = false;
	private int lapTextBeginTimer = -1;
	private int lapTextEndTimer = 3;

	public ShiftShipControl3()
	{
		// Computed from the field initializers before the Inspector applies serialized values, so
		// later edits to dForce, checkDist or hHeight in the editor do not change kVal. With the
		// defaults it is 10 / (10 - 1.5), about 1.18.
		kVal = dForce / (checkDist - hHeight);
		smoked = STANDBY;
	}

	public void Start(){
		smoked = STANDBY;
		shipHealthSystem = transform.GetComponent("HealthSystem");
		surfaceNormal = transform.up;
		cameraComponent = cameraRef.GetComponent("TrackingCamera");
		determinePlayers(); //determines how many players there are
		determineGUIPos();
		((dynamic)transform.GetComponent("effects")).setUp();
	}

	public void OnCollisionEnter(Collision collision){
		// Only objects whose parent is tagged Wall count, and only while the shield is down;
		// entering a wall halves the stored velocity.
		if(collision.transform.parent != null && collision.transform.parent.transform.tag == "Wall" && !shipHealthSystem.shield){
			collidedWithWall = true;
			shipHealthSystem.setOuch(APPEAR);
			vMatrix -= vMatrix*0.5f;
		}
	}

	public void OnCollisionStay(Collision collision){
		if(collision.transform.parent != null && collision.transform.parent.transform.tag == "Wall" && !shipHealthSystem.shield){
			if(!scrapeSound.isPlaying) scrapeSound.Play();			
			collidedWithWall = true;
			shipHealthSystem.setOuch(APPEAR);
		}
	}

	public void OnCollisionExit(Collision collision)
	{
		if(collision.transform.parent != null && collision.transform.parent.transform.tag == "Wall"){
			collidedWithWall = false;
			scrapeSound.Stop();
		}
	}

	public void determineGUIPos(){
		
		// Each split-screen player gets the top-left corner of its own quarter or half of the
		// screen, chosen by shipID; more than four players leaves guiPos unchanged.
		if(totalPlayers == 1)
			guiPos = new Vector2(0,0);
		else if(totalPlayers == 2)
			if(shipID == 0)
				guiPos = new Vector2(0,0);
			else
				guiPos = new Vector2(Screen.width/2, 0);
		else if(totalPlayers == 3)
			if(shipID == 0)
				guiPos = new Vector2(0, 0);
			else if(shipID == 1)
				guiPos = new Vector2(Screen.width/2, 0);
			else
				guiPos = new Vector2(0, Screen.height/2);
		else if(totalPlayers == 4)
			if(shipID == 0)
				guiPos = new Vector2(0, 0);
			else if(shipID == 1)
				guiPos = new Vector2(Screen.width/2, 0);
			else if(shipID == 2)
				guiPos = new Vector2(0, Screen.height/2);
			else
				guiPos = new Vector2(Screen.width/2, Screen.height/2);
		
		((dynamic)transform.GetComponent("RotatableGuiItem")).XOffset = guiPos.x;
		((dynamic)transform.GetComponent("RotatableGuiItem")).YOffset = guiPos.y;
		
		// A camera at half the screen height indicates a split view, and the GUI is drawn at scale
		// 2 in that case.
		if(Screen.height/cameraRef.pixelHeight == 2)
			((dynamic)transform.GetComponent("RotatableGuiItem")).scale = 2;
		else
			((dynamic)transform.GetComponent("RotatableGuiItem")).scale = 1;
	}

	public void determinePlayers() {
		GameObject tempStorage = null;
		GameObject[] storageTags = GameObject.FindGameObjectsWithTag("Storage");
		// With several Storage objects, the last one flagged priorityData wins; if none is flagged
		// tempStorage stays null.
		if(storageTags.Length == 1)
			tempStorage = storageTags[0];
		else {
			for(int i = 0; i < storageTags.Length; i++)
				if(storageTags[i].GetComponent<DataUpdater>().priorityData)
					tempStorage = storageTags[i];
		}
		DataUpdater dataUpdaterScript = tempStorage.GetComponent<DataUpdater>();
		
		// The player count is the highest numbered prefab slot that is filled, checked from 4
		// down.
		if(dataUpdaterScript.prefab4 != null)
			totalPlayers = 4;
		else if(dataUpdaterScript.prefab3 != null)
			totalPlayers = 3;
		else if(dataUpdaterScript.prefab2 != null)
			totalPlayers = 2;
		else
			totalPlayers = 1;
	}

	public void checkCheckpointLocation(){
		// A checkpoint behind the ship's local forward axis flags the ship as going the wrong way.
		if(transform.InverseTransformPoint(currentCheckpointObject.transform.position).z < 0)
			wrongWay = true;
		else
			wrongWay = false;
	}

	public void OnGUI(){
		// The HUD is hidden while the game is paused with a zero time scale.
		if(Time.timeScale == 0)
			return;
		GUI.skin = guiSkin;
		guiStyle.contentOffset = new Vector2(guiPos.x + cameraRef.pixelWidth -300, guiPos.y + cameraRef.pixelHeight - 110);
		guiStyle.font = positionsFont;
		if(rank == 1)
			GUILayout.Label (rank.ToString() + "st", guiStyle);
		else if(rank == 2)
			GUILayout.Label (rank.ToString() + "nd", guiStyle);
		else if(rank == 3)
			GUILayout.Label (rank.ToString() + "rd", guiStyle);
		else 
			GUILayout.Label (rank.ToString() + "th", guiStyle);
		
		guiStyle.font = wrongWayFont;
		guiStyle.contentOffset = new Vector2((guiPos.x + cameraRef.pixelWidth - 350), guiPos.y - 100);
		GUILayout.Label ("Lap:", guiStyle);	
		
		if(lapNumber == 1)
			guiStyle.contentOffset = new Vector2(guiPos.x + cameraRef.pixelWidth -120 , guiPos.y -165);
		else
			guiStyle.contentOffset = new Vector2(guiPos.x + cameraRef.pixelWidth -150, guiPos.y -165);	

		GUILayout.Label (lapNumber.ToString(), guiStyle);	
		guiStyle.contentOffset = new Vector2(guiPos.x + cameraRef.pixelWidth -85, guiPos.y -220);
		GUILayout.Label ("/", guiStyle);	
		guiStyle.contentOffset = new Vector2(guiPos.x + cameraRef.pixelWidth -60, guiPos.y -270);

		GUILayout.Label (totalLaps.ToString(), guiStyle);	
		guiStyle.font = positionsFont;
		if(newLapThisFrame) {
			if(finalLap) {
				guiStyle.contentOffset = new Vector2(guiPos.x + cameraRef.pixelWidth / 2 - 325, guiPos.y -270);
				GUILayout.Label ("FINAL LAP!", guiStyle);	
			}
			else {
				guiStyle.contentOffset = new Vector2(guiPos.x + cameraRef.pixelWidth / 2 - 150, guiPos.y -270);
				GUILayout.Label ("LAP!", guiStyle);	
			}

			// The lap banner records its start in whole seconds on first draw and clears itself
			// lapTextEndTimer seconds later.
			if(lapTextBeginTimer == -1)
				lapTextBeginTimer = (int)Time.timeSinceLevelLoad;

			if((lapTextBeginTimer + lapTextEndTimer) <= Time.timeSinceLevelLoad) {
				newLapThisFrame = false;
				lapTextBeginTimer = -1;
			}
		}
	}

	public object getCameraRef(){
		return cameraRef;
	}

	public Vector3 getVMatrix(){
		return vMatrix;
	}

	public void move(object multiplier){
		vMatrix += (Vector3.forward * System.Convert.ToSingle(multiplier) * sForce * Time.deltaTime) / rigidbody.mass;
	}

	public void steamBJ(){
		Particle[] particlesList = steamSucker.particleEmitter.particles;
		float velocity = 2;
		if(!steamSucker.GetComponent<AudioSource>().isPlaying)
			steamSucker.GetComponent<AudioSource>().Play();

		for(int i = 0; i < particlesList.Length; i++)
			particlesList[i].position += (particlesList[i].position.normalized * velocity * Time.deltaTime)*-1;
		steamSucker.particleEmitter.particles = particlesList;
	}

	public void checkSmokedTimer(){
		// Once smokedTimer seconds have passed since smokedBeginTime, the smoked state moves on to
		// FADE.
		if(Time.timeSinceLevelLoad - smokedBeginTime > smokedTimer)
			smoked = FADE;
	}

	public void FixedUpdate() 
	{
	  RaycastHit hit; // we need a raycast
	  // while the ship is alive
	  if(isDead == false && raceOver == false ) 
	  {
	    // check for wrong way
	    checkCheckpointLocation();
	    
	    if(smoked == APPEAR)
	    	checkSmokedTimer();
	  	
	  	
	  	if(steamSucker.particleEmitter.particles.Length > 0) steamBJ();
	  	else{
	  		if(steamSucker.GetComponent<AudioSource>().isPlaying) steamSucker.GetComponent<AudioSource>().Stop();
	  	}
	  	
	  	// respawnButDown makes respawn fire once per press instead of every physics step the
	  	// button is held.
	  	if(!Input.GetButton((string)respawnBut)){
			respawnButDown = false;
		}
		
		if(Input.GetButton((string)respawnBut)&& !respawnButDown){
			respawnButDown = true;
			GetComponent<RespawnScript>().respawn();
			vMatrix *= 0;
			respawned = true;
		}
		
	  	
	  	Physics.solverIterationCount = 7; // If the ship starts acting weird reduce this number.
	  	
	  	// do a ray check in the direction of the gravity you want to use
	  	if(Physics.Raycast(transform.position, transform.up* -1, out hit, checkDist*10)){
		  	// Hover height is kept in a band by nudging the transform directly: above 5 it snaps
		  	// down to 4.9, between 2.075 and 5 it sinks by 0.1 scaled with distance, below 0.5 it
		  	// is pushed up to 0.51, and between 0.5 and 1.925 it rises slowly. Inside about 1.925
		  	// to 2.075 nothing is applied, which keeps the ship from jittering around 2.
		  	if(hit.distance>5)
		  		transform.Translate(0,((hit.distance-4.9f)*-1),0);
	  		else if(hit.distance>(2f+.075f))
	  			transform.Translate(0,(.1f*-1)*(1+hit.distance/10),0);
	  		else if(hit.distance<.5f)
	  			transform.Translate(0,((.5f+.01f)-hit.distance),0);
	  		else if(hit.distance<(2f-.075f))
	  			transform.Translate(0,(.1f)*(1+hit.distance/10),0);
	  			
	  		//attract ship to ground
	  		vMatrix += Vector3.up*(checkDist-hit.distance)*Time.deltaTime;
	  		
	  		//first determine if the ship is on the track or not
	  		if(hit.transform.parent != null && hit.transform.parent.transform.tag == "Track"){
	  			//adjust the ships normal so its alligned with the ground
	  			surfaceNormal = hit.normal;
	  			transform.GetComponent<RespawnScript>().EndRespawning();
	  		}
	  		else
	  			transform.GetComponent<RespawnScript>().StartRespawning();
	   		
		  	//first check if the track is a respawn or undefined
		  	RespawnScript tempscriptRef;
		  	// Respawn or undefined surfaces enable the respawn script and record the time only on
		  	// the first contact, so the timer is not restarted every step.
		  	if(hit.transform.tag == "Respawn" || hit.transform.tag == "undefined"){
		  		tempscriptRef = this.transform.GetComponent<RespawnScript>(); //store the reference to the script
		  		if(tempscriptRef.enabled){} //do nothing
		  		else{
		  			tempscriptRef.enabled = true; //enable the script
		  			tempscriptRef.elapsedTime = Time.timeSinceLevelLoad; //set the time elapsed
		  		}
		  	}
		  	else{
		  		tempscriptRef = this.transform.GetComponent<RespawnScript>(); //store the reference to the script
				tempscriptRef.enabled = false; //disables the script
		  	}
	  	}
	  	else{
	  		surfaceNormal = transform.up;
	  		transform.GetComponent<RespawnScript>().StartRespawning();
	  	}
	  			// add a constant force down so the vehicle falls when at the end of a ramp
	  			vMatrix += -Vector3.up*dForce* Time.deltaTime;

	    // Horizontal Rotation Speed
		float axis = Input.GetAxis(horizontalControl);
		
		if(axis != 0)
		{//you need to press arrow to cotinue turning
		  	// Reversing the stick halves the current turn speed and flips its sign, so a turn at
		  	// 60 reversed drops to -30 before building up again.
		  	if(axis > 0 && currentRSpeed < 0 || axis < 0 && currentRSpeed > 0) currentRSpeed = currentRSpeed*-1/2;
		  	// Turning never starts below minRSpeed; the first frame of input jumps straight to
		  	// plus or minus minRSpeed.
		  	if(Mathf.Abs(currentRSpeed) < minRSpeed){
		  		if(axis < 0) {currentRSpeed = minRSpeed * -1;} else currentRSpeed = minRSpeed;
		  	}
		  	
		 	// A partial axis such as 0.5 grows the speed by that part of rSpeedIncrements.
		 	currentRSpeed = currentRSpeed + rSpeedIncrements * axis;
		  	if(currentRSpeed > rSpeed) currentRSpeed = (int)rSpeed; 
		  	else if(currentRSpeed < rSpeed*-1) currentRSpeed = (int)(rSpeed*-1);
		}
		else
		{//you finished turning
		  	// With rSpeedIncrements of 1, rSpeedIncrements/2 is 0.5 and the int cast truncates the
		  	// result, so a speed of 30 steps 30 to 29 to 28 one unit per frame toward zero.
		  	if(currentRSpeed > 0) currentRSpeed = (int)(currentRSpeed - rSpeedIncrements/2);
		  	else if(currentRSpeed < 0) currentRSpeed = (int)(currentRSpeed + rSpeedIncrements/2);
		}

	    // turning direction adjustment when breaking
	    float direction;
	  	if(Input.GetButton((string)brakeBut)) direction = axis * Time.deltaTime * Mathf.Abs(currentRSpeed) * brakeTurnMultiplier;
	  	else direction = axis * Time.deltaTime * Mathf.Abs(currentRSpeed);

	    // rotate the ship based on vertical plane
	    Quaternion deltaQuaternion = Quaternion.AngleAxis(direction, transform.up);
	    // Steering and model tilt apply only while the respawn script reports toSetElapsedTime.
	    if(transform.GetComponent<RespawnScript>().toSetElapsedTime)
	    	transform.rotation = deltaQuaternion * transform.rotation;
	    
	    // rotate the model for visual tilt
	    Quaternion targetRotation = Quaternion.Euler(0, 0, (currentRSpeed *-1/rSpeed)*tiltAngle);
	    if(transform.GetComponent<RespawnScript>().toSetElapsedTime) vModel.localRotation = Quaternion.Slerp(vModel.localRotation, targetRotation, Time.deltaTime*3.0f);
	    
	    // get forward/backward
	    float moveVal = Input.GetAxis(verticalControl);

	    // Accelerate when there is forward input and no braking, otherwise decay the vMatrix to stop moving.
	    if(moveVal < 0 && !Input.GetButton((string)brakeBut)){
	    	Vector3 tempVMatrix = vMatrix; //vMatrix shenanigans
	    	boostFlame.particleEmitter.emit = false;
	    	if(Input.GetButton((string)boostBut) && !(smoked == APPEAR))
	      if (shipHealthSystem.getHealthPercent()>minHealthToBoost) {
	      	boostFlame.particleEmitter.emit = true;
	        // Speeds are compared squared to avoid a square root; maxSpeedWithBoost of 180 becomes
	        // 32400.
	        if(tempVMatrix.sqrMagnitude <= Mathf.Pow(maxSpeedWithBoost, 2))
	          move(boostMultiplyer);
	        else
	          move(boostMultiplyerAfterBoost);
	        shipHealthSystem.selfDamage(boostCost);
	        if(!boostFlame.GetComponent<AudioSource>().isPlaying)  
	      		boostFlame.GetComponent<AudioSource>().Play();	 
	       } 
	      else {
	        if(tempVMatrix.sqrMagnitude <= Mathf.Pow(maxSpeedWithoutBoost, 2))
	          move(1*Mathf.Abs(moveVal));
	          boostFlame.GetComponent<AudioSource>().Stop();
	      }
	     else{
	     	boostFlame.GetComponent<AudioSource>().Stop();
	     	if(tempVMatrix.sqrMagnitude <= Mathf.Pow(maxSpeedWithoutBoost, 2))
	          move(1*Mathf.Abs(moveVal));
	     } 
	    }
	    else{
	    	Vector3 kbVector = vMatrix;
				kbVector.y = 0;
				// Coasting decays only the horizontal part of the velocity, at bPower / slowPower
				// per second: 50 / 3, about 16.7. The
				// sqrMagnitude threshold of 3 stops it at under about 1.73 units per second so it
				// cannot overshoot past zero.
				if(kbVector.sqrMagnitude>3)vMatrix += bPower * -1 / slowPower*(kbVector.normalized)* Time.deltaTime;
	        }
	     if(!Input.GetButton((string)boostBut)) 
	     	boostFlame.particleEmitter.emit = false;
	     	

	     	
	  	//Brake or full press on forward massively decelerates the vehicle  
	  	Vector3 kbVector_two = vMatrix;
		kbVector_two.y = 0;
	  	if(Input.GetButton((string)brakeBut) || moveVal>0){
	  		
	  		if(kbVector_two.sqrMagnitude>3){
	  			if(!brakeDown){
	  				brakeSound.Play();
	  				brakeDown = true;
	  			}
	  			// A positive vertical axis brakes in proportion to how far it is pressed; the
	  			// brake button always brakes at full bPower.
	  			if(Input.GetAxis(verticalControl) > 0) vMatrix += bPower * -1*(kbVector_two.normalized)* Time.deltaTime*Mathf.Abs(moveVal);
	  			else vMatrix += bPower * -1*(kbVector_two.normalized)* Time.deltaTime;
	  			
	  
	  		}
	  		
	  	}
	  	else
	  		brakeDown = false;
	  	
	  	
		  //Speed Based Camera Movement
		  if(!trackingCameraComponent.flyOverMode)
		  {
			  if(Input.GetButton((string)brakeBut) || moveVal>0) {
			  	if(kbVector_two.sqrMagnitude>3){
			  		if(cameraRef.fieldOfView > defaultFOV) cameraRef.fieldOfView -= FOVDecreaseSpeed * 2*Time.deltaTime; else cameraRef.fieldOfView -= FOVDecreaseSpeed * Time.deltaTime;
			  		if(cameraRef.fieldOfView < minFOV) cameraRef.fieldOfView = minFOV;
			  	}
			  	else if(cameraRef.fieldOfView < defaultFOV){
			  		cameraRef.fieldOfView += FOVRestoreSpeed * 0.5f * Time.deltaTime;
			  		if(cameraRef.fieldOfView > defaultFOV) cameraRef.fieldOfView = defaultFOV;
			  	}
			  	else if(cameraRef.fieldOfView > defaultFOV){
			  		cameraRef.fieldOfView -= FOVRestoreSpeed * 0.5f * Time.deltaTime;
			  		if(cameraRef.fieldOfView < defaultFOV) cameraRef.fieldOfView = defaultFOV;
			  	}
			  }
			  else if(Input.GetButton((string)boostBut) && moveVal != 0 && shipHealthSystem.getHealthPercent()>(minHealthToBoost+boostCost)&& !(smoked == APPEAR)){
			  	cameraRef.fieldOfView += FOVIncreaseSpeed * Time.deltaTime;
			  	if(cameraRef.fieldOfView > maxFOV) cameraRef.fieldOfView = maxFOV;
			  }
			  else if(cameraRef.fieldOfView < defaultFOV){
			  	cameraRef.fieldOfView += FOVRestoreSpeed * Time.deltaTime;
			  	if(cameraRef.fieldOfView > defaultFOV) cameraRef.fieldOfView = defaultFOV;
			  }
			  else if(cameraRef.fieldOfView > defaultFOV){
			  	cameraRef.fieldOfView -= FOVRestoreSpeed * Time.deltaTime;
			  	if(cameraRef.fieldOfView < defaultFOV) cameraRef.fieldOfView = defaultFOV;
			  }
		  }
		  else
		  	if(cameraRef.fieldOfView < defaultFOV){
			  	cameraRef.fieldOfView += FOVRestoreSpeed * Time.deltaTime;
			  	if(cameraRef.fieldOfView > defaultFOV) cameraRef.fieldOfView = defaultFOV;
			  }
			  else if(cameraRef.fieldOfView > defaultFOV){
			  	cameraRef.fieldOfView -= FOVRestoreSpeed * Time.deltaTime;
			  	if(cameraRef.fieldOfView < defaultFOV) cameraRef.fieldOfView = defaultFOV;
			  }
	  	

	    // air drag should be: a*0.5*density*speed*dragcoefficent*area (works with spheres where dragC = .47*area)
	    float airDrag = aeroDynamic * 0.5f* vMatrix.sqrMagnitude * Time.deltaTime;
	    // Drag grows with the square of speed: at speed 100 with the default 0.0006 it removes
	    // 0.0006 * 0.5 * 10000 = 3 units per second.
	    vMatrix += airDrag * -1*vMatrix.normalized;
	    
	    if(hitSmoke){
	    	vMatrix *= .66f;
	    	hitSmoke = false;
	    }
	  	
	  	if(collidedWithWall && !shipHealthSystem.shield) 
	  		shipHealthSystem.healPlayer((vMatrix.z/wallDamage)*-1 * Time.deltaTime);
	  	
	  	// hit is the ground ray from earlier in this step; when that ray missed, hit holds its
	  	// default value, so this alignment runs against a zero normal.
	  	Quaternion targetRotation2 = Quaternion.FromToRotation(transform.up, hit.normal) * transform.rotation;
	  	Vector3 angleSteep = transform.InverseTransformDirection(transform.up) - transform.InverseTransformDirection(hit.normal);
	  	// The lerp rate rises with how steeply the surface differs from the ship's up, so slopes
	  	// are aligned to quickly while flat ground eases in at rate 10.
	  	transform.rotation = Quaternion.Lerp(transform.localRotation, targetRotation2, Time.deltaTime * (10+(Mathf.Abs(angleSteep.z)*80)));
	  	
	  	// Transform and apply the velocity based off it the vehicle rotation
	    vMatrix.y = 0;
	    // respawned is set when the respawn button fires; for exactly one physics step the ship
	    // keeps its current velocity plus a downward nudge and vMatrix is cleared, instead of
	    // taking velocity from vMatrix.
	    if(!respawned)
	    	if(smoked == APPEAR)
		    	rigidbody.velocity = transform.TransformDirection(vMatrix*.75f);
		    else
		    	rigidbody.velocity = transform.TransformDirection(vMatrix);
		else{
			respawned = false;
			rigidbody.velocity = rigidbody.velocity+ Vector3.up*-30*Time.deltaTime;
			vMatrix *= 0;
		}
	    
	  }else if(Physics.Raycast(transform.position, -surfaceNormal, out hit, checkDist*1000)){ // Kill function.. the ship dies
	    if(hit.distance < 0.5f)
	    	rigidbody.velocity = Vector3.zero;
	    else{
	    	vMatrix += -Vector3.up*dForce*Time.deltaTime; // to get the car out into open space
		  	rigidbody.velocity = transform.TransformDirection(vMatrix);
	    }
	  }else{
	  	vMatrix *= 0;
	  	rigidbody.velocity = Vector3.zero;
	  }
	  
	  //emit dust stuff
	  float dustEmits = vMatrix.z*2-15;
	  if(dustEmits < 0) dustEmits = 0;
	  dust.particleEmitter.maxEmission = dustEmits;
	  dust.particleEmitter.minEmission = dustEmits;
	}

	public void Main () {
	}
}
