/*
 * Drives a racing game's start menu from a gamepad or keyboard and draws it with Unity's
 * immediate-mode GUI. The `selections` Array holds the current screen's items, and each item is
 * recognised by reference equality with a texture field or with the racer and hint texture arrays.
 * Update moves `currentSelection` through that list, changes values, and on select calls a handle
 * method that sets `state` and rebuilds `selections` through a load method. OnGUI draws the screen
 * that `state` names, lighting whichever item `currentSelection` points at. StartRace copies the
 * choices onto a `DataUpdater` on a storage object tagged "Storage" and loads the chosen track's
 * scene.
 */
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Lets Unity call the event methods outside play mode too, so the menu can draw in the editor;
/// Update and OnGUI still do nothing until Start has set updateReady.
/// </summary>
[ExecuteInEditMode]
public class MenuScreen : MonoBehaviour {

	// Camera Controller
	private object camEffects = null;

	// skin for fonts and such
	public GUISkin guiSkin;

	// native vertical resolution of the menu
	public float nativeVerticalResolution = 1200.0f;

	// running in a web player
	public bool isWebPlayer = Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer;
 

	// scale value, reducing the size of the images smaller than textures
	private float scale = 1.5f;

	// menu controlling framework:
	private int currentSelection = 0;
	
	// list of indexes and keywords
	private Array selections = new Array();

	/************************
		MENU BG AND LOGO
	************************/

	// Logo
	public Texture2D logo;
	
	// main background
	public Texture2D mainBG; 
	
	// Exit button
	public Texture2D menuExit;
	
	// Exit Lit button
	public Texture2D menuExitLit;
	
	
	// Multiplayer button
	public Texture2D menuMultiplayer;
	
	// multiplayer selected
	public Texture2D menuMultiplayerLit;
	
	// Single player button
	public Texture2D menuSinglePlayer;

	// single player selected
	public Texture2D menuSinglePlayerLit;
			
	// Logo position
	public Vector2 logoOffset = new Vector2(0,0);
	
	// position of new game, hi scores and exit buttons
	public Vector2 newButtonOffset = new Vector2(0,0);
	/// <summary>
	/// Every draw method takes x as camera.pixelWidth minus offset.x, so these x values are
	/// measured leftward from the right edge of the view, while y is measured down from the top.
	/// </summary>
	public Vector2 multiplayerButtonOffset = new Vector2(0,0);
	public Vector2 scoresButtonOffset = new Vector2(0,0);
	public Vector2 quitButtonOffset = new Vector2(0,0);

	// main background
	public Vector2 menuBGOffset = new Vector2(0,0);
		
	// logo width and height
	private float logoWidth;
	/// <summary>
	/// Widths are filled by the constructor as texture pixel width divided by scale, e.g. 467 / 1.5
	/// ≈ 311.3 for each main button.
	/// </summary>
	private float newButtonWidth;
	private float multiplayerButtonWidth;
	private float scoresButtonWidth;
	private float quitButtonWidth;
	private float menuBGWidth;
	
	/// <summary>
	/// Heights follow the same rule, e.g. 196 / 1.5 ≈ 130.7 for each main button and 200 / 1.5 ≈
	/// 133.3 for the logo.
	/// </summary>
	private float logoHeight;
	private float newButtonHeight;
	private float multiplayerButtonHeight;
	private float scoresButtonHeight;
	private float quitButtonHeight;
	private float menuBGHeight;

	/**************************
		SUB MENU COMPONENTS
	**************************/
	
 	// AI Racers
 	public Texture2D menuAIracers;
 	
 	// AI selected
 	public Texture2D menuAIracersLit;
 	
 	// Back button for Sub-Menu
	public Texture2D menuBackButton;
	
	// Back button selected for Sub-Menu
	public Texture2D menuBackButtonLit;
	
	// Difficulty for Sub-Menu
	public Texture2D menuDifficulty;
	
	// Difficulty selected for Sub-Menu
	public Texture2D menuDifficultyLit;
	
	// Left Arrow for Sub-Menu
	public Texture2D menuLeftArrow;
	
	// Left Arrow selected for Sub-Menu
	public Texture2D menuLeftArrowLit;
	
	// Next button for Sub-Menu
	public Texture2D menuNextButton;
	
	// Next button selected for Sub-Menu
	public Texture2D menuNextButtonLit;
	
	// Start button for Sub-Menu
	public Texture2D menuStartButton;
	
	// Start button selected for Sub-Menu
	public Texture2D menuStartButtonLit;
	
	// Player select for Sub-Menu
	public Texture2D menuPlayerSelect;
	
	// Player select selected for Sub-Menu
	public Texture2D menuPlayerSelectLit;
	
	// Right Arrow for Sub-Menu
	public Texture2D menuRightArrow;
	
	// Right Arrow selected for Sub-Menu
	public Texture2D menuRightArrowLit;
	
	// Sub-Menu BG
	public Texture2D menuSubBack;
	
	// Track Select for Sub-Menu
	public Texture2D menuTrackSelect;
	
	// Track select selected for Sub-Menu
	public Texture2D menuTrackSelectLit;	
	
	/// <summary>
	/// The item offsets place each sub-menu item from the right edge; the shared left and right
	/// arrow offsets are relative to the item they flank, subtracted for the left arrow and added
	/// for the right arrow in x, added in y for both.
	/// </summary>
	public Vector2 menuAIracersOffset = new Vector2(0,0);

	public Vector2 menuBackButtonOffset = new Vector2(0,0);

	public Vector2 menuDifficultyOffset = new Vector2(0,0);

	public Vector2 menuLeftArrowOffset = new Vector2(0,0);

	public Vector2 menuNextButtonOffset = new Vector2(0,0);
	
	public Vector2 menuPlayerSelectOffset = new Vector2(0,0);

	public Vector2 menuRightArrowOffset = new Vector2(0,0);

	public Vector2 menuSubBackOffset = new Vector2(0,0);

	public Vector2 menuTrackSelectOffset = new Vector2(0,0);
	
	// drop the right/left arrow for track name
	public Vector2 menuTrackLeftArrowExtraOffset = new Vector2(0,0);

