/*
 * Drives a computer-controlled hovering ship around a track by heading for waypoints in checkVal
 * order. Start gathers the waypoints and, when a ShiftShipControl3 is present, takes its visual
 * model, velocity vector and health system and disables it. Each FixedUpdate builds the
 * local-space velocity vMatrix from hover correction, gravity, thrust or boost, drag, wall hits
 * and braking. It aligns the ship to the ground normal, turns it toward the current waypoint and
 * writes the result to the rigidbody. Trigger hits on the current waypoint advance the index.
 * setDifficulty reads shipHealthSystem for "easy", so that case needs Start to have run first.
 */
using UnityEngine;
using UnityScript.Lang;

[RequireComponent(typeof(Rigidbody))]
public class AIControl : MonoBehaviour
{
	private Vector3 surfaceNormal = Vector3.up;

	public float checkDist = 10;
	public Transform vModel;

	/// <summary>
	/// Velocity in the ship's local space; it is converted with TransformDirection before use, and
	/// its y part is cleared each step after alignment.
	/// </summary>
	private Vector3 vMatrix = Vector3.zero;

	public string horizontalControl = "";
	public string verticalControl = "";
	public object boostBut;

	public object shipID;
	public int rank = 0;
	public bool isDead = false;
	public GameObject dust;
	public GameObject steamSucker;
	public GameObject boostFlame;

	public string difficulty;

	public float sForce = 30;
	public float rSpeed = 180;
	public int rotDamper = 30;

	public int angleToBrake = 15;
	public int speedToBrake = 90;
	public float brakeTurnMultiplier = 1.2f;

	public float tiltAngle = 30;

	public float dForce = 5;

	public float aeroDynamic = 0.0006f;

	public float hHeight = 1.5f;
	public float bPower = 50f;

	private float kVal;
	private Array waypoints = new Array();
	private int currWay = 0;

	public bool raceOver = false;
	public GUISkin finishedSkin;
	public Font finishedFont;
	private Vector2 guiPos;
	private GUIStyle guiStyle;

	private object shipControl;
	private int wallDamage = 60;
	public int slowPower = 3;

	public int minHealthToBoost = 25;
	public float boostCost = 1f;

	public float maxSpeedWithoutBoost = 120f;
	public float maxSpeedWithBoost = 180f;
	public float boostMultiplyer = 2.0f;
	public float boostMultiplyerAfterBoost = 2.0f;

	public float soundBarrierBreak = 180f;

	public object predictedPos;

	public int place = -1;
	/// <summary>
	/// smoked takes one of these two values; APPEAR blocks boosting and scales applied velocity by
	/// 0.8, and checkSmokedTimer returns it to STANDBY.
	/// </summary>
	private int APPEAR = 0;
	private int STANDBY = 1;

	public int smoked;
	public int smokedBeginTime = 0;
	public int smokedTimer = 4;

	private HealthSystem shipHealthSystem;

	public AIControl()
	{
		kVal = dForce / (checkDist - hHeight);
		smoked = STANDBY;
	}

	public void Start()
	{
		surfaceNormal = transform.up;

		getWaypoints();

		if (GetComponent("ShiftShipControl3"))
		{
			vModel = GetComponent<ShiftShipControl3>().vModel;
			vMatrix = GetComponent<ShiftShipControl3>().getVMatrix();
			shipHealthSystem = GetComponent<HealthSystem>();
			GetComponent<ShiftShipControl3>().enabled = false;
		}
	}

