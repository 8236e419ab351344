/// <summary>
/// Follow camera that stays distance units behind a rigidbody target, yawing toward the target's
/// direction of travel. Both yaw and height ease toward their goals with per-second damping, and
/// horizontal input can add extra yaw.
/// </summary>
[System.Serializable]
public class camera2 : UnityEngine.MonoBehaviour
{
    public UnityEngine.Transform target;
    public System.Single targetHeight;
    public System.Single distance;
    public System.Single height;
    public System.Single heightDamping;
    public System.Single rotationDamping;
    public System.Single turnFromInput;
    public camera2()
    {
        targetHeight = 0f;
        distance = 10f;
        height = 5f;
        heightDamping = 2f;
        rotationDamping = 3f;
        turnFromInput = 0f;
    }
    public void LateUpdate()
    {
        if (!target)
        {
            return;
        }
        System.Object wantedAngle;
        wantedAngle = null;
        // A target moving slower than 0.01 keeps the camera's current yaw. Otherwise yaw follows
        // velocity plus the target's forward vector.
        if (target.rigidbody.velocity.magnitude < 0.01f)
        {
            wantedAngle = base.transform.eulerAngles.y;
        }
        else
        {
            wantedAngle = UnityEngine.Quaternion.LookRotation(target.rigidbody.velocity + target.transform.forward).eulerAngles.y;
        }
        // wantedAngle is held as an object, so this addition and the later unboxing go through
        // runtime operator calls.
        wantedAngle = Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", wantedAngle, UnityEngine.Input.GetAxis("Horizontal") * turnFromInput);
        System.Single wantedHeight;
        System.Single currentAngle;
        System.Single currentHeight;
        wantedHeight = target.position.y + height;
        currentAngle = base.transform.eulerAngles.y;
        currentHeight = base.transform.position.y;
        // The lerp fraction is damping times deltaTime. With rotationDamping 3 at 60 fps, each
        // frame covers 5% of the remaining angle.
        currentAngle = UnityEngine.Mathf.LerpAngle(currentAngle, Boo.Lang.Runtime.RuntimeServices.UnboxSingle(wantedAngle), rotationDamping * UnityEngine.Time.deltaTime);
        currentHeight = UnityEngine.Mathf.Lerp(currentHeight, wantedHeight, heightDamping * UnityEngine.Time.deltaTime);
        UnityEngine.Quaternion currentRotation;
        currentRotation = UnityEngine.Quaternion.Euler(0, currentAngle, 0);
        UnityEngine.Vector3 focusPoint;
        focusPoint = target.position;
        focusPoint.y = focusPoint.y + targetHeight;
        base.transform.position = focusPoint;
        // The camera is first set at the focus point, pulled back distance units against the eased
        // yaw, and then its height is replaced by the damped height.
        base.transform.position -= currentRotation * UnityEngine.Vector3.forward * distance;
        UnityEngine.Vector3 position;
        position = base.transform.position;
        position.y = currentHeight;
        base.transform.position = position;
        base.transform.LookAt(focusPoint);
    }
    public void Main()
    {
    }
}