	/// <summary>
	/// Added on top of the shared arrow offsets only for the track arrows: the left one is
	/// subtracted in x, the right one added.
	/// </summary>
	public Vector2 menuTrackRightArrowExtraOffset = new Vector2(0,0);	
	
	/// <summary>
	/// Label positions for the four value texts, with x again measured from the right edge; their
	/// widths and heights below start at 0, so a label needs a size set in the inspector to be
	/// visible.
	/// </summary>
	public Vector2 trackNamePos = new Vector2(0,0);

	public Vector2 numberOfPlayersPos = new Vector2(0,0);

	public Vector2 numberOfAIPos = new Vector2(0,0);
	
	public Vector2 difficultyPos = new Vector2(0,0);

	// racers info
	public Vector2 racerOffset = new Vector2(0,0);
	/// <summary>
	/// The constructor sets these to 584 / 1.5 ≈ 389.3 and 378 / 1.5 = 252, but being public
	/// serialized fields, any values saved in the scene replace them.
	/// </summary>
	public float racerWidth;
	public float racerHeight;
	
	// right/left arrow for racers selection
	public Vector2 racerRightArrowExtraOffset = new Vector2(0,0);
	public Vector2 racerLeftArrowExtraOffset = new Vector2(0,0);


	// </Select Your Racer> title
	public Texture2D menuSelectRacerTexture;
	
	public Vector2 menuSelectRacerOffset = new Vector2(0,0);
	
	/// <summary>
	/// Fixed pixel sizes, not divided by scale like the private sizes.
	/// </summary>
	public int menuSelectRacerWidth = 463;

	public int menuSelectRacerHeight = 69;

	// sub-menu component width
	private float menuAIracersWidth;
	private float menuBackButtonWidth;
	private float menuDifficultyWidth;
	private float menuLeftArrowWidth;
	private float menuNextButtonWidth;
	private float menuPlayerSelectWidth;
	private float menuRightArrowWidth;
	private float menuSubBackWidth;
	private float menuTrackSelectWidth;

	/// <summary>
	/// Label sizes for WriteTrackName, WriteNumberOfPlayers, WriteNumberOfAI and WriteDifficulty.
	/// </summary>
	public float trackNameWidth = 0;
	public float numberOfPlayersWidth = 0;
	public float numberOfAIWidth = 0;
	public float difficultyWidth = 0;
	

	// sub-menu component height
	private float menuAIracersHeight;
	private float menuBackButtonHeight;
	private float menuDifficultyHeight;
	private float menuLeftArrowHeight;
	private float menuNextButtonHeight;
	private float menuPlayerSelectHeight;
	private float menuRightArrowHeight;
	private float menuSubBackHeight;
	private float menuTrackSelectHeight;

	public float trackNameHeight = 0;
	public float numberOfPlayersHeight = 0;
	public float numberOfAIHeight = 0;
	public float difficultyHeight = 0;
	
	/// <summary>
	/// Debounce flag: any accepted move or select clears it, and it is set again only when both
	/// axes are within 0.4 of centre and MenuSelect is released, so holding the stick gives one
	/// step; the gap between 0.4 and 0.85 keeps a stick near the threshold from repeating.
	/// </summary>
	private bool fingerLifted = true;
	
	/// <summary>
	/// Set only in Start; until then Update ignores input and OnGUI draws nothing.
	/// </summary>
	private bool updateReady = false;

	/// <summary>
	/// One of "main", "single", "multi", "playerSelect" or "hints"; it picks what OnGUI draws and
	/// what the Back and Next entries do in Update.
	/// </summary>
	private string state = "main";

	private object storage;

	private int numberOfPlayers = 1;

	/// <summary>
	/// Kept within 0 to MAX_AI by the horizontal handling in Update.
	/// </summary>
	private int numberOfAI = 5;
	
	/// <summary>
	/// Each track string is both shown as the track name and passed to Application.LoadLevel, so it
	/// has to match a scene name; trackID indexes it, so it needs at least one entry.
	/// </summary>
	public string[] tracks;
	public string[] difficulties;
	
	private int trackID = 0;
	
	/// <summary>
	/// Starts at 1, and ResetToModeDefault sets it back to 1, so `difficulties` needs at least two
	/// entries for WriteDifficulty and StartRace to index it.
	/// </summary>
	private int difficultyID = 1;
	
	private int MAX_AI = 8;
	
	// racer selection stuff
	public Texture2D[] racerTextures;
	/// <summary>
	/// Parallel to racerTextures: the racerID used to show a picture is the index taken from this
	/// array when the pick is confirmed, so both arrays must line up entry by entry.
	/// </summary>
	public Transform[] racerTransforms;
	/// <summary>
	/// Starts at 1 and is reset to 1 for each player's pick; it wraps at both ends of
	/// racerTextures.
	/// </summary>
	private int racerID = 1;
	/// <summary>
	/// One Transform per player who has picked, in player order. Going through the Back and Next
	/// paths in Update, it is empty on the single and multi screens and grows by one per confirmed
	/// pick; its count chooses the player tag and which prefab slots StartRace fills.
	/// </summary>
	private Array playerCarSelections = new Array();
	
	// hints and tips images
	public Vector2 hintOffset = new Vector2(0,0);
	public float hintWidth;
	public float hintHeight;
	public Vector2 hintLeftArrowExtraOffset = new Vector2(0,0);
	public Vector2 hintRightArrowExtraOffset = new Vector2(0,0);

	// </Hints and Tips> title
	public Texture2D hintsAndTipsTexture;
	
	public Vector2 hintsAndTipsOffset = new Vector2(0,0);
	
	public int hintsAndTipsWidth = 417;
	
	public int hintsAndTipsHeight = 69;
	
	/// <summary>
	/// Reset to 0 each time the hints screen loads; wraps at both ends of hintTextures.
	/// </summary>
	private int hintID = 0;
	public Texture2D[] hintTextures;
	
	// player tags
	public Texture2D P1;
	public Texture2D P2;
	public Texture2D P3;
	public Texture2D P4;
	
