/*
 * Steers a hovering ship through waypoints ordered by checkVal using constant thrust, with no
 * boost, health or braking. Each FixedUpdate casts a ray along the last surface normal, corrects
 * the hover height and adds gravity, thrust and drag to the local velocity vMatrix. It then aligns
 * the ship to the ground, eases its forward axis toward the current waypoint's forward axis and
 * adds a fixed-rate turn of -1, 0 or 1. Trigger hits on the current waypoint advance the wrapping
 * index.
 */
using UnityEngine;
using UnityScript.Lang;

[RequireComponent(typeof(Rigidbody))]
public class AIControlBackUp : MonoBehaviour
{
	/// <summary>
	/// Held boxed as an object and cast back to Vector3 for the raycast; FixedUpdate reseeds it if
	/// it is null.
	/// </summary>
	private object surfaceNormal;

	public float checkDist = 10;
	public Transform vModel;

	private Vector3 vMatrix = Vector3.zero;

	public string horizontalControl = "";
	public string verticalControl = "";
	public object boostBut;

	public object shipID;

	public float sForce = 30;
	public float rSpeed = 180;

	public float tiltAngle = 30;

	public float dForce = 5;

	public float aeroDynamic = 0.0006f;

	public float hHeight = 1.5f;
	public float bPower = 50f;
	private float kVal;

	private Array waypoints = new Array();
	private int currWay = 0;

	public int slowPower = 3;

	public int minHealthToBoost = 25;
	public float boostCost = 1f;

	public float maxSpeedWithoutBoost = 120f;
	public float maxSpeedWithBoost = 180f;
	public float boostMultiplyer = 2.0f;
	public float boostMultiplyerAfterBoost = 2.0f;

	public float soundBarrierBreak = 180f;

	public object predictedPos;

	private object shipHealthSystem;

	public AIControlBackUp()
	{
		kVal = dForce / (checkDist - hHeight);
	}

	public void Start()
	{
		surfaceNormal = transform.up;

		getWaypoints();
	}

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
		currWay %= waypoints.length;
	}

	public void previousWaypoint()
	{
		currWay += waypoints.length;
		currWay -= 1;
		currWay %= waypoints.length;
	}

	public void move(object multiplier)
	{
		vMatrix = vMatrix + ((Vector3.forward * System.Convert.ToSingle(multiplier) * sForce * Time.deltaTime) / GetComponent<Rigidbody>().mass);
	}

	public int turn()
	{
		// Both values are quaternion y components multiplied by 180/π, so 0.1 becomes about 5.73.
		// The dead zone of 5 therefore matches a component difference of about 0.087.
		float desiredAngular = ((GameObject)waypoints[currWay]).transform.localRotation.y * (180 / Mathf.PI);
		float playerAngular = transform.localRotation.y * (180 / Mathf.PI);
		int left = -1;
		int right = 1;
		float angleDiff = playerAngular - desiredAngular;
		// Logs the waypoint index on every call.
		print(currWay);
		// Steering is three-valued: -1 for left, 1 for right, and 0 within a 5 unit dead zone.
		if (angleDiff > 5)
		{
			return left;
		}
		else if (angleDiff < -5)
		{
			return right;
		}
		else
			return 0;
	}

	public void OnTriggerEnter(Collider other)
	{
		// Only waypoints carry a CheckpointTriggerScript.
		if (other.tag == "Waypoint" && other.gameObject.GetComponent<CheckpointTriggerScript>().checkVal == currWay)
		nextWaypoint();
	}

	public void FixedUpdate()
	{
		Physics.solverIterationCount = 2;

		if (surfaceNormal == null)
			surfaceNormal = transform.up;

		// ground height checker
		RaycastHit hit;
		// The ray reaches checkDist × 1000 along the last stored normal.
		if (Physics.Raycast(transform.position, -(Vector3)surfaceNormal, out hit, checkDist * 1000)) {

			// Below 0.5 this adds to the 0.075 rise below, for 0.125 in total.
			if (hit.distance < 0.5f)
			transform.Translate(0, 0.05f, 0);

			// Nudges a fixed 0.075 per step toward a height between 1.925 and 2.075.
			if (hit.distance > 2.075f)
			transform.Translate(0, 0.075f * -1, 0);
			else if (hit.distance < 1.925f)
			transform.Translate(0, 0.075f, 0);
			vMatrix += Vector3.up * (checkDist - hit.distance) * Time.deltaTime;

			// The normal is taken from whatever surface was hit, with no tag check.
			surfaceNormal = hit.normal;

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
		else
			surfaceNormal = transform.up;

		vMatrix += -Vector3.up * dForce * Time.deltaTime;

		// Thrust is added every step, whatever the current speed.
		move(1f);

		float drag = aeroDynamic * 0.5f * vMatrix.sqrMagnitude * Time.deltaTime;
		vMatrix += drag * -1 * vMatrix.normalized;

		// forward height checker
		RaycastHit hitCheck;
		if (Physics.Raycast(transform.position, transform.forward, out hitCheck, transform.TransformDirection(vMatrix).magnitude * Time.deltaTime))
		{
			// Forward hits whose texture coordinates lie within 0.05 of the ground hit's in both
			// axes are treated as the same surface. Any other Track-tagged hit quarters speed.
			// Texture coordinates are only filled for mesh colliders.
			if(!(hitCheck.textureCoord.x < hit.textureCoord.x + 0.05f && hitCheck.textureCoord.x > hit.textureCoord.x - 0.05f &&
			hitCheck.textureCoord.y < hit.textureCoord.y + 0.05f && hitCheck.textureCoord.y > hit.textureCoord.y - 0.05f))
			{
				if (hitCheck.transform.tag == "Track")
				vMatrix *= 0.25f;
			}

			print(hitCheck.transform.tag);
		}

		Quaternion norm = Quaternion.FromToRotation(transform.up, hit.normal) * transform.rotation;
		Vector3 dir = transform.InverseTransformDirection(transform.up) - transform.InverseTransformDirection(hit.normal);

		transform.rotation = Quaternion.Lerp(transform.localRotation, norm, Time.deltaTime * (10 + Mathf.Abs(dir.z) * 80));

		// Eases the ship's forward axis toward the current waypoint's forward axis at a rate of 3
		// per second.
		norm = Quaternion.FromToRotation(transform.forward, ((GameObject)waypoints[currWay]).transform.forward) * transform.rotation;

		transform.rotation = Quaternion.Lerp(transform.rotation, norm, Time.deltaTime * 3);

		vMatrix.y = 0;

		// fun stuff
		int turnAmount = turn();
		// With rSpeed 180 and a 0.02 s step, each nonzero turn is 3.6 degrees.
		float Angular = turnAmount * Time.deltaTime * rSpeed;

		Quaternion turnRotation = Quaternion.AngleAxis(Angular, transform.up);

		transform.rotation = turnRotation * transform.rotation;

		Quaternion tiltDegree = Quaternion.Euler(0, 0, turnAmount * -1 * tiltAngle);
		vModel.localRotation = Quaternion.Slerp(vModel.localRotation, tiltDegree, Time.deltaTime * 3);

		GetComponent<Rigidbody>().velocity = transform.TransformDirection(vMatrix);
	}
}
