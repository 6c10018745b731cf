// Stands in for UnityEngine.Camera and RenderTexture. Nothing is drawn: Render leaves its target blank. The
// screen maps to the world one pixel to one unit around the camera: world = screen point less the screen's
// centre, moved by the camera's position.
namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3 }

	public enum RenderTextureFormat { ARGB32 = 0, Default = 7 }

	public class RenderTexture : Texture
	{
		/// <summary>Where ReadPixels reads from (null: the screen).</summary>
		public static RenderTexture active;
		public RenderTextureFormat format = RenderTextureFormat.Default;

		public RenderTexture(int width, int height, int depth)
		{
			_width = width;
			_height = height;
		}
	}

	public class Camera : Behaviour
	{
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public RenderTexture targetTexture;

		/// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in EngineHost.SceneObjects(false))
				{
					Camera cam = go.CompareTag("MainCamera") ? go.GetComponent<Camera>() : null;
					if (cam != null && cam.enabled) return cam;
				}
				return null;
			}
		}

		/// <summary>z is the distance in front of the camera, as in Unity.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(p.x - Screen.width / 2f + c.x, p.y - Screen.height / 2f + c.y, p.z + c.z);
		}

		/// <summary>From the screen point on the camera's plane, straight into the scene.</summary>
		public Ray ScreenPointToRay(Vector3 p)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), new Vector3(0f, 0f, 1f));
		}

		/// <summary>There is no renderer: the target texture keeps its blank pixels.</summary>
		public void Render()
		{
			Debug.Log("Camera.Render: " + name + " (nothing is drawn)");
		}
	}
}