	public Vector2 PTagOffset = new Vector2(0,0);
	/// <summary>
	/// Float division, giving 151 / 1.5 ≈ 100.7 wide and 126 / 1.5 = 84 tall.
	/// </summary>
	public float PTagWidth = 151/1.5f;
	public float PTagHeight = 126/1.5f;
	
	
	public AudioSource tickSound;
	public AudioSource tickSoundUp;
	
	/// <summary>
	/// Prefab cloned by StartRace when no object tagged "Storage" exists yet.
	/// </summary>
	public GameObject dataStorageRef;
	
	/// <summary>
	/// Each size is an integer pixel count divided by the float scale, e.g. 600 / 1.5 = 400 for the
	/// logo width and 862 / 1.5 ≈ 574.7 for the background height.
	/// </summary>
	public MenuScreen() {
		// sizes scaled down from the texture sizes
		logoWidth = 600 / scale;
		newButtonWidth = 467 / scale;
		multiplayerButtonWidth = 467 / scale;
		scoresButtonWidth = 467 / scale;
		quitButtonWidth = 467 / scale;
		menuBGWidth = 1325 / scale;
		
		logoHeight = 200 / scale;
		newButtonHeight = 196 / scale;
		multiplayerButtonHeight = 196 / scale;
		scoresButtonHeight = 196 / scale;
		quitButtonHeight = 196 / scale;
		menuBGHeight = 862 / scale;
		
		racerWidth = 584/scale;
		racerHeight = 378/scale;
		
		menuAIracersWidth = 373 / scale;
		menuBackButtonWidth = 350 / scale;
		menuDifficultyWidth = 374 / scale;
		menuLeftArrowWidth = 70 / scale;
		menuNextButtonWidth = 350 / scale;
		menuPlayerSelectWidth = 288 / scale;
		menuRightArrowWidth = 70 / scale;
		menuSubBackWidth = 812 / scale;
		menuTrackSelectWidth = 221 / scale;
		
		menuAIracersHeight = 69 / scale;
		menuBackButtonHeight = 294 / scale;
		menuDifficultyHeight = 69 / scale;
		menuLeftArrowHeight = 116 / scale;
		menuNextButtonHeight = 294 / scale;
		menuPlayerSelectHeight = 68 / scale;
		menuRightArrowHeight = 116 / scale;
		menuSubBackHeight = 708 / scale;
		menuTrackSelectHeight = 69 / scale;
		
		hintWidth = 584 / scale;
		hintHeight = 378 / scale;
	}
	
	/*******************************
					METHODS
	********************************/
	
	public void Start() {
		// get the reference for the fade effect
		camEffects = transform.GetComponent("Fade");
		
		// load selection items for main root menu
		currentSelection = 1;
		// loadRootMenuSelections sets currentSelection to 1 as well, which is the single player
		// entry in the list [Multiplayer, Single player, Exit].
		loadRootMenuSelections();
		 
		// turn on the update,draw function
		updateReady = true;
		
	}
	
	/// <summary>
	/// Reuses the first object tagged "Storage" or clones dataStorageRef and tags the clone, so a
	/// later call finds that object again instead of making another. Every setting then goes onto
	/// its DataUpdater component, and the track's scene is loaded last.
	/// </summary>
	public void StartRace() {
		GameObject DataStorage;
		
		if (GameObject.FindGameObjectsWithTag("Storage").Length == 0) {
			GameObject instance = (GameObject)Object.Instantiate(dataStorageRef);
			instance.tag = "Storage";
			DataStorage = instance;
		} else {
			DataStorage = GameObject.FindGameObjectsWithTag("Storage")[0];
		}
		
		((DataUpdater)DataStorage.GetComponent("DataUpdater")).players = numberOfPlayers;
		((DataUpdater)DataStorage.GetComponent("DataUpdater")).computers = numberOfAI;
		
		// With n picks, prefab1 to prefabn are set, e.g. two players fill prefab1 and prefab2;
		// slots past n keep whatever the DataUpdater already held.
		if (playerCarSelections.length >=1 ) {
			((DataUpdater)DataStorage.GetComponent("DataUpdater")).prefab1 = (Transform)playerCarSelections[0];
		}		
		
		if (playerCarSelections.length >=2 ) {
			((DataUpdater)DataStorage.GetComponent("DataUpdater")).prefab2 = (Transform)playerCarSelections[1];
		}
		
		if (playerCarSelections.length >=3 ) {
			((DataUpdater)DataStorage.GetComponent("DataUpdater")).prefab3 = (Transform)playerCarSelections[2];
		}
		
		if (playerCarSelections.length == 4 ) {
			((DataUpdater)DataStorage.GetComponent("DataUpdater")).prefab4 = (Transform)playerCarSelections[3];
		}		
		
		// NeptunesWake gets 2 laps; Alphacross and every other track get 3.
		if (tracks[trackID] == "Alphacross") {
			((DataUpdater)DataStorage.GetComponent("DataUpdater")).numberOfLaps = 3;
		} else if (tracks[trackID] == "NeptunesWake"){
			((DataUpdater)DataStorage.GetComponent("DataUpdater")).numberOfLaps = 2;
		} else {
			((DataUpdater)DataStorage.GetComponent("DataUpdater")).numberOfLaps = 3;
		}
		
		((DataUpdater)DataStorage.GetComponent("DataUpdater")).track = tracks[trackID];
		((DataUpdater)DataStorage.GetComponent("DataUpdater")).difficulty = difficulties[difficultyID];
		
		// Loads the scene whose name is the selected track string, after all DataUpdater fields
		// are written.
		Application.LoadLevel(tracks[trackID]);				
		
	}
	
	/// <summary>
	/// Defaults for the single and multi screens: 5 AI, 1 player, the first track and the
	/// difficulty at index 1.
	/// </summary>
	public void ResetToModeDefault() {		
		numberOfAI = 5;
		numberOfPlayers = 1;
		trackID = 0;
		difficultyID = 1;
	}
	
	/// <summary>
	/// Starts each player's racer pick on index 1 of racerTextures.
	/// </summary>
	public void ResetForPlayerSelections() {		
		racerID = 1;
	}	
	
