/*
 * Rolls the object about its local forward axis at a fixed 36 degrees per second.
 */
using System;
using UnityEngine;

[Serializable]
public class DisplayRotation : MonoBehaviour
{
	public void Update()
	{
		transform.Rotate(Vector3.forward, 36f * Time.deltaTime, Space.Self);
	}

	public void Main()
	{
	}
}
