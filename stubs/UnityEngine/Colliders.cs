// Stands in for UnityEngine.Collider2D and BoxCollider2D: axis-aligned boxes in world space (no rotation) that
// answer OverlapPoint; a disabled collider or one on an inactive object touches nothing, as in Unity.
namespace UnityEngine
{
	public abstract class Collider2D : Behaviour
	{
		public abstract Bounds bounds { get; }

		public bool OverlapPoint(Vector2 point)
		{
			if (!enabled || !gameObject.activeInHierarchy) return false;
			Bounds b = bounds;
			return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		/// <summary>Centred on the transform; size is local: it scales with the transform's lossyScale.</summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0f));
			}
		}
	}
}