	// loads menu selection sequence
	public void loadRootMenuSelections() {
		// clear out old selections
		selections = new Array();
		// push selections in order..
		selections.Push(menuMultiplayer);
		// List order is the vertical order: 0 Multiplayer, 1 Single player, 2 Exit.
		selections.Push(menuSinglePlayer);
		selections.Push(menuExit);						
		
		// what is the index?
		currentSelection = 1;
	}
	
	// loads menu selection sequence
	public void loadSinglePlayerSelections() {
		// clear out old selections
		selections = new Array();
		// push selections in order..
		selections.Push(menuTrackSelect);
		// Indexes are 0 track, 1 AI, 2 difficulty, 3 Next, 4 Back; Update treats Next and Back as
		// a side-by-side pair, which relies on Back directly following Next at the end of the
		// list.
		selections.Push(menuAIracers);					
		selections.Push(menuDifficulty);
		selections.Push(menuNextButton);
		selections.Push(menuBackButton);
		
		// for consistent 
		ResetToModeDefault();
		
		// what is the index?
		currentSelection = 0;
	}
	
	// loads menu selections for hints
	public void loadHints() {
		// clear out old selections
		selections = new Array();
		// push selections in order..
		selections.Push((object)hintTextures);
		// The hintTextures array itself is entry 0, matched by reference in Update and
		// HintTextures; Start and Back then form the same last pair as Next and Back.
		selections.Push(menuStartButton);
		selections.Push(menuBackButton);
		
		// for consistent 
		hintID = 0;
		
		// what is the index?
		currentSelection = 0;
	}
	
	// loads menu selection sequence
	public void loadMultiPlayerSelections() {
		// clear out old selections
		selections = new Array();
		// push selections in order..
		selections.Push(menuTrackSelect);
		// Same layout as the single player list with the player count inserted at index 1, giving
		// Next at 4 and Back at 5.
		selections.Push(menuPlayerSelect);
		selections.Push(menuAIracers);					
		selections.Push(menuDifficulty);
		selections.Push(menuNextButton);
		selections.Push(menuBackButton);
		
		// for consistent 
		ResetToModeDefault();		
		
		// what is the index?
		currentSelection = 0;
		
		// set the number of players to default 2
		numberOfPlayers = 2;
	}	
	
	// loads menu selection sequence
	public void loadRacerSelections() {
		// clear out old selections
		selections = new Array();
		// push selections in order..
		selections.Push((object)racerTextures);
		// The racerTextures array itself is entry 0, compared by reference so horizontal input
		// cycles racers; Next and Back form the last pair.
		selections.Push(menuNextButton);
		selections.Push(menuBackButton);					
		
		// for consistent 
		ResetForPlayerSelections();		
				
		// what is the index?
		currentSelection = 0;
	}
	
	public void clickEffects() {		
	}
	
