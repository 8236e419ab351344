/*
 * Reports racers passing through this trigger to a shared race-tracking component. Start finds
 * that component once, and each physics step in which a player or AI ship overlaps the trigger
 * sends the ship's ID and this checkpoint's id, then asks for the ranking to be recomputed.
 */
using System;
using UnityEngine;

[Serializable]
public class checkpoint : MonoBehaviour
{
	public int id;

	public bool visibleCheckpoint;

	public object raceWatcher;

	public checkpoint() => id = 0;

	public void Start()
	{
		// Only the first object tagged "racewatcher" is used; if none exists, indexing the empty
		// array throws.
		var watchers = global::UnityEngine.GameObject.FindGameObjectsWithTag("racewatcher");
		raceWatcher = watchers[0].GetComponent("RaceWatcher");
	}

	public void OnTriggerStay(Collider other)
	{
		object shipId;
		// Player ships are recognised by their parent's tag, and AI ships by the collider's own
		// tag.
		if (other.transform.parent != null)
		{
			if (other.transform.parent.tag == "Player")
			{
				shipId = global::Boo.Lang.Runtime.RuntimeServices.GetProperty(other.transform.parent.GetComponent("ShiftShipControl3"), "shipID");
				// Position is updated before ranking so that the ranking sees this checkpoint.
				global::UnityScript.Lang.UnityRuntimeServices.Invoke(raceWatcher, "updateRacerPos", new object[]{shipId, id}, typeof( MonoBehaviour));
				global::UnityScript.Lang.UnityRuntimeServices.Invoke(raceWatcher, "updateRanking", new object[0], typeof( MonoBehaviour));
			}
		}
		else if (other.transform.tag == "AI")
		{
			shipId = global::Boo.Lang.Runtime.RuntimeServices.GetProperty(other.GetComponent("AIControl"), "shipID");
			global::UnityScript.Lang.UnityRuntimeServices.Invoke(raceWatcher, "updateRacerPos", new object[]{shipId, id}, typeof( MonoBehaviour));
			global::UnityScript.Lang.UnityRuntimeServices.Invoke(raceWatcher, "updateRanking", new object[0], typeof( MonoBehaviour));
		}
	}
}
