/// <summary>
/// Turns a GUI text label into a clickable button. Hovering turns the label yellow and plays any
/// attached audio, leaving turns it white, and clicking sends the configured action name as a
/// message to the scene's GameController.
/// </summary>
[System.Serializable]
public class Button : UnityEngine.MonoBehaviour
{
    public System.String action;
    public Button() => action = "The name of the action";
    public void OnMouseEnter()
    {
        if (base.audio)
        {
            base.audio.Play();
        }
        base.guiText.material.color = UnityEngine.Color.yellow;
    }
    public void OnMouseExit() => base.guiText.material.color = UnityEngine.Color.white;
    public void OnMouseDown()
    {
        GameController gameScriptObj;
        gameScriptObj = (GameController)UnityEngine.Object.FindObjectOfType(typeof(GameController));
        gameScriptObj.SendMessage(action);
    }
    public void Main()
    {
    }
}