	/// <summary>
	/// Each call subtracts from the speed caps again, so repeated calls accumulate. Any value other
	/// than "easy", "medium" or "" keeps the speeds and brake thresholds but is still stored.
	/// </summary>
	public void setDifficulty(object dif)
	{
		if (Equals(dif, "easy"))
		{
			maxSpeedWithoutBoost -= 40;
			maxSpeedWithBoost -= 40;
			speedToBrake = 80;
			angleToBrake = 5;
			boostMultiplyer = 1.3f;
			// Easy ships boost only above 85% of maximum health, for example 85 when maxHealth is
			// 100.
			minHealthToBoost = (int)((shipHealthSystem.maxHealth / 100) * 85);
		}
		else if (Equals(dif, "medium") || Equals(dif, ""))
		{
			maxSpeedWithoutBoost -= 30;
			maxSpeedWithBoost -= 30;
			speedToBrake = 90;
			angleToBrake = 10;
		}

		difficulty = (string)dif;
	}

	/// <summary>
	/// For each i from 0 to count-1 it scans every tagged object and pushes those whose checkVal
	/// equals i. The list ends up sorted by checkVal, values outside that range are dropped and
	/// duplicates are all kept. Every tagged object needs a CheckpointTriggerScript.
	/// </summary>
	public void getWaypoints()
	{
		GameObject[] holder = GameObject.FindGameObjectsWithTag("Waypoint");

		for (int i = 0; i < holder.Length; i++)
		{
			foreach (GameObject node in holder)
			{
				if (node.GetComponent<CheckpointTriggerScript>().checkVal == i)
					waypoints.Push(node);
			}
		}
	}

	public void nextWaypoint()
	{
		currWay++;
		// With 8 waypoints, 7 becomes 8 and wraps to 0; with none, the integer modulo throws
		// DivideByZeroException.
		currWay %= waypoints.length;
	}

	public void previousWaypoint()
	{
		// Adding the length first keeps the value non-negative: 0 + 8 - 1 = 7, and 7 % 8 = 7.
		currWay += waypoints.length;
		currWay -= 1;
		currWay %= waypoints.length;
	}

	public void move(object multiplier)
	{
		// Example: multiplier 2, sForce 30, a 0.02 s step and mass 1 add 1.2 to local z.
		vMatrix = vMatrix + ((Vector3.forward * System.Convert.ToSingle(multiplier) * sForce * Time.deltaTime) / GetComponent<Rigidbody>().mass);
	}

	public void brake(object hVel)
	{
		// hVel must hold a boxed Vector3. The push opposes its direction by bPower per second, 1
		// unit at a 0.02 s step.
		Vector3 velocity = (Vector3)hVel;
		vMatrix = vMatrix + ((bPower * -1 * velocity.normalized) * Time.deltaTime);
	}

	public float turn()
	{
		// Atan2 of the waypoint's local x and z gives a signed bearing in degrees, positive to the
		// right. Dividing by rotDamper scales it: 45 degrees gives 1.5, and a waypoint directly
		// behind gives 6.
		Vector3 heading = transform.InverseTransformPoint(((GameObject)waypoints[currWay]).transform.position);
		float desiredAngular = Mathf.Atan2(heading.x, heading.z) * 180 / Mathf.PI;

		return desiredAngular / rotDamper;
	}

	public void steamBJ()
	{
		Particle[] steam = steamSucker.particleEmitter.particles;

		for (int i = 0; i < steam.Length; i++)
		{
			// Pulls each particle one unit per second toward the origin of the particle space; the
			// edited copy only takes effect when assigned back.
			steam[i].position = steam[i].position - steam[i].position.normalized * Time.deltaTime;
		}

		steamSucker.particleEmitter.particles = steam;
	}

	public void OnTriggerEnter(Collider other)
	{
		// Unity delivers trigger messages to disabled scripts too, so this check keeps a disabled
		// AI from advancing.
		if (GetComponent<AIControl>().enabled)
		{
			if (other.tag == "Waypoint")
			{
				// Only the current waypoint's trigger counts, so waypoints touched out of order
				// are ignored.
				if (other.gameObject.GetComponent<CheckpointTriggerScript>().checkVal == currWay)
					nextWaypoint();
			}
		}
	}

	public void checkSmokedTimer()
	{
		if (Time.timeSinceLevelLoad - smokedBeginTime > smokedTimer)
		{
			smoked = STANDBY;
		}
	}

