/// <summary>
/// Eases the camera toward a point height units up and distance units back in the target's own
/// frame. Its rotation either slerps toward facing the target or snaps straight to it.
/// </summary>
[System.Serializable]
public class camera4 : UnityEngine.MonoBehaviour
{
    public UnityEngine.Transform target;
    public System.Single distance;
    public System.Single height;
    public System.Single damping;
    public System.Boolean smoothRotation;
    public System.Single rotationDamping;
    public camera4()
    {
        distance = 3.0f;
        height = 3.0f;
        damping = 5.0f;
        smoothRotation = true;
        rotationDamping = 10.0f;
    }
    public void LateUpdate()
    {
        UnityEngine.Vector3 wantedPosition;
        // The defaults give a point 3 up and 3 behind in target space, converted to world space.
        wantedPosition = target.TransformPoint(0, height, distance * -1);
        base.transform.position = UnityEngine.Vector3.Lerp(base.transform.position, wantedPosition, UnityEngine.Time.deltaTime * damping);
        if (smoothRotation)
        {
            UnityEngine.Quaternion wantedRotation;
            // Using the target's up axis lets the camera roll along with the target.
            wantedRotation = UnityEngine.Quaternion.LookRotation(target.position - base.transform.position, target.up);
            base.transform.rotation = UnityEngine.Quaternion.Slerp(base.transform.rotation, wantedRotation, UnityEngine.Time.deltaTime * rotationDamping);
        }
        else
        {
            base.transform.LookAt(target, target.up);
        }
    }
    public void Main()
    {
    }
}
