/// <summary>
/// After other updates each frame, turns the camera to face camTarget, rolling with the target's
/// own up axis.
/// </summary>
[System.Serializable]
public class SoftCamera : UnityEngine.MonoBehaviour
{
    public UnityEngine.Transform camTarget;
    public int zdist;
    public int ydist;
    public SoftCamera()
    {
        zdist = 5;
        ydist = 2;
    }
    public void LateUpdate()
    {
        base.transform.LookAt(camTarget, camTarget.up);
        UnityEngine.Debug.Log("test");
    }
    public void Main()
    {
    }
}
