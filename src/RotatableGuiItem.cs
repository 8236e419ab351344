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

	public Texture gaugeTexture;
	public Texture needleTexture;
	public Texture healthTexture;
	public Texture redHealthTexture;
	public float gaugeSize = 200;
	public float barWidth = 300;
	public float barHeight = 30;
	public float itemSize = 80;
	// how fast the red part follows the health down, in percent a second
	public float redHealthSpeed = 20;

	public void OnGUI () {
		if (!showGUI)
			return;
		// The red part shows the health just lost, and follows the health down.
		if (redHealth > healthpoint)
			redHealth = Mathf.Max(healthpoint, redHealth - redHealthSpeed * Time.deltaTime);
		else
			redHealth = healthpoint;

		float margin = 10 / scale;
		Rect gauge = new Rect(XOffset + margin, YOffset + margin, gaugeSize / scale, gaugeSize / scale);
		GUI.DrawTexture(gauge, gaugeTexture);
		// The needle turns to angle around the gauge's centre.
		Vector2 pivot = new Vector2(gauge.x + gauge.width / 2, gauge.y + gauge.height / 2);
		GUIUtility.RotateAroundPivot(angle, pivot);
		GUI.DrawTexture(gauge, needleTexture);
		GUIUtility.RotateAroundPivot(-angle, pivot);

		float barX = gauge.x + gauge.width + margin;
		GUI.DrawTexture(new Rect(barX, YOffset + margin, barWidth / scale * redHealth / 100, barHeight / scale), redHealthTexture);
		GUI.DrawTexture(new Rect(barX, YOffset + margin, barWidth / scale * healthpoint / 100, barHeight / scale), healthTexture);
		if (itemTexture)
			GUI.DrawTexture(new Rect(barX, YOffset + margin * 2 + barHeight / scale, itemSize / scale, itemSize / scale), itemTexture);
	}
}
