/*
 * Spawns a sparks prefab instance at the first contact point when a collision starts and records
 * it in a late-bound UnityScript array; collision exit walks that array by index, and every
 * collision event writes a debug log.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class CollisionSparks : MonoBehaviour
{
	public GameObject sparks;

	private object sparksParticles;

	public void Start()
	{
		sparksParticles = new UnityScript.Lang.Array();
	}

	public void Update()
	{
	}

	/// <summary>
	/// The sparks spawn at the collision's first contact point.
	/// </summary>
	public void OnCollisionEnter(Collision collision)
	{
		Debug.Log("TEST");
		// The instance takes this object's rotation and is appended through a run-time call to the
		// array's add method.
		UnityScript.Lang.UnityRuntimeServices.Invoke(sparksParticles, "add", new object[1]
		{
			UnityEngine.Object.Instantiate(sparks, collision.contacts[0].point, transform.rotation)
		}, typeof(MonoBehaviour));
	}

	public void OnCollisionStay(Collision collision)
	{
		Debug.Log("TEST");
	}

	public void OnCollisionExit(Collision collision)
	{
		int index = 0;
		// The loop bound is the array's length, read and compared at run time because
		// sparksParticles is typed as object.
		while (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", index, RuntimeServices.GetProperty(sparksParticles, "length"))))
		{
			UnityEngine.Object.Destroy((UnityEngine.Object)RuntimeServices.Coerce(RuntimeServices.GetSlice(this, "sparksParticles", new object[1]
			{
				index
			}), typeof(UnityEngine.Object)));
			index += 1;
		}
		Debug.Log("TEST");
	}

	public void Main()
	{
	}
}