	/// <summary>
	/// Vertical, horizontal and select are checked in that order, and each accepted one clears
	/// fingerLifted, so at most one of them acts per frame and the later checks wait for the stick
	/// and button to return to rest.
	/// </summary>
	public void Update() {
		
		if (updateReady) {
			// listen to menu control
			if ((Input.GetAxis("VerticalMenuControl") > 0.85f) 
				&& fingerLifted) {
				// Moving up from Back skips two entries, past Next which sits beside it, e.g. on
				// the single player list Back at 4 goes to difficulty at 2.
				if (selections[currentSelection] == menuBackButton)
					currentSelection -= 2;
				else
					currentSelection--;
				
				// Wraps from the top to the last entry, e.g. on the root menu index 0 goes to 2,
				// Exit.
				if (currentSelection < 0) {
					currentSelection = selections.length - 1;
				}
				
				tickSound.Play();
				
				fingerLifted = false;
			} else if ((Input.GetAxis("VerticalMenuControl") < 0.85f * -1) 
					&& fingerLifted) {
				// Moving down from Next or Start goes straight to the first entry; from Back the
				// step goes past the end, since Back is last, and wraps to 0 below.
				if (selections[currentSelection] == menuNextButton
				|| selections[currentSelection] == menuStartButton)
					currentSelection = 0;
				else
					currentSelection++;
					
				// E.g. on the single player list Back at 4 becomes 5, which equals the length, and
				// wraps to 0.
				if (currentSelection >= selections.length) {
					currentSelection = 0;
				}
				
				tickSound.Play();
				
				fingerLifted = false;
			}
			
			// horizontal
			if ((Mathf.Abs(Input.GetAxis("HorizontalMenuControl")) > 0.85f)
			&& fingerLifted) {
				// Left or right on Next or Start moves to Back one index later, and on Back moves
				// to Next one index earlier; on value entries the sign of the axis picks increase
				// or decrease.
				if (selections[currentSelection] == menuNextButton
					|| selections[currentSelection] == menuStartButton) {
					currentSelection++;
				} else if (selections[currentSelection] == menuBackButton) {
					currentSelection--;
				} else if (selections[currentSelection] == menuAIracers) {
					if (Input.GetAxis("HorizontalMenuControl") > 0) {
						numberOfAI++;
						// Clamped to 0 to MAX_AI, so e.g. 8 plus one stays at 8 and 0 minus one
						// stays at 0.
						if (numberOfAI > MAX_AI)
							numberOfAI = MAX_AI;
					} else {
						numberOfAI--;
						if (numberOfAI < 0) 
							numberOfAI = 0;
					}
				} else if (selections[currentSelection] == menuDifficulty) {
					if (Input.GetAxis("HorizontalMenuControl") > 0) {
						difficultyID++;
						// Clamped between the first and last difficulty, no wrap.
						if (difficultyID >= difficulties.Length)
							difficultyID = difficulties.Length - 1;
					} else {
						difficultyID--;
						if (difficultyID < 0) 
							difficultyID = 0;
					}
				} else if (selections[currentSelection] == menuTrackSelect) {
					if (Input.GetAxis("HorizontalMenuControl") > 0) {
						trackID++;
						// Clamped between the first and last track, no wrap.
						if (trackID >= tracks.Length)
							trackID = tracks.Length - 1;
					} else {
						trackID--;
						if (trackID < 0) 
							trackID = 0;
					}
				} else if (selections[currentSelection] == menuPlayerSelect) {
					if (Input.GetAxis("HorizontalMenuControl") > 0) {
						numberOfPlayers++;
						if (numberOfPlayers > 4)
							numberOfPlayers = 4;
					} else {
						numberOfPlayers--;
						// Kept within 2 to 4 on the multiplayer screen: decreasing from 2 gives 1,
						// which is turned back into 2.
						if (numberOfPlayers <= 1) 
							numberOfPlayers = 2;
					}
				} else if (selections[currentSelection] == racerTextures) {
					if (Input.GetAxis("HorizontalMenuControl") > 0) {
						racerID++;
						// Wraps in both directions, e.g. with 3 racers index 2 plus one becomes 0
						// and 0 minus one becomes 2.
						if (racerID >= racerTextures.Length)
							racerID = 0;
					} else {
						racerID--;
						if (racerID < 0) 
							racerID = racerTextures.Length - 1;
					}
				} else if (selections[currentSelection] == hintTextures) {
					if (Input.GetAxis("HorizontalMenuControl") > 0) {
						hintID++;
						// Wraps in both directions like the racer index.
						if (hintID >= hintTextures.Length)
							hintID = 0;
					} else {
						hintID--;
						if (hintID < 0) 
							hintID = hintTextures.Length - 1;
					}
				}
				
				// Plays even when nothing changed, such as at a clamp or on a root menu entry.
				tickSound.Play();
				
				fingerLifted = false;
			}
			
			// select
			if (Input.GetButton("MenuSelect") && fingerLifted) {
				// Select dispatches on the highlighted entry; root entries open the single or
				// multiplayer screen or quit.
				if (selections[currentSelection] == menuSinglePlayer) {
					handleNewGame();
				} else if (selections[currentSelection] == menuMultiplayer) {
					handleMultiplayer();
				} else if (selections[currentSelection] == menuExit) {
					handleQuitGame();
				} else if (selections[currentSelection] == menuBackButton) {
					// Back from single or multi returns to the root menu. On racer select in
					// multiplayer, with no picks it returns to the multiplayer screen, which
					// reloads the defaults and so sets players back to 2; with picks it drops the
					// last one and reopens the pick. In single player it returns to the single
					// player screen.
					if (state == "single" || state == "multi") {
						handleRootMenu();
					} else if (state == "playerSelect") {
						if (numberOfPlayers > 1) {
							if (playerCarSelections.length == 0) {
								handleMultiplayer();
							} else {
								playerCarSelections.RemoveAt(playerCarSelections.length - 1);
								handlePlayerSelect();
							}
						} else {
							handleNewGame();
						}
					} else if (state == "hints") {
						// Hints are only reached after the final pick, so there is always a last
						// pick to remove before reopening that player's racer select.
						playerCarSelections.RemoveAt(playerCarSelections.length - 1);
						handlePlayerSelect();
					}
				} else if (selections[currentSelection] == menuNextButton 
						|| selections[currentSelection] == menuStartButton
					   	|| selections[currentSelection] == racerTextures) {
					
					// Next, Start, or select on the racer picture itself moves forward: from
					// single or multi to racer select, from racer select to the next pick or to
					// hints, and from hints to StartRace.
					if (state == "single" || state == "multi") {
						handlePlayerSelect();
					} else if (state == "playerSelect") {
					
						// E.g. with 3 players, picks one and two reopen racer select with racerID
						// back at 1, and pick three makes the count equal numberOfPlayers and
						// opens hints.
						playerCarSelections.Add(racerTransforms[racerID]);
						
						// we've selected enough players, show hints and tips
						if (playerCarSelections.length == numberOfPlayers) {
							handleHints();
						} else {
							handlePlayerSelect();
						}
					} else if (state == "hints") {
						StartRace();
					}
				}
				
				// Plays on any select press, even on an entry with no action.
				tickSoundUp.Play();
				
				fingerLifted = false;
			}

			
			// listen for a return to false state			
			if (
				Mathf.Abs(Input.GetAxis("VerticalMenuControl")) < 0.4f
				&& !Input.GetButton("MenuSelect")
				&& Mathf.Abs(Input.GetAxis("HorizontalMenuControl")) < 0.4f) {
				fingerLifted = true;				
			}
		}
	}
	
	public void OnGUI() {
		// Draws only after Start and while the list has entries; the background is drawn first so
		// each screen draws over it.
		if (updateReady && selections.length > 0) {
		
			
			GUI.skin = guiSkin;
								
			DrawMenuBG();
			
			if (state == "main") {
			
				RootMenu();
				
			} else if (state == "single") {
				
				SinglePlayerMenu();
				
			} else if (state == "multi") {
				
				MultiPlayerMenu();
				
			} else if (state == "playerSelect") {
				
				PlayerSelect();
				
			} else if (state == "hints") {
				
				Hints();
				
			}
 		}
	}
	
	// RootMenu
	public void RootMenu() {
		// Each root button draws its lit texture when it is the selected entry.
		DrawNewGameButton();
		
		DrawMultiplayerButton();
		
		DrawQuitButton();
	}
	
