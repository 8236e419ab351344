/// <summary>
/// Chase camera that follows either a fly-over target or the ship, picked each frame by
/// flyOverMode. It positions itself above and behind the target and aims at a separate focus point.
/// When the target is missing, it waits noTargetTimer seconds before picking one again. yOffset is
/// eased each frame according to the focus point's local height. While the fly-over target is
/// active, OnGUI draws a "[Blimp Cam]" label using the ship control's skin and style.
/// </summary>
[System.Serializable]
public class TrackingCamera : UnityEngine.MonoBehaviour
{
    public UnityEngine.Transform target;
    public UnityEngine.Transform flyTarget;
    public UnityEngine.Transform flyFocusPoint;
    public UnityEngine.Transform shipTarget;
    public UnityEngine.Transform shipFocusPoint;
    public UnityEngine.Transform vtarget;
    public System.Single zdist;
    public System.Single ydist;
    public System.Single cdist;
    public System.Single heightDamping;
    private System.Single yOffset;
    private System.Single minYOffset;
    private System.Single maxYOffset;
    private System.Int32 yOffsetSpeed;
    /// <summary>
    /// -1 means no missing-target wait is running; otherwise it holds the whole second of level
    /// time at which the wait began.
    /// </summary>
    private System.Int32 noTarget;
    private System.Int32 noTargetTimer;
    private System.Int32 flyToBlimpSpeed;
    public System.Int32 checkDist;
    public System.Boolean flyOverMode;
    public UnityEngine.Rect camRect;
    /// <summary>
    /// Late-bound handle to the ShiftShipControl3 component on shipTarget; OnGUI reads its members
    /// by name.
    /// </summary>
    private System.Object shipControl;
    public TrackingCamera()
    {
        zdist = 5f;
        ydist = 3f;
        cdist = 1f;
        heightDamping = 5f;
        yOffset = 0f;
        minYOffset = 0.2f * -1;
        maxYOffset = 0.1f;
        yOffsetSpeed = 1;
        noTarget = -1;
        noTargetTimer = 5;
        flyToBlimpSpeed = 20;
        checkDist = 10;
        flyOverMode = true;
    }
    public void Start()
    {
        flyOverMode = true;
        target = flyTarget;
        if (Boo.Lang.Runtime.RuntimeServices.ToBool(shipTarget.GetComponent("ShiftShipControl3")))
        {
            shipControl = shipTarget.GetComponent("ShiftShipControl3");
        }
    }
    public void OnGUI()
    {
            // The label is skipped while the game is paused (timeScale 0) or while the ship is the
            // active target.
            if(shipTarget != null && UnityEngine.Time.timeScale != 0 && target == flyTarget) { 
				UnityEngine.GUI.skin = Boo.Lang.Runtime.RuntimeServices.Coerce(Boo.Lang.Runtime.RuntimeServices.GetProperty(shipControl, "guiSkin"), typeof(UnityEngine.GUISkin)) as UnityEngine.GUISkin;
				
				object wrongWayStyle = Boo.Lang.Runtime.RuntimeServices.GetProperty(shipControl, "guiStyle");
				
				Boo.Lang.Runtime.RuntimeServices.SetProperty(wrongWayStyle, "font", Boo.Lang.Runtime.RuntimeServices.GetProperty(shipControl, "wrongWayFont"));
				// The offset is guiPos.x plus half the view's pixel width plus 80, and guiPos.y
				// plus 25. For example, guiPos (10, 5) on an 800-pixel-wide view gives (490, 30).
				Boo.Lang.Runtime.RuntimeServices.SetProperty(wrongWayStyle, "contentOffset", new UnityEngine.Vector2(Boo.Lang.Runtime.RuntimeServices.UnboxSingle(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.GetProperty(Boo.Lang.Runtime.RuntimeServices.GetProperty(shipControl, "guiPos"), "x"), (base.camera.pixelWidth / 2)), 80)), Boo.Lang.Runtime.RuntimeServices.UnboxSingle(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.GetProperty(Boo.Lang.Runtime.RuntimeServices.GetProperty(shipControl, "guiPos"), "y"), 25))));
				
				UnityEngine.GUILayout.Label("[Blimp Cam]", Boo.Lang.Runtime.RuntimeServices.Coerce(wrongWayStyle, typeof(UnityEngine.GUIStyle)) as UnityEngine.GUIStyle, new UnityEngine.GUILayoutOption[] {});
                }
	}
    public void LateUpdate()
    {
        if (!target)
        {
            if (noTarget == -1)
            {
                // The cast truncates, so the wait counts from the start of that second. A loss at
                // 3.7 s stores 3, and with noTargetTimer at 5 a target is picked once level time
                // passes 8 s.
                noTarget = checked((int)UnityEngine.Time.timeSinceLevelLoad);
                return;
            }
            if (UnityEngine.Time.timeSinceLevelLoad - noTarget > noTargetTimer)
            {
                noTarget = -1;
                if (flyOverMode)
                {
                    target = flyTarget;
                    vtarget = flyFocusPoint;
                }
                else
                {
                    base.camera.rect = camRect;
                    target = shipTarget;
                    vtarget = shipFocusPoint;
                }
            }
            else
            {
                return;
            }
        }
        // Target and focus are reassigned every frame from flyOverMode, so toggling the flag
        // switches cameras on the next frame.
        if (flyOverMode)
        {
            target = flyTarget;
            vtarget = flyFocusPoint;
        }
        else
        {
            base.camera.rect = camRect;
            target = shipTarget;
            vtarget = shipFocusPoint;
        }
        // Above local height 2, the offset falls toward minYOffset; below 1, it rises toward
        // maxYOffset. Between those heights it drifts back toward zero and snaps to 0 inside
        // ±0.05, moving yOffsetSpeed units per second.
        if (vtarget.transform.localPosition.y > 2)
        {
            if (yOffset > minYOffset)
            {
                yOffset -= yOffsetSpeed * UnityEngine.Time.deltaTime;
            }
        }
        else
        {
            if (vtarget.transform.localPosition.y < 1)
            {
                if (yOffset < maxYOffset)
                {
                    yOffset += yOffsetSpeed * UnityEngine.Time.deltaTime;
                }
            }
            else
            {
                if (yOffset < 0.05f * -1)
                {
                    yOffset += yOffsetSpeed * UnityEngine.Time.deltaTime;
                }
                else
                {
                    if (yOffset > 0.05f)
                    {
                        yOffset -= yOffsetSpeed * UnityEngine.Time.deltaTime;
                    }
                    else
                    {
                        yOffset = 0;
                    }
                }
            }
        }
        UnityEngine.Vector3 desiredPosition;
        UnityEngine.Vector3 offset;
        // With the defaults, the goal is 3 units along the target's up and 5 behind it.
        desiredPosition = target.position + target.TransformDirection(UnityEngine.Vector3.up) * ydist + target.TransformDirection(-UnityEngine.Vector3.forward) * zdist;
        offset = desiredPosition - base.transform.position;
        // The camera moves only when it is farther than cdist from the goal, and then it is placed
        // exactly cdist short of the goal on its current line: a leash rather than a lerp.
        if (offset.sqrMagnitude > cdist * cdist)
        {
            base.transform.position = desiredPosition - cdist * offset.normalized;
        }
        base.transform.LookAt(vtarget, target.TransformDirection(UnityEngine.Vector3.up));
    }
    public void Main()
    {
    }
}
