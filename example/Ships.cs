// The ship prefabs: the player ships the menus offer and the computer ships the Storage names.
// Prefabs are outside the scene, only there to be cloned by Instantiate.
using UnityEngine;

public static class Ships
{
	public static Transform Player(string name)
	{
		var root = new GameObject(name);
		return Engine.Prefab(root).transform;
	}

	public static Transform Computer(string name)
	{
		var root = new GameObject(name);
		return Engine.Prefab(root).transform;
	}
}
