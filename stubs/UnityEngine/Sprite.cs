// Stands in for UnityEngine.Sprite: it keeps the Texture2D it was made from (Create checks the rect).
namespace UnityEngine
{
	public enum SpriteMeshType { FullRect = 0, Tight = 1 }

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }

		/// <summary>A rect outside the texture, or a pixelsPerUnit not above 0, gives null, as in Unity; only the texture is kept.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f, uint extrude = 0,
			SpriteMeshType meshType = SpriteMeshType.Tight)
		{
			if (texture == null || rect.xMin < 0 || rect.yMin < 0 || rect.xMax > texture.width || rect.yMax > texture.height || pixelsPerUnit <= 0f)
			{
				Debug.LogError("Could not create sprite (" + rect + ") from texture " + (texture == null ? "null" : texture.width + "x" + texture.height));
				return null;
			}
			return new Sprite { texture = texture };
		}
	}
}
