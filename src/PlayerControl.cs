/*
 * Drives a rigidbody ship from player input. Each physics step eases the ship's up vector toward
 * the normal of a Track-tagged surface below, turns it, pulls it toward that surface, then adds
 * forward thrust and drag. Item use and boost go through Inventory and HealthSystem components,
 * found in Start and called by reflection. Update only records the item button release, so
 * FixedUpdate uses the item once per release.
 */
using UnityEngine;
using System;

[Serializable]
public class PlayerControl : MonoBehaviour
{
	
	/// <summary>
	/// Names of input axes read in FixedUpdate for thrust and steering.
	/// </summary>
	public string forwards  = string.Empty;
	public string turning   = string.Empty;
	
	public float vAccel = 10.0f;
	public float boostAccel = 1.0f;
	public float rSpeed = 120.0f;
	public float vForce = 10.0f;
	public float aeroDynamic = 0.01f;
	public float aeroMultiplier = 1.0f;
	/// <summary>
	/// Thrust multiplier: reset to 1 at the start of each FixedUpdate, and raised to
	/// boostmultiplyer by boostcar for that step only.
	/// </summary>
	int boost = 1;
	public int boostmultiplyer = 1;
	public float boostCost = 1f;
	public int minHealthToBoost=20;

	public float minCameraZoomDist = 4.0f;
	public float maxCameraZoomDist = 10.0f;

	object shipHealthSystem;
	object shipInventory;
	Vector3 vVelocity = Vector3.zero;
	Vector3 gVelocity = Vector3.zero;
	
	/// <summary>
	/// Holds a Vector3 stored as object, so it is cast back on each use.
	/// </summary>
	object surfaceNormal;
	// a release of the item button, seen once in its frame, waits here for the next physics step
	bool itemReleased = false;
	
	void Start()
	{
		surfaceNormal = this.transform.up;
		shipInventory = this.transform.GetComponent("Inventory");
		this.shipHealthSystem = this.transform.GetComponent("HealthSystem");
	}

	void Update()
	{
		if(Input.GetButtonUp("item")) itemReleased = true;
	}
	

	void FixedUpdate()
	{

		this.boost = 1;
		float forceUsed = vForce;

 		// desired surface normal
		RaycastHit hit = new RaycastHit();
		
		// The ray points 10 units down in local space, and only Track-tagged hits count. The
		// normal turns at most 0.02 radians per step. Off track it drifts toward world up, and the
		// downward force becomes 20 times vForce.
		if (Physics.Raycast (transform.position, transform.TransformDirection(-Vector3.up), out hit, 10.0f)
				&& hit.transform.tag == "Track")
			surfaceNormal = Vector3.RotateTowards((Vector3)surfaceNormal, hit.normal, 0.01f*2, 100);
		else 
		{
			surfaceNormal = Vector3.RotateTowards((Vector3)surfaceNormal, Vector3.up, 0.01f*2, 100);
			forceUsed = 20f * vForce;
		}
            	
		
		float rot = Input.GetAxis(turning) * Time.deltaTime * rSpeed;
		
		Quaternion r = Quaternion.AngleAxis(rot, transform.up);

		transform.rotation = Quaternion.FromToRotation(transform.up, (Vector3)surfaceNormal) * transform.rotation;
		
		transform.rotation = r * transform.rotation ;
		
		rigidbody.AddForce (transform.TransformDirection(-Vector3.up) * forceUsed * Time.deltaTime);
		// Jump brakes: at a 0.02 s step, velocity loses half of 2%, which is 1%, per step.
		if (Input.GetButton("Jump"))
			rigidbody.velocity = rigidbody.velocity - ((rigidbody.velocity/2f) * Time.deltaTime);

		if(itemReleased){
			itemReleased = false;
			shipInventory.GetType().GetMethod("useItem").Invoke(shipInventory, new object[] { });
		}
	
		if (Input.GetButton("boost")){
			this.boostcar();
		} 
		// With vAccel 10, mass 2, boost 1 and the axis at 1, this gives 20 forward.
		rigidbody.AddForce (transform.TransformDirection(Vector3.forward) * (vAccel * rigidbody.mass * boost) * Input.GetAxis(forwards));

		// Quadratic drag: at 20 m/s with the defaults, 0.01 × 0.5 × 400 × 1 = 2, applied against
		// the velocity.
		float dragSpeed= aeroDynamic * 0.5f *  rigidbody.velocity.sqrMagnitude* aeroMultiplier;
		rigidbody.AddForce(dragSpeed *-1*rigidbody.velocity.normalized);

	}

	public void boostcar()
	{
		// Needs health strictly above minHealthToBoost. Each boosted step costs boostCost.
		if(Convert.ToDouble(this.shipHealthSystem.GetType().GetMethod("getHealthPercent").Invoke(this.shipHealthSystem, new object[] { })) > this.minHealthToBoost){
			this.boost =this.boostmultiplyer;
			this.shipHealthSystem.GetType().GetMethod("selfDamage").Invoke(this.shipHealthSystem, new object[] { this.boostCost });
		}
	}

	public void stopShip()
	{
	}
}
