// The scenes the scripts load by name, built as objects carrying the scripts with their inspector
// values, in place of the scenes made in Unity's editor. Textures and fonts are blank placeholders;
// audio sources are silent.
using UnityEngine;

public static partial class Scenes
{
	public const string Intro = "Intro";

	public static void Register()
	{
		Engine.Scenes[Intro] = BuildIntro;
		RegisterMenus();
		RegisterTracks();
	}

	// Each in its own file: the menus and setup screens, and the track scenes.
	static partial void RegisterMenus();
	static partial void RegisterTracks();

	// A new object in the scene, under a parent where one is given.
	public static GameObject Make(string name, Transform parent = null, string tag = "Untagged")
	{
		var go = new GameObject(name) { tag = tag };
		if (parent != null) { go.transform.parent = parent; go.transform.localPosition = Vector3.zero; }
		return go;
	}

	public static Texture2D Blank(string name) => new Texture2D(name);

	// The main camera of a screen, with its fade.
	public static GameObject MainCamera()
	{
		var cam = Make("Main Camera", null, "MainCamera");
		cam.AddComponent<Camera>();
		cam.AddComponent<Fade>().fadeOutTexture = Blank("fade");
		return cam;
	}

	static void BuildIntro()
	{
		Make("GameController").AddComponent<GameController>();
		Make("IntroLogo").AddComponent<IntroLogo>().logo = Blank("logo");
		MainCamera();
	}
}
