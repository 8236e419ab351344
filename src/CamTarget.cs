/*
 * Each frame casts a ray up to 10 units along the object's local down axis and, when it hits
 * something whose parent is tagged Track, reads the surface normal of the hit.
 */
using System;
using UnityEngine;

[Serializable]
public class CamTarget : MonoBehaviour
{
	private int translateSpeed;

	private int desiredHeight;

	public CamTarget()
	{
		translateSpeed = 3;
		desiredHeight = 3;
	}

	public void Update()
	{
		object desiredPos = null;
		RaycastHit hitInfo = new RaycastHit();
		if (Physics.Raycast(transform.position, -transform.up, out hitInfo, 10f) && hitInfo.transform.parent != null && hitInfo.transform.parent.transform.tag == "Track")
		{
			desiredPos = hitInfo.normal;
		}
	}

	public void Main()
	{
	}
}
