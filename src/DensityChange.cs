/// <summary>
/// Trigger zone that sets aeroMultiplier on any entering object's PlayerControl to the zone's
/// density and writes 1 back when that object leaves. Both the component and the property are
/// reached through late-bound runtime calls, so the property name is only resolved when the call
/// runs.
/// </summary>
[System.Serializable]
public class DensityChange : UnityEngine.MonoBehaviour
{
    public System.Single density;
    public DensityChange() => density = 10.0f;
    public void OnTriggerEnter(System.Object other)
    {
        // The GetComponent lookup runs twice: once here as a truth test, then again below to fetch
        // the instance.
        if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.Invoke(Boo.Lang.Runtime.RuntimeServices.GetProperty(other, "gameObject"), "GetComponent", new System.Object[] {typeof(PlayerControl)})))
        {
            System.Object pc;
            pc = UnityScript.Lang.UnityRuntimeServices.Invoke(Boo.Lang.Runtime.RuntimeServices.GetProperty(other, "gameObject"), "GetComponent", new System.Object[] {typeof(PlayerControl)}, typeof(UnityEngine.MonoBehaviour));
            Boo.Lang.Runtime.RuntimeServices.SetProperty(pc, "aeroMultiplier", density);
        }
    }
    public void OnTriggerExit(System.Object other)
    {
        if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.Invoke(Boo.Lang.Runtime.RuntimeServices.GetProperty(other, "gameObject"), "GetComponent", new System.Object[] {typeof(PlayerControl)})))
        {
            System.Object pc;
            pc = UnityScript.Lang.UnityRuntimeServices.Invoke(Boo.Lang.Runtime.RuntimeServices.GetProperty(other, "gameObject"), "GetComponent", new System.Object[] {typeof(PlayerControl)}, typeof(UnityEngine.MonoBehaviour));
            // Exit writes 1 rather than any value saved on entry.
            Boo.Lang.Runtime.RuntimeServices.SetProperty(pc, "aeroMultiplier", 1f);
        }
    }
    public void Main()
    {
    }
}
