/*
 * Flies a hover ship by keeping its own local-space velocity vMatrix. Each physics step it writes
 * that velocity, converted to world space, into the rigidbody. A downward ray adds lift that grows
 * nearer the ground, against a constant downward dForce, and the up vector eases toward the ground
 * normal. Steering turns the ship and tilts vModel. Vertical input thrusts, boosting at a health
 * cost through HealthSystem by reflection. Idle input or Jump brakes horizontally, and drag grows
 * with squared speed.
 */
using UnityEngine;
using System;

[Serializable]
[RequireComponent(typeof(Rigidbody))]
public class ShiftShipControl2 : MonoBehaviour
{
	object surfaceNormal;
	
	public float checkDist = 10.0f;
	public Transform vModel;
	
	
	Vector3 vMatrix = Vector3.zero;
	public float sForce = 30;
	public float rSpeed = 180.0f;
	public float tiltAngle = 30f;
	public float dForce = 10f;
	public float aeroDynamic = 0.0006f;
	public float hHeight = 1.5f;
	public float bPower = 50f;
	float kVal;
	public int slowPower =3;
	public int minHealthToBoost =25;
	public float boostCost = 1f;
	public float maxSpeedWithoutBoost = 120f;
	public float boostMultiplyer =2;
	object shipHealthSystem;

	public ShiftShipControl2()
	{
		kVal = dForce / (checkDist - hHeight);
	}

	// Use this for initialization
	void Start ()
	{
		this.shipHealthSystem = this.transform.GetComponent("HealthSystem");
		
		surfaceNormal = this.transform.up;
	}
	
	
	
	
	
	// FixedUpdate is called once per physics frame
	void FixedUpdate ()
	{
	
		RaycastHit hit = new RaycastHit();
		
		if (Physics.Raycast(this.transform.position, -this.transform.up, out hit, checkDist))
		{
			// Within 0.5 of the ground, the ship is pushed up 0.05 along its own up each step.
			if(hit.distance <0.5f)
				this.transform.Translate(new Vector3(0,0.05f,0));
			// With hits at distance 4 and checkDist 10, this adds 6 × deltaTime upward.
			vMatrix += Vector3.up * (checkDist - hit.distance) * Time.deltaTime;
			surfaceNormal = Vector3.RotateTowards((Vector3)surfaceNormal, hit.normal, 0.01f*10, 500);
		}
		else

			surfaceNormal = Vector3.RotateTowards((Vector3)surfaceNormal, Vector3.up, 0.01f*2, 100);
	

		// The net vertical change per step is (checkDist − distance − dForce) × deltaTime. It is
		// zero only at a hit distance of checkDist − dForce.
		vMatrix += -Vector3.up * dForce * Time.deltaTime;
		
		Vector3 horizVelocity;
		
		
		float turn = Input.GetAxis("Horizontal");
		float rot = turn * Time.deltaTime * rSpeed;
		
		Quaternion r = Quaternion.AngleAxis(rot, transform.up);
		
		transform.rotation =  Quaternion.FromToRotation(transform.up, (Vector3)surfaceNormal) * transform.rotation;
		transform.rotation = r * transform.rotation ;

		// The tilt opposes the turn: full right input gives −30° roll, reached gradually at rate
		// deltaTime × 3.
		Quaternion qTilt = Quaternion.Euler(0,0,turn *-1* tiltAngle);
		
		vModel.localRotation = Quaternion.Slerp(vModel.localRotation, qTilt, Time.deltaTime*3);
		
		if (Input.GetAxis("Vertical") != 0)
		{
			// The y component is kept here, so the cap compares the whole vMatrix against
			// maxSpeedWithoutBoost², which is 14400 by default.
			horizVelocity = vMatrix;
			if (Input.GetButton("boost"))
			{
				// A boost skips the speed cap and adds boostMultiplyer times the normal thrust.
				// Below the health threshold, the normal capped thrust applies.
				if(Convert.ToDouble(this.shipHealthSystem.GetType().GetMethod("getHealthPercent").Invoke(this.shipHealthSystem, new object[] { })) > this.minHealthToBoost)
				{
					vMatrix += Vector3.forward * boostMultiplyer * sForce * Time.deltaTime / rigidbody.mass;
					this.shipHealthSystem.GetType().GetMethod("selfDamage").Invoke(this.shipHealthSystem, new object[] { this.boostCost });
				}
				else if (horizVelocity.sqrMagnitude > Mathf.Pow(this.maxSpeedWithoutBoost,2))
				{
				}
				else 
				{
					vMatrix += Vector3.forward * sForce * Time.deltaTime / rigidbody.mass;
				}
			}
			else if (horizVelocity.sqrMagnitude > Mathf.Pow(this.maxSpeedWithoutBoost,2))
			{
				
			}
			else 	
			{
				vMatrix += Vector3.forward * sForce * Time.deltaTime / rigidbody.mass;
			}
		}
		else
		{
			
			// With no vertical input, horizontal speed above √3 ≈ 1.73 is braked at
			// bPower/slowPower, which is 50/3 ≈ 16.7 per second.
			horizVelocity = vMatrix;
			horizVelocity.y = 0;
			if (horizVelocity.sqrMagnitude > 3f)
			{
				vMatrix += (bPower *-1 /slowPower )* horizVelocity.normalized * Time.deltaTime;
			}

		}
		
		// The Jump brake uses the full bPower and stacks with coast braking.
		if (Input.GetButton("Jump"))
		{
			horizVelocity = vMatrix;
			horizVelocity.y = 0;
			if (horizVelocity.sqrMagnitude > 3f)
			{
				vMatrix += (bPower * -1) * horizVelocity.normalized * Time.deltaTime;
			}
		}
		 


	

		// At speed 100 and a 0.02 s step: 0.0006 × 0.5 × 10000 × 0.02 = 0.06 removed.
		float dragSpeed= aeroDynamic * 0.5f *  vMatrix.sqrMagnitude * Time.deltaTime;
		vMatrix += dragSpeed *-1*vMatrix.normalized;
		

		// Because vMatrix is in local space, turning the ship swings the whole velocity with it.
		rigidbody.velocity = this.transform.TransformDirection(vMatrix);
		

	}
}
