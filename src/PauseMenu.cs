/*
 * Pauses a race by forcing Time.timeScale and Time.fixedDeltaTime to zero each frame while
 * gamePaused holds, and restores the timestep saved in Start otherwise. Update reads the Pause
 * button and a horizontal axis through release latches so a held input acts once. OnGUI draws a
 * yes/no quit prompt; no resumes, and yes asks the RaceWatcher to end the race.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class PauseMenu : MonoBehaviour
{
	public bool gamePaused;

	public GUISkin pauseSkin;

	public bool canPause;

	private bool exitingGame;

	private object fixedDeltaTimeOld;

	private bool pauseFingerLifted;

	private bool horizontalFingerLifted;

	public Vector2 pausePos;

	public int pauseWidth;

	public int pauseHeight;

	public Texture2D pauseTexture;

	public Vector2 quitPos;

	public int quitWidth;

	public int quitHeight;

	public Texture2D quitTexture;

	public Vector2 yesPos;

	public int yesWidth;

	public int yesHeight;

	public Texture2D yesTexture;

	public Texture2D yesTextureLit;

	public Vector2 noPos;

	public int noWidth;

	public int noHeight;

	public Texture2D noTexture;

	public Texture2D noTextureLit;

	/// <summary>
	/// Index 0 holds the yes texture and index 1 the no texture; currentSelection indexes into it.
	/// </summary>
	private UnityScript.Lang.Array selections;

	private int currentSelection;

	private object raceWatcher;

	private object storage;

	private bool updateReady;

	public PauseMenu()
	{
		gamePaused = false;
		pausePos = new Vector2(0f, 0f);
		pauseWidth = 978;
		pauseHeight = 532;
		quitPos = new Vector2(0f, 0f);
		quitWidth = 182;
		quitHeight = 50;
		yesPos = new Vector2(0f, 0f);
		yesWidth = 150;
		yesHeight = 77;
		noPos = new Vector2(0f, 0f);
		noWidth = 121;
		noHeight = 77;
		selections = new UnityScript.Lang.Array();
		currentSelection = 1;
		canPause = false;
		exitingGame = false;
		pauseFingerLifted = true;
		horizontalFingerLifted = true;
		updateReady = false;
	}

	public void Start()
	{
		selections.Add(yesTexture);
		selections.Add(noTexture);
		raceWatcher = GameObject.FindGameObjectsWithTag("racewatcher")[0].GetComponent("RaceWatcher");
		storage = GameObject.FindGameObjectsWithTag("Storage")[0].GetComponent("DataUpdater");
		canPause = false;
		fixedDeltaTimeOld = Time.fixedDeltaTime;
		// Update and OnGUI do nothing until Start has filled selections, found the RaceWatcher and
		// storage, and saved the fixed timestep.
		updateReady = true;
	}

	public void OnGUI()
	{
		Texture2D shownTexture = null;
		if (gamePaused && !exitingGame && updateReady)
		{
			GUI.DrawTexture(new Rect(Screen.width / 2 - pausePos.x, pausePos.y, pauseWidth, pauseHeight), pauseTexture);
			GUI.DrawTexture(new Rect(Screen.width / 2 - quitPos.x, quitPos.y, quitWidth, quitHeight), quitTexture);
			// Each option shows its lit texture only while it is the current selection.
			if (RuntimeServices.EqualityOperator(selections[currentSelection], yesTexture))
			{
				shownTexture = yesTextureLit;
			}
			else
			{
				shownTexture = yesTexture;
			}
			GUI.DrawTexture(new Rect(Screen.width / 2 - yesPos.x, yesPos.y, yesWidth, yesHeight), shownTexture);
			if (RuntimeServices.EqualityOperator(selections[currentSelection], noTexture))
			{
				shownTexture = noTextureLit;
			}
			else
			{
				shownTexture = noTexture;
			}
			GUI.DrawTexture(new Rect(Screen.width / 2 - noPos.x, noPos.y, noWidth, noHeight), shownTexture);
		}
	}

	public void gotoMenu()
	{
		Time.timeScale = 1f;
		// Undoes the pause freeze before handing off to RaceWatcher's endRace.
		Time.fixedDeltaTime = RuntimeServices.UnboxSingle(fixedDeltaTimeOld);
		UnityScript.Lang.UnityRuntimeServices.Invoke(
			GameObject.FindGameObjectsWithTag("racewatcher")[0].GetComponent("RaceWatcher"),
			"endRace", 
			new object[0], 
			typeof(MonoBehaviour)
		);
	}

	public void Update()
	{
		if (!updateReady)
			return;
			
		// Time values are rewritten every frame, so any other script's change to timeScale is
		// overridden while this component updates.
		if (gamePaused && !exitingGame)
		{
			Time.timeScale = 0f;
			Time.fixedDeltaTime = 0f;
		}
		else
		{
			Time.timeScale = 1f;
			Time.fixedDeltaTime = RuntimeServices.UnboxSingle(fixedDeltaTimeOld);
		}
		if (pauseFingerLifted)
		{
			// Toggling needs canPause and is refused once playersFinished equals the stored player
			// count; pauseFingerLifted stops a held button from toggling again until Pause is
			// released.
			if (Input.GetButton("Pause") && canPause && !RuntimeServices
				.EqualityOperator(RuntimeServices.GetProperty(raceWatcher, "playersFinished"), RuntimeServices
					.GetProperty(storage, "players")))
			{
				if (gamePaused)
				{
					gamePaused = false;
				}
				else
				{
					// Opening the menu always starts on index 1, the no option.
					currentSelection = 1;
					gamePaused = true;
				}
				pauseFingerLifted = false;
			}
		}
		else if (Input.GetButtonUp("Pause"))
		{
			pauseFingerLifted = true;
		}
		// The axis must pass 0.85 to step the selection and fall below 0.4, with the button up, to
		// re-arm; values in between keep the latch closed. With two entries each step toggles
		// between 0 and 1.
		if (horizontalFingerLifted && gamePaused && 
			(Mathf.Abs(Input.GetAxis("HorizontalMenuControl")) > 0.85f || 
			Input.GetButton("HorizontalMenuControl")))
		{
			currentSelection += 1;
			if (currentSelection >= selections.length)
			{
				currentSelection = 0;
			}
			horizontalFingerLifted = false;
		}
		if (Mathf.Abs(Input.GetAxis("HorizontalMenuControl")) < 0.4f && !Input.GetButton("HorizontalMenuControl"))
		{
			horizontalFingerLifted = true;
		}
		if (gamePaused && Input.GetButton("MenuSelect"))
		{
			// Selection 1 (no) resumes; selection 0 (yes) leaves through gotoMenu.
			if (currentSelection == 1)
			{
				gamePaused = false;
			}
			else
			{
				gotoMenu();
			}
		}
	}

	public void Main()
	{
	}
}
