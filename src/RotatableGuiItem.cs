using UnityEngine;

// The ship's HUD in its own viewport: the speed gauge, the health bar and the held item's icon.
public class RotatableGuiItem : MonoBehaviour {

	public bool showGUI = true;
	// The viewport's top-left corner on screen, and 2 in a split view.
	public float XOffset = 0;
	public float YOffset = 0;
	public float scale = 1;
	// The needle's angle, the health percent, and where the red part of the bar has got to.
	public float angle = 90;
	public float redHealth = 100;
	public float healthpoint = 100;
	public Texture itemTexture;
}
