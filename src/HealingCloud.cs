/*
 * Heals cars that stay inside this trigger and switches each car's steam emitter on while it heals
 * and off once it is full or leaves. Player cars are found by the tag on the collider's parent,
 * and AI cars by the collider's own tag.
 */
using System;
using UnityEngine;

[Serializable]
public class HealingCloud : MonoBehaviour {
	
	// percentage per second
	int healPercentage = 40;
	
	public void OnTriggerStay(Collider car){
		float healAmt;
		// A collider with any parent never reaches the AI branch, even when that parent isn't
		// tagged Player.
		if(car.transform.parent != null)
		{
		
			if(car.transform.parent.transform.tag == "Player")
			{
				
				//if the player doesn't have full health, heal them
				if(!(bool) ((dynamic) car.transform.parent.transform.GetComponent("HealthSystem")).hasFullHealth())
				{
					// calculate the amount of health to heal using the percentage
					healAmt = ((((dynamic) car.transform.parent.transform.GetComponent("HealthSystem")).maxHealth/100)* healPercentage) * Time.deltaTime;
					((dynamic) car.transform.parent.transform.GetComponent("HealthSystem")).healPlayer(healAmt);
					((((dynamic) car.transform.parent.transform.GetComponent("ShiftShipControl3")).steamSucker).particleEmitter).emit = true;
				}
				else {
					// if the car has full health, don't heal the car
					((((dynamic) car.transform.parent.transform.GetComponent("ShiftShipControl3")).steamSucker).particleEmitter).emit = false;
				}
			}}
		else if(car.transform.tag == "AI")
		{
			// healPlayer clamps health to maxHealth, so the exact equality in hasFullHealth is
			// eventually met.
			if(!(bool) ((dynamic) car.transform.GetComponent("HealthSystem")).hasFullHealth())
			{
				// With maxHealth 300: 300/100*40 = 120 per second, so a 0.02 s frame heals 2.4.
				healAmt = ((((dynamic) car.transform.GetComponent("HealthSystem")).maxHealth/100)* healPercentage) * Time.deltaTime;
				((dynamic) car.transform.GetComponent("HealthSystem")).healPlayer(healAmt);
				((((dynamic) car.transform.GetComponent("AIControl")).steamSucker).particleEmitter).emit = true;
			}
			else {
				
				((((dynamic) car.transform.GetComponent("AIControl")).steamSucker).particleEmitter).emit = false;
			}
		}
	}
	/// <summary>
	/// Repeats the same parent and tag tests as OnTriggerStay so that the emitter it turned on is
	/// switched off.
	/// </summary>
	public void OnTriggerExit (Collider car)
	{
		if(car.transform.parent != null)
		{
		
			if(car.transform.parent.transform.tag == "Player")
			{
				((((dynamic) car.transform.parent.transform.GetComponent("ShiftShipControl3")).steamSucker).particleEmitter).emit = false;		
			}
	}
			else if(car.transform.tag == "AI")
			{
			
				((((dynamic) car.transform.GetComponent("AIControl")).steamSucker).particleEmitter).emit = false;
			}
	}
}
