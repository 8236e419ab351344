// Stand-in for Unity's built-in components: AudioSource (silent), Light, Camera, Renderer and
// MeshRenderer. Plain own code keeping the state the scripts read and write.
using System.Linq;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public float volume = 1, pitch = 1;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float fieldOfView = 60;
		public int cullingMask = -1;
		public float pixelWidth => rect.width * Screen.width;
		public float pixelHeight => rect.height * Screen.height;
		public static Camera main => Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class MeshRenderer : Renderer { }
}
