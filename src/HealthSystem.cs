using System;
using UnityEngine;

[Serializable]
public class HealthSystem : MonoBehaviour {
	
	// instance variables:
    public float maxHealth = 300;
    public float minHealth = 0;
    public float shipHealth = 150;
    public GUIStyle lowHealthStyle;
    float guiAlpha = 0;
    /// <summary>
    /// Phases of the low-health warning, stored in ouchFired and read by other scripts through
    /// getOuch and setOuch.
    /// </summary>
    int APPEAR = 0;
    int FADE = 1;
    int STANDBY = 2;
 	int ouchFired = 2; // STANDBY
    dynamic shipControls;
    dynamic effects;
    public bool shield = false;
    float colorLerp = 0;
    Color initialColor;
    Renderer shipRenderer;
	ParticleEmitter smokeEmitter;
	bool isAI;
	/// <summary>
	/// Stays false until Start has found the renderer and controls, so OnGUI and Update do nothing
	/// before then.
	/// </summary>
	bool updateReady = false;
	
	// used to blow the car up
	public GameObject explosion;
    bool explosionFired = false;
	
	public AudioSource explosionSound;
	
	// Use this for initialization of the health
	public void Start(){
		
		
        shipRenderer = ((transform.Find("Orient").Find("RacerModel"))).renderer;	
	    initialColor = shipRenderer.material.color;
		smokeEmitter = (transform.Find("blackSmokeEmitter")).particleEmitter;	 
		
		// check if the class is an AI and act accordingly
		if((GetComponent("ShiftShipControl3")))
		{
			shipControls = GetComponent("ShiftShipControl3");
			effects = GetComponent("effects");
			isAI = false;	
		}
		else 
		{ 
	    	shipControls = GetComponent("AIControl");	
			isAI = true;
		}
		
		updateReady = true;
	}
	
	
	// used to render the low health gui
	public void OnGUI(){
		 
		 // Only the human player's ship draws the warning, and only while its controls are
		 // enabled.
		 if(updateReady == true && shipControls != null && shipControls.enabled  == true && isAI == false)
		{
		
		// Below a quarter of maximum, for example under 75 of 300, the warning shows at full
		// opacity.
		if(shipHealth < maxHealth*0.25)
		{
		
			ouchFired = APPEAR;
			
     		Color tmpcolor = GUI.color;
			tmpcolor.a = 1;
			GUI.color = tmpcolor;
			
			guiAlpha = 1;

			// The label is offset from the ship control's GUI position and centred on its camera's
			// width.
			lowHealthStyle.contentOffset = new Vector2(shipControls.guiPos.x + shipControls.cameraRef.pixelWidth/2 - 250, shipControls.guiPos.y + 150); 
         	
			GUILayout.Label("LOW HEALTH", lowHealthStyle);
		}
		else if(guiAlpha > 0)
		{
			// After health recovers, the label fades out over about one second instead of
			// vanishing.
			guiAlpha -= 1 * Time.deltaTime;
			
     		Color tmpcolor = GUI.color;
			tmpcolor.a = guiAlpha;
			GUI.color = tmpcolor;
			GUILayout.Label("LOW HEALTH", lowHealthStyle);
		}
	}
	
}
	
	public int getOuch(){
		return ouchFired;
		
	}
	public void setOuch(object ouch){
	    ouchFired = (int) ouch;	
	}
	
	// manage the change to red when the ship is low on health
	 public void Update() {
		 
		 if(updateReady == true && shipControls != null)
		{
		
		if(this.effects != null || isAI == true) {
			
				// An APPEAR warning moves to FADE once the player ship is not touching a wall.
				if(!isAI && shipControls.collidedWithWall == false && ouchFired == APPEAR )
				{
					ouchFired = FADE;
				}
						
			// if the ships health is at 0 or less, kill the ship
			if(shipHealth <= minHealth)
			{
				// killShip runs every frame while health stays at or below the minimum, which
				// advances the colour fade.
				this.killShip();
   		}
			
			else
			{  
				// Health is back above the minimum, so the next death can spawn a new explosion
				// and the colour starts from the original again.
				explosionFired = false;
		  		shipRenderer.material.color = initialColor;  
				colorLerp = 0;
			}
		}
}
	}

	
	// repair the ship
	public void healPlayer(float healAmt){
		
		// While the shield is up, negative amounts (damage) are ignored but healing still applies.
		if(shield == true && healAmt < 0)
		{
			return;		
		}
		
		// A ship at zero health is not healed or damaged here; only healthAfterDeath restores it.
		if(shipHealth > 0)
		{
		if(shipHealth + healAmt <= minHealth)
				{
					shipHealth = minHealth;
				}
				else if(shipHealth + healAmt < maxHealth)
				{
					shipHealth = shipHealth + healAmt;
				}
				else 
				{
					shipHealth = maxHealth;
				}
	}
	}
	
	
	// setter for the damage to the ship
	public void selfDamage(float damAmt){
		
		// Damage ignores the shield, so item costs and shield upkeep are always paid.
		if(shipHealth - damAmt <= minHealth)
		{
			shipHealth = minHealth;
		}
		else if(shipHealth - damAmt < maxHealth)
		{
			shipHealth = shipHealth - damAmt;
		}
		
		if(shipHealth <= 0)
		{
			this.killShip();	
		}
	}
	
	public void healthAfterDeath() {
		shipHealth = maxHealth;
	}
	
	// setters and getters for the ship
	public void setShield(object shieldval){
		shield = (bool) shieldval;	
		(effects).shieldOn();
	}
	
	public bool getShield(){
		return shield;	
	}
	
	public float getHealthPercent(){
		return shipHealth/maxHealth*100;
	}
	
	
	public bool hasFullHealth(){
		
		if(shipHealth == maxHealth)
		{
			return true;	
		}
		return false;
	}
	
	// called after the ship has finished health, kills the ship
	public void killShip(){
		
		// A player ship marks both control scripts dead, so it must also carry AIControl.
		if(GetComponent("ShiftShipControl3"))
	{
		((dynamic) GetComponent("ShiftShipControl3")).isDead = true;
		((dynamic) GetComponent("AIControl")).isDead = true;
	}
	else
		((dynamic) GetComponent("AIControl")).isDead = true;
		
		
		// instantiate an explosion unless it is already exploded
		if(explosionFired == false) {
		// The explosion spawns at the Launcher child, once per death.
		Instantiate(explosion, transform.Find("Launcher").position, transform.rotation);
		explosionFired = true;

		// play an explosion sound with this explosion
		if(isAI == false) {
			explosionSound.Play();
		}
		
		}
		
		// make the car lerp toward the blackish color for visual reasons
		Color toColor = new Color(0.1f, 0.1f, 0.1f, 1);
		shipRenderer.material.color = Color.Lerp(initialColor,toColor, colorLerp);
		
		// calculate the lerp level
		colorLerp += 1f * Time.deltaTime;
		
		// begin respawning
		((dynamic) GetComponent("RespawnScript")).StartRespawning();
	}
}
