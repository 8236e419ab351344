/// <summary>
/// When an object tagged "Ship" enters, every timer in the scene has finish called on it, and then
/// the GameController is sent "CompletedRace".
/// </summary>
[System.Serializable]
public class FinishLine : UnityEngine.MonoBehaviour
{
    public FinishLine()
    {
    }
    public void OnTriggerEnter(UnityEngine.Collider other)
    {
        System.Object timers;
        GameController gcScript;
        System.Collections.IEnumerator enumerator;
        // Timers are gathered on every trigger entry, before the tag is checked.
        timers = UnityEngine.Object.FindObjectsOfType(typeof(timer));
        if (other.transform.tag == "Ship")
        {
            gcScript = (GameController)UnityEngine.Object.FindObjectOfType(typeof(GameController));
            timer t;
            enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(timers);
            while (enumerator.MoveNext())
            {
                t = (timer)Boo.Lang.Runtime.RuntimeServices.Coerce(enumerator.Current, typeof(timer));
                t.finish();
                UnityScript.Lang.UnityRuntimeServices.Update(enumerator, t);
            }
            // This message goes out only after each timer's finish call has run.
            gcScript.SendMessage("CompletedRace");
        }
    }
    public void Main()
    {
    }
}
