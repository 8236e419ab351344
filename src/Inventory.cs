using System;
using UnityEngine;

[Serializable]
public class Inventory : MonoBehaviour {
	
	// User defined settings
    public int itemSlots = 1;
    public UnityScript.Lang.Array items = new UnityScript.Lang.Array();
    public int shieldTime = 10;
    public int smokeTime = 10;
    public float costToGetItem=15;
    public float healPlayerAmmt =30;
    public UnityScript.Lang.Array possibleItems = new UnityScript.Lang.Array();
    dynamic effectGenerator;
    dynamic healthSystem;
    
    // Sounds
    public AudioSource getItemSound;
    public AudioSource deployMineSound;
	public AudioSource deploySmokeBombSound;
	public AudioSource deployShieldSound;
	public AudioSource holdShieldSound;
	
	// variables for playing the correct sound
	public bool isHoldingShield = false;
	// Item names
    string missileitem = "missile";
    string mineitem = "mine";
    string shielditem = "shield";
    string healitem = "heal";
    string smokescreenitem = "smokescreen";
	
	// Shield properties
	int shieldEnergyUsage = 30;
	// the shield item holds the shield until this time
	float shieldItemEnd = 0;
	
	// particle emmitter for the shield
	dynamic emitter;
	
	// a reference to the control class used to determine if the race is done
	public dynamic shipControl;
	
	// variable to ensure that a power up is not used and aquired in the same input from the user
	bool fingerLifted = false;
	
	/// <summary>
	/// Input axis names passed to Input.GetButton.
	/// </summary>
	public dynamic itemBut;
	public dynamic getItemBut;
	public dynamic tossitemBut;
	
	// make sure to cooperate with the game elements through Start, finalize setup
	public void Start(){
      
        effectGenerator = GetComponent("effects");
        healthSystem = GetComponent("HealthSystem");
        shipControl = GetComponent("ShiftShipControl3");
       
        emitter = (transform.Find("ShieldParticleEmmitter")).GetComponent(typeof(ParticleEmitter));
   
        prepareItems();
       
	}
	
	// Select a random item to provide the user
    public dynamic itemSelector(){
        
        //choose a numbered item from user's list of possible items
        int pick = UnityEngine.Random.Range(0,possibleItems.length);
        
		// if the picked item is already in the player's possession, choose next item
        if(items.length > 0 && Equals(possibleItems[pick], items[0])){
            // Wraps to index 0 so a repeat of the held item is avoided without going out of range.
            pick+=1;
            if(pick == possibleItems.length)
                pick = 0;
        }
       
        return possibleItems[pick];
    }
    
	// the possible items right now are: missile, mine, smokescreen
    public void prepareItems(){
        possibleItems.Push(missileitem);
        possibleItems.Push(mineitem);
        possibleItems.Push(smokescreenitem);
    }
    
	// manage the item controls
    public void Update(){
		
		if(!(bool) shipControl.raceOver && shipControl.enabled == true)
		{
        
        	// All three buttons must be released before another use or pickup, so holding one
        	// button acts only once.
        	if(!Input.GetButton(itemBut) && !Input.GetButton(getItemBut) && !Input.GetButton(tossitemBut))
        		fingerLifted = true;
		
        	// if the itembutton is pressed, use the next item
        	if(Input.GetButton(itemBut) && fingerLifted){
            	useItem();
				fingerLifted = false;
			}
        
			// if the getitem button has been pressed, add an item
        	if(Input.GetButton(getItemBut) && fingerLifted){
            	if(canAddItem()){
					
                	// This adds a new item even when one is held; the oldest is then dropped, so
                	// only one item is kept.
                	addItem(itemSelector());
                	
                	// if the item is no longer needed, erase it
                	if(items.length >= 2)
							items.RemoveAt(0);
                	
                	// remove cost to get another item
                	healthSystem.selfDamage(costToGetItem);
                	
                	 getItemSound.Play();
					
            	}
				
				fingerLifted = false;
			}
			
			// used to provide the shield and remove the shield
      		if(Input.GetButton(shipControl.shieldBut) && healthSystem.shipHealth > shipControl.minHealthToBoost){
       	 		if(emitter)
        			emitter.emit = true;
            
					// Deploy and hold sounds start only on the first frame of holding.
					if(isHoldingShield == false)
					{
						deployShieldSound.Play();
						holdShieldSound.Play();
						isHoldingShield = true;
					}
				
					// set the shield after a specified energy. health = energy
	           		healthSystem.shield = true;
	            	healthSystem.selfDamage(shieldEnergyUsage* Time.deltaTime);
            
					
            } else if(Time.time >= shieldItemEnd){
          	 		if(emitter)
          	      		emitter.emit = false;
					
					holdShieldSound.Stop();
					isHoldingShield = false;
                	healthSystem.shield = false;
					
            }
		}
       
    }
    
