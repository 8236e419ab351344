/// <summary>
/// Declares no fields or behaviour; only its menu attribute is set.
/// </summary>
[System.Serializable]
[UnityEngine.AddComponentMenu("Camera-Control/Smooth Follow")]
public class SmoothFollow
{
    public SmoothFollow()
    {
    }
}