	public void FixedUpdate()
	{
		RaycastHit hit;

		if (!isDead)
		{
			// The smoke timer is only polled while smoked is not STANDBY.
			if (smoked != STANDBY)
				checkSmokedTimer();

			// boost fire rendering
			if (transform.GetComponent("ShiftShipControl3"))
				transform.GetComponent<ShiftShipControl3>().boostFlame.particleEmitter.emit = false;

			// steam rendering
			if (steamSucker != null && steamSucker.particleEmitter.particles.Length > 0)
				steamBJ();

			// This is a global physics setting, applied again every step.
			Physics.solverIterationCount = 2;

			// ground height checker
			if (Physics.Raycast(transform.position, -transform.up, out hit, checkDist * 10)) {

				// Below 0.5 this nudge and the 0.51 - distance lift further down both apply in the
				// same step.
				if (hit.distance < 0.5f)
				transform.Translate(0, 0.05f, 0);

				// Above 5 the ship snaps to 4.9. Between 2.075 and 5 it sinks 0.1 × (1 + d/10),
				// which is 0.13 at d = 3. Between 0.5 and 1.925 it rises by the same formula.
				// Between 1.925 and 2.075 nothing moves.
				if (hit.distance > 5) {
					transform.Translate(0, (hit.distance - 4.9f) * -1, 0);
				}
				else if (hit.distance > 2.075f)
				transform.Translate(0, 0.1f * -1 * (1 + hit.distance / 10), 0);
				else if (hit.distance < 0.5f)
				transform.Translate(0, 0.51f - hit.distance, 0);
				else if (hit.distance < 1.925f)
				transform.Translate(0, 0.1f * (1 + hit.distance / 10), 0);
				// The upward push grows as the ground gets closer: at distance 2 with checkDist 10
				// it is 8 per second.
				vMatrix += Vector3.up * (checkDist - hit.distance) * Time.deltaTime;

				// Only ground whose parent is tagged Track updates the normal and ends respawning;
				// any other surface starts it.
				if (hit.transform.parent != null && hit.transform.parent.transform.tag == "Track")
				{
					surfaceNormal = hit.normal;
					transform.GetComponent<RespawnScript>().EndRespawning();
				}
				else
				transform.GetComponent<RespawnScript>().StartRespawning();

				/* Pseudo Race Reset (respawn) */

				if (hit.transform.tag == "Respawn")
				{
					RespawnScript respawnObj = transform.GetComponent<RespawnScript>();
					vMatrix.x = 0;
					vMatrix.y = 0;
					vMatrix.z = 0;

					if (respawnObj.enabled == false)
					{
						respawnObj.enabled = true;
						respawnObj.elapsedTime = Time.timeSinceLevelLoad;
					}

					/* End Respawn Algorithm */
				}
			}
			else {
				surfaceNormal = transform.up;
				transform.GetComponent<RespawnScript>().StartRespawning();
			}

			vMatrix += -Vector3.up * dForce * Time.deltaTime;

			// A snapshot taken before thrust; it feeds the speed caps and braking.
			Vector3 startVelocity = vMatrix;

			// turn() × rotDamper restores degrees, so boosting needs the waypoint within 10
			// degrees, enough health and no smoke. Each boosting step costs boostCost health.
			if (Mathf.Abs(turn() * rotDamper) < 10 && (shipHealthSystem.shipHealth > minHealthToBoost && smoked != APPEAR))
			{
				boostFlame.particleEmitter.emit = true; // boost fire rendering
				// Speeds are compared squared, so 180 becomes 32400.
				if (startVelocity.sqrMagnitude > Mathf.Pow(maxSpeedWithBoost, 2))
					move(boostMultiplyerAfterBoost);
				else
					move( boostMultiplyer ); // boost

				shipHealthSystem.selfDamage(boostCost);
			}
			else
			{
				// Above the unboosted cap no thrust is added and only drag slows the ship.
				if (!(startVelocity.sqrMagnitude > Mathf.Pow(maxSpeedWithoutBoost, 2)))
					move (1f);

				boostFlame.particleEmitter.emit = false;
			}

			// Drag grows with squared speed: at speed 100 it is 0.0006 × 0.5 × 10000 × 0.02 =
			// 0.06.
			float drag = aeroDynamic * 0.5f * vMatrix.sqrMagnitude * Time.deltaTime;
			vMatrix += drag * -1 * vMatrix.normalized;

			// forward wall checker
			RaycastHit hitCheck;
			// The ray only reaches as far as the ship travels this step. A hit on a child of a
			// Wall-tagged object quarters speed and costs 60 health.
			if (Physics.Raycast(transform.position, transform.forward, out hitCheck, transform.TransformDirection(vMatrix).magnitude * Time.deltaTime))
			{
				if (hitCheck.transform.parent != null && hitCheck.transform.parent.transform.tag == "Wall")
				{
					vMatrix *= 0.25f;
					shipHealthSystem.selfDamage(wallDamage);
				}
			}

			// ship rotation to face terrain normal
			Quaternion norm = Quaternion.FromToRotation(transform.up, hit.normal) * transform.rotation;
			Vector3 dir = transform.InverseTransformDirection(transform.up) - transform.InverseTransformDirection(hit.normal);

			// The lerp speeds up with the forward/back mismatch between the ship's up and the
			// ground normal, at 10 plus 80 times that component.
			transform.rotation = Quaternion.Lerp(transform.localRotation, norm, Time.deltaTime * (10 + Mathf.Abs(dir.z) * 80));

			vMatrix.y = 0;

			// fun stuff
			float turnAmount = turn();
			float Angular = Time.deltaTime * rSpeed * turnAmount;

			// Above speedToBrake, a waypoint more than angleToBrake degrees off both brakes
			// against startVelocity and strengthens the turn.
			if (Mathf.Abs(turnAmount * rotDamper) > angleToBrake && vMatrix.z > speedToBrake)
			{
				this.brake(startVelocity);
				Angular *= brakeTurnMultiplier;
			}

			Quaternion turnRotation = Quaternion.AngleAxis(Angular, transform.up);

			transform.rotation = turnRotation * transform.rotation;

			// ship rotation and tilt in direction of travel
			Quaternion tiltDegree = Quaternion.Euler(0, 0, tiltAngle * (turnAmount * -1 ));
			// The roll is turnAmount × 30 degrees with no clamp, so turnAmount 1.5 leans 45
			// degrees.
			vModel.localRotation = Quaternion.Slerp(vModel.localRotation, tiltDegree, Time.deltaTime * 3);

			// actual movement
			if (smoked != APPEAR)
				GetComponent<Rigidbody>().velocity = transform.TransformDirection(vMatrix);
			else
				GetComponent<Rigidbody>().velocity = transform.TransformDirection(vMatrix) * 0.8f;
		}
		else
		{
			// A dead ship falls along its last surface normal, stops within 0.5 of the ground and
			// stops at once when nothing is below.
			if (Physics.Raycast(transform.position, -surfaceNormal, out hit, checkDist * 1000))
			{
				if (hit.distance < 0.5f)
				GetComponent<Rigidbody>().velocity = Vector3.zero;
				else
				{
					vMatrix += -Vector3.up * dForce * Time.deltaTime;
					GetComponent<Rigidbody>().velocity = transform.TransformDirection(vMatrix);
				}
			}
			else
			{
				vMatrix *= 0;
				GetComponent<Rigidbody>().velocity = Vector3.zero;
			}
		}

		// Dust follows forward speed above 15, so vMatrix.z = 40 gives 25. This runs for dead
		// ships too.
		float dustEmission = vMatrix.z - 15;

		if (dustEmission < 0)
		dustEmission = 0;

		dust.particleEmitter.maxEmission = dustEmission;
		dust.particleEmitter.minEmission = dustEmission;
	}
}