	// SinglePlayerMenu
	public void SinglePlayerMenu() {
		// The sub-menu panel is drawn first so the items and labels that follow appear on top of
		// it.
		MenuSubBack();
		
		MenuAIracers();
		
		MenuBackButton();
		
		MenuDifficulty();
		
		MenuNextButton();
		
		MenuTrackSelect();
		
		WriteDifficulty();
		
		WriteNumberOfAI();
		
		WriteTrackName();
	}

	
	// MenuAIracers
	public void MenuAIracers() {
		Texture2D texture =  null;
		Texture2D rightArrow = null;
		Texture2D leftArrow = null;
		
		
		// The selected item swaps to its lit texture and lights both arrows with it.
		if (selections[currentSelection] == menuAIracers)
		{
			texture = menuAIracersLit;
			leftArrow = menuLeftArrowLit;
			rightArrow = menuRightArrowLit;
		} else {
			texture = menuAIracers;
			leftArrow = menuLeftArrow;
			rightArrow = menuRightArrow;
			
		}
		// E.g. with a camera 1920 pixels wide and offset x of 600, the item's left edge is at x
		// 1320.
		GUI.DrawTexture(new Rect(camera.pixelWidth - menuAIracersOffset.x, menuAIracersOffset.y, 
			menuAIracersWidth, menuAIracersHeight), texture);
			
		// The arrows sit relative to the item: left by menuLeftArrowOffset.x and right by
		// menuRightArrowOffset.x.
		GUI.DrawTexture(new Rect(camera.pixelWidth - menuAIracersOffset.x - menuLeftArrowOffset.x, menuAIracersOffset.y + menuLeftArrowOffset.y, 
			menuLeftArrowWidth, menuLeftArrowHeight), leftArrow);
			
		GUI.DrawTexture(new Rect(camera.pixelWidth - menuAIracersOffset.x + menuRightArrowOffset.x, menuAIracersOffset.y+ menuRightArrowOffset.y, 
			menuRightArrowWidth, menuRightArrowHeight), rightArrow);
	}
	
	public void MenuBackButton() {
		Texture2D texture =  null;
		// Lit when the Back entry is selected, using its own rect from the right edge.
		if (selections[currentSelection] == menuBackButton)
		{
			texture = menuBackButtonLit;
		} else {
			texture = menuBackButton;
		}
		GUI.DrawTexture(new Rect(camera.pixelWidth - menuBackButtonOffset.x, menuBackButtonOffset.y, 
			menuBackButtonWidth, menuBackButtonHeight), texture);
	}
	
	public void MenuDifficulty() {
		Texture2D texture =  null;
		Texture2D rightArrow =  null;
		Texture2D leftArrow =  null;
		if (selections[currentSelection] == menuDifficulty)
		{
			texture = menuDifficultyLit;
			leftArrow = menuLeftArrowLit;
			rightArrow = menuRightArrowLit;
		} else {
			texture = menuDifficulty;
			leftArrow = menuLeftArrow;
			rightArrow = menuRightArrow;
		}
		GUI.DrawTexture(new Rect(camera.pixelWidth - menuDifficultyOffset.x, menuDifficultyOffset.y, 
			menuDifficultyWidth, menuDifficultyHeight), texture);
			
		GUI.DrawTexture(new Rect(camera.pixelWidth - menuDifficultyOffset.x - menuLeftArrowOffset.x, menuDifficultyOffset.y + menuLeftArrowOffset.y, 
			menuLeftArrowWidth, menuLeftArrowHeight), leftArrow);
			
		GUI.DrawTexture(new Rect(camera.pixelWidth - menuDifficultyOffset.x + menuRightArrowOffset.x, menuDifficultyOffset.y+menuRightArrowOffset.y, 
			menuRightArrowWidth, menuRightArrowHeight), rightArrow);
	}
		
	public void MenuNextButton() {
		Texture2D texture =  null;
		// Lit when the Next entry is selected.
		if (selections[currentSelection] == menuNextButton)
		{
			texture = menuNextButtonLit;
		} else {
			texture = menuNextButton;
		}
		GUI.DrawTexture(new Rect(camera.pixelWidth - menuNextButtonOffset.x, menuNextButtonOffset.y, 
			menuNextButtonWidth, menuNextButtonHeight), texture);
	}	
	
	public void MenuStartButton() {
		Texture2D texture =  null;
		if (selections[currentSelection] == menuStartButton)
		{
			texture = menuStartButtonLit;
		} else {
			texture = menuStartButton;
		}
		// Uses the Next button's offset and size, so Start appears in the same place as Next on
		// the hints screen.
		GUI.DrawTexture(new Rect(camera.pixelWidth - menuNextButtonOffset.x, menuNextButtonOffset.y, 
			menuNextButtonWidth, menuNextButtonHeight), texture);
	}

	
	public void MenuPlayerSelect() {
		Texture2D texture =  null;
		Texture2D rightArrow =  null;
		Texture2D leftArrow =  null;
		
		if (selections[currentSelection] == menuPlayerSelect) {
			texture = menuPlayerSelectLit;
			leftArrow = menuLeftArrowLit;
			rightArrow = menuRightArrowLit;
		} else {
			texture = menuPlayerSelect;
			leftArrow = menuLeftArrow;
			rightArrow = menuRightArrow;
		}
		// The label is shifted 30 pixels right of its offset while its arrows are not.
		GUI.DrawTexture(new Rect(camera.pixelWidth - menuPlayerSelectOffset.x + 30, menuPlayerSelectOffset.y, 
			menuPlayerSelectWidth, menuPlayerSelectHeight), texture);
			
		GUI.DrawTexture(new Rect(camera.pixelWidth - menuPlayerSelectOffset.x - menuLeftArrowOffset.x, menuPlayerSelectOffset.y + menuLeftArrowOffset.y, 
			menuLeftArrowWidth, menuLeftArrowHeight), leftArrow);
			
		GUI.DrawTexture(new Rect(camera.pixelWidth - menuPlayerSelectOffset.x + menuRightArrowOffset.x, menuPlayerSelectOffset.y+menuRightArrowOffset.y, 
			menuRightArrowWidth, menuRightArrowHeight), rightArrow);
		
		
	}				
	
	public void MenuSubBack() {
		GUI.DrawTexture(new Rect(camera.pixelWidth - menuSubBackOffset.x, menuSubBackOffset.y, 
			menuSubBackWidth, menuSubBackHeight), menuSubBack);
		
	}	
	
