/*
 * Exposes an inspector-assigned array of Transforms, checkArray, and runs no logic of its own.
 */
using System;
using UnityEngine;

[Serializable]
public class CheckArrayHolder : MonoBehaviour
{
	public Transform[] checkArray;

	public CheckArrayHolder()
	{
	}

	public void Main()
	{
	}
}
