/*
 * Keeps race settings alive across scene loads; the menu scripts read and write its fields, such
 * as players and prefab1 to prefab4, by name.
 */
using System;
using UnityEngine;

[Serializable]
public class DataUpdater : MonoBehaviour
{
	public int players;

	public int computers;

	public Transform prefab1;

	public Transform prefab2;

	public Transform prefab3;

	public Transform prefab4;

	public int numberOfLaps;

	public Transform comPreFab1;

	public Transform comPreFab2;

	public Transform comPreFab3;

	public bool priorityData;

	public string track;

	public string difficulty;

	public void Awake()
	{
		// With more than one Storage-tagged object present, this GameObject is destroyed instead
		// of kept.
		if (GameObject.FindGameObjectsWithTag("Storage").Length > 1)
		{
			DestroySelf();
		}
		else
		{
			DontDestroyOnLoad(this);
		}
	}

	public void DestroySelf()
	{
		UnityEngine.Object.Destroy(gameObject);
	}

	public void Main()
	{
	}
}
