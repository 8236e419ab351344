/*
 * Gives a trigger object an id and a visibility flag.
 */
using System;
using UnityEngine;

[Serializable]
public class triggertimer : MonoBehaviour
{
	public object id;

	public bool visibleCheckpoint;

	public void OnTriggerEnter(Collider other)
	{
	}
}
