/*
 * Draws the logo texture at a fixed 1280 by 480 size centred on the screen every GUI pass,
 * extending past the edges on smaller screens.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class IntroLogo : MonoBehaviour
{
    public Texture2D logo;
    private int logoWidth;
    private int logoHeight;

    public IntroLogo()
    {
        logoWidth = 1280;
        logoHeight = 480;
    }

    public void OnGUI()
    {
        GUI.DrawTexture(new Rect(Screen.width / 2 - logoWidth / 2, Screen.height / 2 - logoHeight / 2, logoWidth, logoHeight), logo);
    }

    public void Main()
    {
    }
}