	public void MenuTrackSelect() {
		Texture2D texture =  null;
		Texture2D rightArrow =  null;
		Texture2D leftArrow =  null;
		
		if (selections[currentSelection] == menuTrackSelect) {
			texture = menuTrackSelectLit;
			leftArrow = menuLeftArrowLit;
			rightArrow = menuRightArrowLit;
		} else {
			texture = menuTrackSelect;
			leftArrow = menuLeftArrow;
			rightArrow = menuRightArrow;
		}
		GUI.DrawTexture(new Rect(camera.pixelWidth - menuTrackSelectOffset.x, menuTrackSelectOffset.y, 
			menuTrackSelectWidth, menuTrackSelectHeight), texture);
			
		// The track extra offset is subtracted in x for the left arrow and added for the right
		// arrow, widening or narrowing the gap around the longer track name.
		GUI.DrawTexture(new Rect(camera.pixelWidth - menuTrackSelectOffset.x - menuLeftArrowOffset.x - menuTrackLeftArrowExtraOffset.x, menuTrackSelectOffset.y + menuLeftArrowOffset.y + menuTrackLeftArrowExtraOffset.y, 
			menuLeftArrowWidth, menuLeftArrowHeight), leftArrow);
			
		GUI.DrawTexture(new Rect(camera.pixelWidth - menuTrackSelectOffset.x + menuRightArrowOffset.x + menuTrackRightArrowExtraOffset.x, menuTrackSelectOffset.y + menuRightArrowOffset.y + menuTrackRightArrowExtraOffset.y, 
			menuRightArrowWidth, menuRightArrowHeight), rightArrow);
		
		
	}	
	
	// MultiPlayerMenu
	public void MultiPlayerMenu() {
		// base
		MenuSubBack();
		
		// rest of components
		MenuAIracers();
		
		MenuBackButton();
		
		MenuDifficulty();
		
		MenuNextButton();
		
		MenuPlayerSelect();
		
		MenuTrackSelect();
		
		WriteDifficulty();
		
		WriteNumberOfPlayers();
		
		WriteTrackName();
		
		WriteNumberOfAI();
	}
	
	public void WriteDifficulty() {
		// Same right-edge rule for x; the label text comes from difficulties at difficultyID.
		Rect pos = new Rect(camera.pixelWidth - difficultyPos.x, difficultyPos.y, difficultyWidth, difficultyHeight);
		
		GUI.Label(pos, difficulties[difficultyID]);
	}
	
	public void WriteNumberOfPlayers() {
		// Shows the player count, 1 on the single player screen and 2 to 4 on the multiplayer
		// screen.
		Rect pos = new Rect(camera.pixelWidth - numberOfPlayersPos.x, numberOfPlayersPos.y, numberOfPlayersWidth, numberOfPlayersHeight);
		
		GUI.Label(pos, numberOfPlayers.ToString());
	}
	
	public void WriteTrackName() {
		// Shows the track string that StartRace will load as a scene.
		Rect pos = new Rect(camera.pixelWidth - trackNamePos.x, trackNamePos.y, trackNameWidth, trackNameHeight);
		
		GUI.Label(pos, tracks[trackID]);
	}	
	
	public void WriteNumberOfAI() {
		// Shows the AI count, 0 to MAX_AI.
		Rect pos = new Rect(camera.pixelWidth - numberOfAIPos.x, numberOfAIPos.y, numberOfAIWidth, numberOfAIHeight);
		
		GUI.Label(pos, numberOfAI.ToString());
	}	
	
	
	
	public void RacerTitle() {
		// Drawn at its fixed inspector size, not a scaled one.
		GUI.DrawTexture(new Rect(camera.pixelWidth - menuSelectRacerOffset.x, menuSelectRacerOffset.y, 
			menuSelectRacerWidth, menuSelectRacerHeight), menuSelectRacerTexture);
	}
	
	
	public void PlayerTags() {
		Texture2D texture =  null;
		
		// the first player selection
		if (playerCarSelections.length == 0) {
			// The tag shows which player is picking: count 0 gives P1, 1 gives P2, 2 gives P3, 3
			// gives P4; the count stays below 4 here because reaching numberOfPlayers, at most 4,
			// opens hints instead.
			texture = P1;		
		} 
		// the second
		else if (playerCarSelections.length == 1) {
			texture = P2;		
		}
		else if (playerCarSelections.length == 2) {
			texture = P3;		
		}
		else if (playerCarSelections.length == 3) {
			texture = P4;		
		}		
		
		GUI.DrawTexture(new Rect(camera.pixelWidth - PTagOffset.x, PTagOffset.y, 
			PTagWidth, PTagHeight), texture);		
	}
	
	// PlayerSelect based on multiplayer state
	public void PlayerSelect() {
		// base
		MenuSubBack();
		
		// Title, player tag, Back and Next, then the racer picture with its arrows.
		RacerTitle();
		
		PlayerTags();
		
		MenuBackButton();
		
		MenuNextButton();
		
		MenuRacer();
	}
	
	public void MenuRacer() {
		Texture2D texture =  null;
		Texture2D rightArrow =  null;
		Texture2D leftArrow =  null;
		
		// Only the arrows change when the picture is selected; the picture itself has no lit
		// variant.
		if (selections[currentSelection] == racerTextures) {
			leftArrow = menuLeftArrowLit;
			rightArrow = menuRightArrowLit;
		} else {
			leftArrow = menuLeftArrow;
			rightArrow = menuRightArrow;
		}
		
		// racerID always lies within racerTextures because Update wraps it at both ends.
		texture = racerTextures[racerID];
		
		GUI.DrawTexture(new Rect(camera.pixelWidth - racerOffset.x, racerOffset.y, 
			racerWidth, racerHeight), texture);
			
		// Here both extra offsets are added, so a positive racerLeftArrowExtraOffset.x moves the
		// left arrow right, unlike the track extra offset, which is subtracted for the left arrow.
		GUI.DrawTexture(new Rect(camera.pixelWidth - racerOffset.x - menuLeftArrowOffset.x + racerLeftArrowExtraOffset.x, racerOffset.y + menuLeftArrowOffset.y + racerLeftArrowExtraOffset.y, 
			menuLeftArrowWidth, menuLeftArrowHeight), leftArrow);
			
		GUI.DrawTexture(new Rect(camera.pixelWidth - racerOffset.x + menuRightArrowOffset.x + racerRightArrowExtraOffset.x, racerOffset.y+menuRightArrowOffset.y + racerRightArrowExtraOffset.y, 
			menuRightArrowWidth, menuRightArrowHeight), rightArrow);
			
			
	}
		
	
	public void HintsAndTipsTitle() {
		GUI.DrawTexture(new Rect(camera.pixelWidth - hintsAndTipsOffset.x, hintsAndTipsOffset.y, 
			hintsAndTipsWidth, hintsAndTipsHeight), hintsAndTipsTexture);
	}
	
