/// <summary>
/// Holds checkpoint data set in the editor: a respawn transform, a trigger sound, this checkpoint's
/// number, and the number expected next.
/// </summary>
[System.Serializable]
public class CheckpointTriggerScript : UnityEngine.MonoBehaviour
{
    public UnityEngine.Transform spawnPoint;
    public UnityEngine.AudioSource triggerSound;
    public System.Int32 checkVal;
    public System.Int32 nextCheck;
    public CheckpointTriggerScript()
    {
        checkVal = 0;
        nextCheck = 1;
    }
    public void Main()
    {
    }
}
