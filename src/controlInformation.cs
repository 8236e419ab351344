/*
 * Shows a controls picture and a START RACE text button that fades the main camera and loads the
 * scene named by the DataUpdater's track, the value TrackSelectScript stores.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class controlInformation : MonoBehaviour {
	public GUISkin racerSkin;
	public Texture2D ControllerInfo;
	private GameObject storagePoint;
	
	public void Start () {
		// The Storage-tagged object must exist when Start runs, because the OnGUI button reads
		// DataUpdater from it.
		storagePoint = GameObject.FindGameObjectsWithTag("Storage")[0];
	}
	
	public IEnumerator wait() {
    yield return new WaitForSeconds(4);
	}
	

	
	public void OnGUI () {
		
		GUI.skin = racerSkin;
		GUI.Label(new Rect((Screen.width / 2) - 130, 30, 300, 40),"Controls");
		
		GUI.Label(new Rect(Screen.width/2 - 500, Screen.height/2 - 400, 1000, 800), ControllerInfo);
	
		
		
		
		if(GUI.Button(new Rect(camera.pixelWidth - 200,camera.pixelHeight - 60,150,40), "START RACE", "label")){
			DataUpdater storage = storagePoint.GetComponent<DataUpdater>();
			Camera.main.SendMessage("fadeOut");
			StartCoroutine(wait());
			Application.LoadLevel(storage.track);
		
		}
		
		
	
	}
	
}
