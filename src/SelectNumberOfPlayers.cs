/*
 * Lets the user pick a player count between 2 and 4, writes it to the first Storage object's
 * DataUpdater and loads racer selection; Back removes that storage object and returns to Index.
 */
using System;
using UnityEngine;

[Serializable]
public class SelectNumberOfPlayers : MonoBehaviour
{
	private GameObject storagePoint;

	public GUISkin racerSkin;

	private int MAX_PLAYERS;

	private int players;

	public SelectNumberOfPlayers()
	{
		MAX_PLAYERS = 4;
		players = 2;
	}

	public void Start()
	{
		storagePoint = GameObject.FindGameObjectsWithTag("Storage")[0];
	}

	public System.Collections.IEnumerator wait()
	{
		yield return new WaitForSeconds(4f);
	}

	public void OnGUI()
	{
		GUI.skin = racerSkin;
		GUI.Label(new Rect(Screen.width / 2 - 130, 30f, 300f, 40f), "How Many Players?");
		// GUI.Button is evaluated first so the button always draws; the bound checks then keep
		// players at 2 or more and at MAX_PLAYERS or less.
		if (GUI.Button(new Rect(Screen.width / 2 - 200, 180f, 100f, 70f), "-") && players > 2)
		{
			players--;
		}
		if (GUI.Button(new Rect(Screen.width / 2 + 100, 180f, 100f, 70f), "+") && players < MAX_PLAYERS)
		{
			players++;
		}
		GUI.Label(new Rect(Screen.width / 2, 200f, 50f, 50f), players.ToString());
		if (GUI.Button(new Rect(
			camera.pixelWidth - 300, 
			camera.pixelHeight - 60, 
			100f, 
			40f), 
			"Back", 
			"label"))
		{
			Camera.main.SendMessage("fadeOut");
			StartCoroutine(wait());
			// Destroying the storage object drops any settings before returning to Index.
			UnityScript.Lang.UnityRuntimeServices.Invoke(
				storagePoint.GetComponent("DataUpdater"), 
				"DestroySelf", 
				new object[0], 
				typeof(MonoBehaviour));
			Application.LoadLevel("Index");
		}
		if (GUI.Button(new Rect(
			camera.pixelWidth - 200, 
			camera.pixelHeight - 60, 
			150f, 
			40f), 
			"START RACE", 
			"label"))
		{
			// players is set by name on the DataUpdater, where the racer menu later compares it
			// with thisPlayer.
			Boo.Lang.Runtime.RuntimeServices.SetProperty(
			storagePoint.GetComponent("DataUpdater"), 
			"players", 
			players);
			Camera.main.SendMessage("fadeOut");
			StartCoroutine(wait());
			Application.LoadLevel("SelectPlayer");
		}
	}

	public void Main()
	{
	}
}
