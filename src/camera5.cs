/// <summary>
/// Follows a target from an offset whose x and z turn with the target while y stays a world-space
/// height. It looks at a second point built the same way. Position and rotation both ease by
/// damping times deltaTime, and world up keeps the camera level.
/// </summary>
[System.Serializable]
public class camera5 : UnityEngine.MonoBehaviour
{
    public UnityEngine.Transform target;
    public UnityEngine.Vector3 targetCameraPos;
    public UnityEngine.Vector3 targetLookatOffset;
    public System.Single positionDamping;
    public System.Single rotationDamping;
    public camera5()
    {
        targetCameraPos = new UnityEngine.Vector3(0.0f, 5.0f, -10.0f);
        targetLookatOffset = new UnityEngine.Vector3(0.0f, 6.0f, 2.0f);
        positionDamping = 1f;
        rotationDamping = 1f;
    }
    public void LateUpdate()
    {
        if (target)
        {
            UnityEngine.Vector3 cameraPos;
            cameraPos = target.TransformPoint(new UnityEngine.Vector3(targetCameraPos.x, 0, targetCameraPos.z));
            // The height is added after the transform, so a pitched target does not tilt it. The
            // default (0, 5, -10) sits 10 behind the target and 5 above in world terms.
            cameraPos.y = cameraPos.y + targetCameraPos.y;
            base.transform.position = UnityEngine.Vector3.Lerp(base.transform.position, cameraPos, positionDamping * UnityEngine.Time.deltaTime);
            UnityEngine.Vector3 lookAtPoint;
            lookAtPoint = target.TransformPoint(new UnityEngine.Vector3(targetLookatOffset.x, 0, targetLookatOffset.z));
            lookAtPoint.y = lookAtPoint.y + targetLookatOffset.y;
            UnityEngine.Quaternion rotation;
            // Aiming uses the camera's already eased position, not the goal position.
            rotation = UnityEngine.Quaternion.LookRotation(lookAtPoint - base.transform.position, UnityEngine.Vector3.up);
            base.transform.rotation = UnityEngine.Quaternion.Slerp(base.transform.rotation, rotation, rotationDamping * UnityEngine.Time.deltaTime);
        }
    }
    public void Main()
    {
    }
}
