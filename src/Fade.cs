/*
 * Draws a full-screen texture on every GUI pass with an opacity that moves toward 0 or 1 at
 * fadeSpeed scaled by frame time. Start begins fully opaque and fades in, while fadeOut reverses
 * the direction at double the speed.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class Fade : MonoBehaviour
{
    public AudioSource playSound;
    public AudioSource backGroundMusic;
    public Texture2D fadeOutTexture;
    public float fadeSpeed;
    public int drawDepth;
    private float alpha;
    private int fadeDir;

    public Fade()
    {
        fadeSpeed = 0.3f;
        drawDepth = -1000;
        alpha = 1f;
        fadeDir = -1;
    }

    public void OnGUI()
    {
        // Runs once per OnGUI call, which can happen more than once a frame; a fadeDir of -1
        // lowers opacity and 1 raises it.
        alpha = alpha + fadeDir * fadeSpeed * Time.deltaTime;
        alpha = Mathf.Clamp01(alpha);
        Color guiColor = GUI.color;
        guiColor.a = alpha;
        GUI.color = guiColor;
        GUI.depth = drawDepth;
        GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), fadeOutTexture);
    }

    public void fadeIn()
    {
        fadeDir = -1;
        fadeSpeed = 0.3f;
    }

    public void fadeOut()
    {
        fadeDir = 1;
        fadeSpeed = 0.6f;
    }

    public void otherEffects()
    {
        if (backGroundMusic)
            backGroundMusic.volume = 0f;
        if (playSound)
            playSound.enabled = true;
    }

    public void Start()
    {
        alpha = 1;
        fadeIn();
    }

    public void Main()
    {
    }
}
