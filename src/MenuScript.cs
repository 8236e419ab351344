/*
 * Runs one player's racer choice: Start finds the shared DataUpdater and works out which player is
 * choosing, and Prev and Next cycle through the racer models so only one shows at a time. The
 * confirm button stores the chosen prefab in that player's slot, then reloads this scene for the
 * next player or moves on to track selection. The player number is not saved in storage; each load
 * re-derives it from how many prefab slots are already filled.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class MenuScript : MonoBehaviour
{
	private GameObject storagePoint;

	public Texture2D textureUsed;

	public Texture2D incTexture;

	public Texture2D decTexture;

	public GUISkin racerSkin;

	public Transform[] racers;

	public string[] racerName;

	public Transform[] racerPrefabs;

	private int racerSelect;

	private int thisPlayer;

	public MenuScript()
	{
		racerSelect = 0;
		thisPlayer = 1;
	}

	public void Start()
	{
		updateDisplayShip();
		// With several Storage objects, the one whose priorityData is true is used; if more than
		// one is, the last in the returned array wins.
		GameObject[] storages = GameObject.FindGameObjectsWithTag("Storage");
		if (storages.Length == 1)
		{
			storagePoint = storages[0];
		}
		else
		{
			for (int i = 0; i < storages.Length; i++)
			{
				if (RuntimeServices.ToBool(RuntimeServices.GetProperty(storages[i].GetComponent("DataUpdater"), "priorityData")))
				{
					storagePoint = storages[i];
				}
			}
		}
		object storageData = storagePoint.GetComponent(typeof(DataUpdater));
		// The player number is the first empty prefab slot: with prefab1 set and prefab2 null,
		// thisPlayer becomes 2. If all four are set, it keeps the constructor's 1.
		if (RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(storageData, "prefab1"), null))
		{
			thisPlayer = 1;
		}
		else if (RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(storageData, "prefab2"), null))
		{
			thisPlayer = 2;
		}
		else if (RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(storageData, "prefab3"), null))
		{
			thisPlayer = 3;
		}
		else if (RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(storageData, "prefab4"), null))
		{
			thisPlayer = 4;
		}
	}

	public void updateDisplayShip()
	{
		// Hides every racer model, then shows only the one at racerSelect.
		for (int i = 0; i < racers.Length; i++)
		{
			RuntimeServices.SetProperty(racers[RuntimeServices.NormalizeArrayIndex(racers, i)]
				.GetComponent(typeof(MeshRenderer)), "enabled", false);
		}
		RuntimeServices.SetProperty(racers[RuntimeServices.NormalizeArrayIndex(racers, racerSelect)]
			.GetComponent(typeof(MeshRenderer)), "enabled", true);
	}

	public System.Collections.IEnumerator wait()
	{
		yield return new WaitForSeconds(4f);
	}

	public void OnGUI()
	{
		GUI.skin = racerSkin;
		// A single player gets a plain heading; otherwise the heading names the player, for
		// example "Player 2 - Select your racer".
		if (RuntimeServices.EqualityOperator(
			RuntimeServices.GetProperty(
				storagePoint.GetComponent("DataUpdater"),
				"players"), 1))
		{
			GUI.Label(new Rect(Screen.width / 2 - 150, 30f, 300f, 40f), "Select your racer");
		}
		else
		{
			GUI.Label(new Rect(Screen.width / 2 - 350, 30f, 300f, 40f), RuntimeServices
				.op_Addition(RuntimeServices.op_Addition("Player ", thisPlayer), " - Select your racer"));
		}
		GUI.Label(new Rect(Screen.width / 2 - 150, 60f, 300f, 40f), racerName[RuntimeServices
			.NormalizeArrayIndex(racerName, racerSelect)]);
		if (GUI.Button(new Rect(200f, 180f, 100f, 70f), "{ Prev"))
		{
			// Prev wraps: from 0 it jumps to the last racer.
			if (racerSelect > 0)
			{
				racerSelect--;
				updateDisplayShip();
			}
			else if (racerSelect == 0)
			{
				racerSelect = racers.Length - 1;
				updateDisplayShip();
			}
		}
		if (GUI.Button(new Rect(Screen.width - 280, 180f, 100f, 70f), "Next }"))
		{
			// Next wraps the other way: with three racers, pressing it at index 2 returns to 0.
			if (racerSelect < racers.Length - 1)
			{
				racerSelect++;
				updateDisplayShip();
			}
			else if (racerSelect == racers.Length - 1)
			{
				racerSelect = 0;
				updateDisplayShip();
			}
		}
		if (GUI.Button(new Rect(
			camera.pixelWidth - 200, 
			camera.pixelHeight - 60, 
			150f, 
			40f), 
			"Select Track }", 
			"label"))
		{
			// The prefab goes into the first empty slot, the same one Start used for thisPlayer;
			// racerPrefabs must line up with racers index for index.
			object storageData = storagePoint.GetComponent(typeof(DataUpdater));
			if (RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(storageData, "prefab1"), null))
			{
				RuntimeServices.SetProperty(storageData, "prefab1", racerPrefabs[RuntimeServices
					.NormalizeArrayIndex(racerPrefabs, racerSelect)]);
			}
			else if (RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(storageData, "prefab2"), null))
			{
				RuntimeServices.SetProperty(storageData, "prefab2", racerPrefabs[RuntimeServices
					.NormalizeArrayIndex(racerPrefabs, racerSelect)]);
			}
			else if (RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(storageData, "prefab3"), null))
			{
				RuntimeServices.SetProperty(storageData, "prefab3", racerPrefabs[RuntimeServices
					.NormalizeArrayIndex(racerPrefabs, racerSelect)]);
			}
			else if (RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(storageData, "prefab4"), null))
			{
				RuntimeServices.SetProperty(storageData, "prefab4", racerPrefabs[RuntimeServices
					.NormalizeArrayIndex(racerPrefabs, racerSelect)]);
			}
			Camera.main.SendMessage("fadeOut");
			StartCoroutine(wait());
			// When thisPlayer equals the player count, everyone has chosen and SelectTrack loads;
			// otherwise SelectPlayer reloads. With 2 players, player 1 reloads this scene and
			// player 2 moves on.
			if (RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(
				storagePoint.GetComponent("DataUpdater"), 
				"players"), thisPlayer))
			{
				Application.LoadLevel("SelectTrack");
			}
			else
			{
				Application.LoadLevel("SelectPlayer");
			}
		}
	}

	public void Main()
	{
	}
}
