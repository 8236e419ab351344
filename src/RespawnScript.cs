/*
 * Returns a racer to spawnPoint after a delay, driven by repeated StartRespawning calls. The first
 * call after EndRespawning or a finished respawn stamps the level time. Once respawnTime seconds
 * have passed, it moves and rotates the body to spawnPoint, stops it, and revives a dead
 * ShiftShipControl3 or AIControl component.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class RespawnScript : MonoBehaviour
{
	public Transform spawnPoint;

	public float elapsedTime;

	public float respawnTime;

	public bool toRespawn;

	public bool toSetElapsedTime;

	public RespawnScript()
	{
		elapsedTime = 0f;
		respawnTime = 3f;
		toRespawn = false;
		toSetElapsedTime = true;
	}

	public void Start()
	{
		elapsedTime = Time.timeSinceLevelLoad;
	}

	public void respawn()
	{
		transform.position = spawnPoint.position;
		transform.rotation = spawnPoint.rotation;
		rigidbody.velocity = Vector3.zero;
	}

	public void EndRespawning()
	{
		toSetElapsedTime = true;
	}

	public void StartRespawning()
	{
		// With respawnTime 3, a first call at level time 10 stamps 10, and the respawn fires on
		// the first call after 13. timeSinceLevelLoad is scaled time, so a timeScale of 0 stalls
		// the countdown.
		if (toSetElapsedTime)
		{
			elapsedTime = Time.timeSinceLevelLoad;
			toSetElapsedTime = false;
		}
		if (Time.timeSinceLevelLoad > elapsedTime + respawnTime)
		{
			respawn();
			toSetElapsedTime = true;
			toRespawn = false;
			if (RuntimeServices.ToBool(transform.GetComponent("ShiftShipControl3")))
			{
				RuntimeServices.SetProperty(transform.GetComponent("ShiftShipControl3"), "respawned", true);
				// Only a dead ship is revived: isDead is cleared, vMatrix is multiplied by 0
				// through the runtime operator, and HealthSystem's healthAfterDeath runs.
				if (RuntimeServices.ToBool(RuntimeServices.GetProperty(transform.GetComponent("ShiftShipControl3"), "isDead")))
				{
					RuntimeServices.SetProperty(transform.GetComponent("ShiftShipControl3"), "isDead", false);
					RuntimeServices.SetProperty(transform.GetComponent("ShiftShipControl3"), "vMatrix", RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.GetProperty(transform.GetComponent("ShiftShipControl3"), "vMatrix"), 0));
					UnityScript.Lang.UnityRuntimeServices.Invoke(transform.GetComponent("HealthSystem"), "healthAfterDeath", new object[0], typeof(MonoBehaviour));
				}
			}
			if (RuntimeServices.ToBool(RuntimeServices.GetProperty(transform.GetComponent("AIControl"), "isDead")))
			{
				RuntimeServices.SetProperty(transform.GetComponent("AIControl"), "isDead", false);
				RuntimeServices.SetProperty(transform.GetComponent("AIControl"), "vMatrix", RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.GetProperty(transform.GetComponent("AIControl"), "vMatrix"), 0));
				UnityScript.Lang.UnityRuntimeServices.Invoke(transform.GetComponent("HealthSystem"), "healthAfterDeath", new object[0], typeof(MonoBehaviour));
			}
			// Velocity is zeroed again after the control components have been updated.
			transform.rigidbody.velocity = Vector3.zero;
		}
	}

	public void Update()
	{
	}

	public void Main()
	{
	}
}
