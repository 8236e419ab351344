/*
 * Spins the object about z at RotationSpeed degrees per second by rewriting its Euler angles every
 * frame.
 */
using System;
using UnityEngine;

[Serializable]
public class CogScript : MonoBehaviour
{
	public int RotationSpeed;

	public void Update()
	{
		float newZ = transform.eulerAngles.z + Time.deltaTime * RotationSpeed;
		Vector3 angles = transform.eulerAngles;
		angles.z = newZ;
		transform.eulerAngles = angles;
	}

	public void Main()
	{
	}
}