	// used to return item items
    public int getItemCount(){
        return items.length;	
    }
    
	// used to get item slots
	public int getItemSlots(){
		return itemSlots;	
	}
    
	
	// can the player add an item, does the player have health for it?
	public dynamic canAddItem() {
		 // The check is strict, so with cost 15 and minimum 0, health must be above 15.
		 return (healthSystem.shipHealth - costToGetItem) > healthSystem.minHealth;
	}
	
	// add the item if the player has health for it
	public void addItem(dynamic item){
        
			if(canAddItem())
     	   items.Push(item);
 
    }
    
	// use the item, it's used when the above button is pressed
    public void useItem(){
        
        if(items.length > 0){
            //channel to the appropriate item function
          
            if(Equals(items[0], "missile"))
                useMissile();
            
            else if(Equals(items[0], "shield"))
                useShield();
            
            else if(Equals(items[0], "mine")){
				deployMineSound.Play();
                useMine();
			}
            else if(Equals(items[0], "smokescreen"))
            {
				deploySmokeBombSound.Play();
				useSmoke();
			}
            else if(Equals(items[0], "heal"))
                healthSystem.healPlayer(healPlayerAmmt);
            
            // The front item is removed even when its name matches no branch.
            items.RemoveAt(0);  //remove the item from use
        }
    }

	// use the missile item, spawn a missile
    public void useMissile(){
		dynamic launch = (transform.Find("Launcher")).GetComponent(("launchpoint"));;
		launch.fire();
	}
	
		
	// shield the user
    public void useShield(){
		healthSystem.setShield(true);
		shieldItemEnd = Time.time + shieldTime;
    }
	
	// create a smoke cloud
    public void useSmoke(){

		dynamic launch = (transform.Find("Launcher")).GetComponent(("launchpoint"));
		RaycastHit hit;
		var pos = transform.position;
		GameObject newSmokeBomb;
		
		if(Physics.Raycast(transform.position,-transform.up, out hit, 10) && hit.transform.parent != null)
		{
			if(hit.transform.parent.transform.tag == "Track" && hit.distance != 0.1f)
			{
				// Moves the drop point along the ship's up axis so it lands 0.1 below the ship's
				// height above the track.
				pos += transform.up*(0.1f-hit.distance); 
			}
		}
		
		// the ship's own exhaust smokes too
		effectGenerator.smog(smokeTime);
		// Spawned five units behind the ship.
		newSmokeBomb = (GameObject) Instantiate((launch.smokeBomb) as UnityEngine.Object,pos-(transform.forward*5.0f),transform.rotation);
	}
	
	// create a mine
	public void useMine(){
		dynamic launch = (transform.Find("Launcher")).GetComponent(("launchpoint"));
		RaycastHit hit;
		var pos = transform.position;
		Rigidbody newMine;
		
		if(Physics.Raycast(transform.position,-transform.up, out hit, 10) && hit.transform.parent != null)
		{
			if(hit.transform.parent.transform.tag == "Track" && hit.distance != 0.1f)
			{
				pos += transform.up*(0.1f-hit.distance); 
			}
		}
		
		newMine = (Rigidbody) Instantiate((launch.mine) as UnityEngine.Object, pos-transform.forward*5.0f, transform.rotation);
	}
	
	// ready player for item extraction
	public dynamic getItem() {
		// With no items this returns null.
		if(items.length == 0)
     	 {
		}
		else 
		{
		 return items[0];
		}
		return null;
	}
}
