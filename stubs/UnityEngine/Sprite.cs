// Stands in for UnityEngine.Sprite: a rectangle of a Texture2D with a pivot and a pixels-per-unit scale.
namespace UnityEngine
{
	public enum SpriteMeshType { FullRect = 0, Tight = 1 }

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		/// <summary>In pixels from the rect's bottom-left corner, as Unity reports it.</summary>
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }

		/// <summary>Local bounds in world units, centred on the pivot.</summary>
		public Bounds bounds
		{
			get
			{
				Vector2 size = rect.size / pixelsPerUnit;
				return new Bounds((rect.size * 0.5f - pivot) / pixelsPerUnit, size);
			}
		}

		/// <summary>pivot is normalised (0.5, 0.5 = centre); a rect outside the texture gives null, as in Unity.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f, uint extrude = 0,
			SpriteMeshType meshType = SpriteMeshType.Tight)
		{
			if (texture == null || rect.xMin < 0 || rect.yMin < 0 || rect.xMax > texture.width || rect.yMax > texture.height || pixelsPerUnit <= 0f)
			{
				Debug.LogError("Could not create sprite (" + rect + ") from texture " + (texture == null ? "null" : texture.width + "x" + texture.height));
				return null;
			}
			return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
		}
	}
}
