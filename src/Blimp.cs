/*
 * Each frame spins the two propellers in opposite directions about the body's up axis, then turns
 * the body and moves it forward.
 */
using System;
using UnityEngine;

[Serializable]
public class Blimp : MonoBehaviour
{
	public GameObject propeller1;

	public GameObject propeller2;

	private int rotationSpeed;

	private int movementSpeed;

	private int propellerRotationSpeed;

	public void Start()
	{
		rotationSpeed = 7;
		movementSpeed = 50;
		propellerRotationSpeed = 50;
	}

	public void Update()
	{
		propeller1.transform.Rotate(transform.up, propellerRotationSpeed * -1f * Time.deltaTime);
		propeller2.transform.Rotate(transform.up, propellerRotationSpeed * Time.deltaTime);
		transform.Rotate(transform.up * (rotationSpeed * -1) * Time.deltaTime);
		// TransformPoint turns a local step of 50 × deltaTime forward into world space, so the
		// motion follows the current heading.
		transform.position = transform.TransformPoint(Vector3.forward * movementSpeed * Time.deltaTime);
	}

	public void Main()
	{
	}
}
