/// <summary>
/// Moves the object along world Z by one unit per frame. It reverses after `movement` frames and
/// reverses again on returning to the start, so its speed depends on frame rate.
/// </summary>
[System.Serializable]
public class PanCam : UnityEngine.MonoBehaviour
{
    public int movement;
    public int moved;
    public System.Boolean direction;
    public PanCam()
    {
        movement = 1000;
        moved = 0;
        direction = false;
    }
    public void Update()
    {
        if (!direction)
        {
            float newZ;
            UnityEngine.Vector3 position;
            newZ = base.transform.position.z + 1;
            position = base.transform.position;
            position.z = newZ;
            base.transform.position = position;
            moved = checked(moved + 1);
        }
        else
        {
            float newZ;
            UnityEngine.Vector3 position;
            newZ = base.transform.position.z - 1;
            position = base.transform.position;
            position.z = newZ;
            base.transform.position = position;
            moved = checked(moved - 1);
        }
        // With movement 1000, moved counts from 1 to 1000 going forward, direction flips, then it
        // counts back to 0 and flips again.
        if (moved == movement)
            direction = true;
        if (moved == 0)
            direction = false;
    }
    public void Main()
    {
    }
}
