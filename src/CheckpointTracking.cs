/*
 * Holds one public integer, currCheck, which starts at zero; nothing here changes it.
 */
using System;
using UnityEngine;

[Serializable]
public class CheckpointTracking : MonoBehaviour
{
	public int currCheck;

	public CheckpointTracking()
	{
		currCheck = 0;
	}

	public void Main()
	{
	}
}
