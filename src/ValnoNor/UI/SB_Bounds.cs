using UnityEngine;

namespace ValnoNor.UI
{
	/// <summary>
	/// A world-space rectangle of the given size centred on this object's position, used to test
	/// where a press falls and where the edges of an area are.
	/// </summary>
	public class SB_Bounds : MonoBehaviour
	{
		public Vector2 size = Vector2.one;

		public Vector2 Center
		{
			get { return transform.position; }
		}

		public float Width
		{
			get { return size.x; }
		}

		public float Left
		{
			get { return Center.x - size.x / 2; }
		}

		public float Right
		{
			get { return Center.x + size.x / 2; }
		}

		public bool Contains(Vector2 point)
		{
			return point.x >= Left && point.x <= Right && Mathf.Abs(point.y - Center.y) <= size.y / 2;
		}
	}
}