	public void Hints() {
		// base
		MenuSubBack();
		
		// The hints screen draws Start in place of Next, matching the list loaded by loadHints.
		HintsAndTipsTitle();
		
		MenuBackButton();
		
		MenuStartButton();
	
		HintTextures();
	}
	
	public void HintTextures() {
		Texture2D texture =  null;
		Texture2D rightArrow =  null;
		Texture2D leftArrow =  null;
		
		// Lit arrows when the hint picture entry is selected.
		if (selections[currentSelection] == hintTextures) {
			leftArrow = menuLeftArrowLit;
			rightArrow = menuRightArrowLit;
		} else {
			leftArrow = menuLeftArrow;
			rightArrow = menuRightArrow;
		}
		
		// hintID is reset to 0 on load and wrapped by Update, so it stays within hintTextures.
		texture = hintTextures[hintID];
		
		GUI.DrawTexture(new Rect(camera.pixelWidth - hintOffset.x, hintOffset.y, 
			hintWidth, hintHeight), texture);
			
		// Arrow placement follows the racer picture, with both extra offsets added.
		GUI.DrawTexture(new Rect(camera.pixelWidth - hintOffset.x - menuLeftArrowOffset.x + hintLeftArrowExtraOffset.x, hintOffset.y + menuLeftArrowOffset.y + hintLeftArrowExtraOffset.y, 
			menuLeftArrowWidth, menuLeftArrowHeight), leftArrow);
			
		GUI.DrawTexture(new Rect(camera.pixelWidth - hintOffset.x + menuRightArrowOffset.x + hintRightArrowExtraOffset.x, hintOffset.y+menuRightArrowOffset.y + hintRightArrowExtraOffset.y, 
			menuRightArrowWidth, menuRightArrowHeight), rightArrow);
			
			
	}
	
	// DrawLogo
	public void DrawLogo(Vector2 pos) {
		// Measures y upward from nativeVerticalResolution minus 70, e.g. pos.y 0 with the default
		// 1200 gives y 1130.
		if (!isWebPlayer) {
			GUI.Label(new Rect(pos.x, nativeVerticalResolution - 70 - pos.y, 600, 600), "CLOUD 9");
		}
	}
	
	// DrawMenuBG
	public void DrawMenuBG() {
		// Right-aligned at the top, about 883.3 by 574.7 pixels from 1325 / 1.5 and 862 / 1.5.
		GUI.DrawTexture(new Rect(camera.pixelWidth - menuBGWidth, 0, menuBGWidth, menuBGHeight), mainBG);
	}
	
	// Handle new game
	public void handleNewGame() {
		// Each handle method sets state and then rebuilds selections within the same Update call,
		// so the next OnGUI sees a matching screen and list.
		state = "single";
		loadSinglePlayerSelections();
	}
	
	public void handleHints() {
		// loadHints also sets hintID back to 0.
		state = "hints";
		loadHints();
	}
	
	// Handle a player selection screen
	public void handlePlayerSelect() {
		// Reopens racer select for the next player; playerCarSelections is left as is, so the tag
		// shows the next player number.
		state = "playerSelect";
		loadRacerSelections();
	}
	
	public void handleRootMenu() {
		// Rebuilding the root list puts the highlight back on Single player.
		state = "main";
		loadRootMenuSelections();
	}
	
	// DrawNewGameButton
	public void DrawNewGameButton() {
		Texture2D texture =  null;
		
		// Lit when the Single player entry is selected.
		if (selections[currentSelection] == menuSinglePlayer) {
			texture = menuSinglePlayerLit;
		} else {
			texture = menuSinglePlayer;
		}
		GUI.DrawTexture(new Rect(
			camera.pixelWidth - newButtonOffset.x, newButtonOffset.y, newButtonWidth, newButtonHeight),
			texture);
	}
	
	// handleMultiplayer
	public void handleMultiplayer() {
		// loadMultiPlayerSelections resets the values and then sets the player count to 2.
		state = "multi";
		loadMultiPlayerSelections();
	}
	
	// DrawMultiplayerButton
	public void DrawMultiplayerButton() {
		Texture2D texture =  null;
		
		if (selections[currentSelection] == menuMultiplayer) {
			texture = menuMultiplayerLit;
		} else {
			texture = menuMultiplayer;
		}
		
		GUI.DrawTexture(new Rect(
			camera.pixelWidth - multiplayerButtonOffset.x, multiplayerButtonOffset.y, multiplayerButtonWidth, multiplayerButtonHeight),
			texture);
	}
	
	// DrawHighScoresButton
	public void DrawHighScoresButton() {
		
	}
	
	// handleQuitGame
	public void handleQuitGame() {
		// Needs a GameController in the scene; the first one found is sent the "Quit" message.
		GameController gameController = (GameController)GameObject.FindObjectOfType(typeof(GameController));
		gameController.SendMessage("Quit");		
	}
	
	// Draw Quit Button
	public void DrawQuitButton() {
		Texture2D texture =  null;
		
		// Lit when the Exit entry is selected.
		if (selections[currentSelection] == menuExit) {
			texture = menuExitLit;
		} else {
			texture = menuExit;
		}
		
		GUI.DrawTexture(new Rect(
			camera.pixelWidth - quitButtonOffset.x, quitButtonOffset.y, quitButtonWidth, quitButtonHeight),
			texture);
	}
	
	// DrawMenuButtonBottomAligned
	public void DrawMenuButtonBottomAligned(Vector2 pos) {
		// A 240 by 70 button placed up from nativeVerticalResolution minus 70 like DrawLogo;
		// clicking it loads the "MainMenu" scene.
		if (GUI.Button(new Rect(pos.x, nativeVerticalResolution - 70 - pos.y, 240, 70),
			"MENU")) {
        	
        	Application.LoadLevel("MainMenu");
		}
	}
}
