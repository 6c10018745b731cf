// Stands in for UnityEngine.UI (Graphic, Image, Text, LayoutElement, the layout groups,
// ContentSizeFitter, ScrollRect) and UnityEngine.RectOffset. Nothing is drawn; the layout groups place their
// children and the scroll rect moves its content, once a frame, so positions are as Unity's would be.
using System.Collections.Generic;

namespace UnityEngine
{
	public class RectOffset
	{
		public int left, right, top, bottom;
		public int horizontal { get { return left + right; } }
		public int vertical { get { return top + bottom; } }
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : MonoBehaviour
	{
		private Material _material;
		public Color color = Color.white;


		/// <summary>The default UI material unless one is set (its mainTexture stays null, as in Unity).</summary>
		public virtual Material material
		{
			get { return _material ?? (_material = new Material("Default UI Material")); }
			set { _material = value; }
		}
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	[RequireComponent(typeof(RectTransform))]
	public class LayoutElement : MonoBehaviour
	{
		public bool ignoreLayout;
		public float preferredWidth = -1f, preferredHeight = -1f;
	}

	/// <summary>
	/// Places the active children (not ignoring layout) from the top-left corner of this rect, inside padding; a
	/// child's size is its LayoutElement's preferred size where set, else its own. A ContentSizeFitter on the same
	/// object first sizes this rect to the children's total.
	/// </summary>
	[RequireComponent(typeof(RectTransform))]
	public abstract class LayoutGroup : MonoBehaviour
	{
		public RectOffset padding = new RectOffset();

		protected List<RectTransform> Children()
		{
			List<RectTransform> list = new List<RectTransform>();
			foreach (Transform t in transform)
			{
				RectTransform rt = t as RectTransform;
				LayoutElement le = t.GetComponent<LayoutElement>();
				if (rt != null && t.gameObject.activeSelf && (le == null || !le.enabled || !le.ignoreLayout)) list.Add(rt);
			}
			return list;
		}

		protected static Vector2 SizeOf(RectTransform rt)
		{
			LayoutElement le = rt.GetComponent<LayoutElement>();
			Vector2 s = rt.sizeDelta;
			if (le != null && le.enabled && le.preferredWidth >= 0f) s.x = le.preferredWidth;
			if (le != null && le.enabled && le.preferredHeight >= 0f) s.y = le.preferredHeight;
			return s;
		}

		/// <summary>Puts child's top-left corner at (left, top) of this rect's local space.</summary>
		protected void Place(RectTransform child, Vector2 size, float left, float top)
		{
			Rect r = ((RectTransform)transform).rect;
			child.sizeDelta = size;
			child.anchoredPosition = new Vector2(r.xMin + left + child.pivot.x * size.x, r.yMax - top - (1f - child.pivot.y) * size.y);
		}

		/// <summary>The size the children need, padding included.</summary>
		public abstract Vector2 PreferredSize(List<RectTransform> children);
		protected abstract void Arrange(List<RectTransform> children);

		internal override void EngineUpdate()
		{
			List<RectTransform> children = Children();
			ContentSizeFitter fitter = GetComponent<ContentSizeFitter>();
			if (fitter != null && fitter.enabled)
			{
				RectTransform rt = (RectTransform)transform;
				Vector2 want = PreferredSize(children), size = rt.sizeDelta;
				if (fitter.horizontalFit == ContentSizeFitter.FitMode.PreferredSize) size.x = want.x;
				if (fitter.verticalFit == ContentSizeFitter.FitMode.PreferredSize) size.y = want.y;
				rt.sizeDelta = size;
			}
			Arrange(children);
		}
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public float spacing;
		protected abstract bool Vertical { get; }

		public override Vector2 PreferredSize(List<RectTransform> children)
		{
			float along = 0f, across = 0f;
			foreach (RectTransform c in children)
			{
				Vector2 s = SizeOf(c);
				along += Vertical ? s.y : s.x;
				across = Mathf.Max(across, Vertical ? s.x : s.y);
			}
			along += Mathf.Max(0, children.Count - 1) * spacing;
			return Vertical ? new Vector2(across + padding.horizontal, along + padding.vertical) : new Vector2(along + padding.horizontal, across + padding.vertical);
		}

		protected override void Arrange(List<RectTransform> children)
		{
			float pos = Vertical ? padding.top : padding.left;
			foreach (RectTransform c in children)
			{
				Vector2 s = SizeOf(c);
				if (Vertical) Place(c, s, padding.left, pos);
				else Place(c, s, pos, padding.top);
				pos += (Vertical ? s.y : s.x) + spacing;
			}
		}
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
		protected override bool Vertical { get { return false; } }
	}

	/// <summary>Cells fill rows left to right, top to bottom.</summary>
	public class GridLayoutGroup : LayoutGroup
	{
		public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }
		public Vector2 cellSize = new Vector2(100f, 100f);
		public Vector2 spacing;
		public Constraint constraint = Constraint.Flexible;
		public int constraintCount = 2;

		private int Columns(int count)
		{
			if (constraint == Constraint.FixedColumnCount) return Mathf.Max(1, constraintCount);
			if (constraint == Constraint.FixedRowCount) return Mathf.Max(1, Mathf.CeilToInt(count / (float)Mathf.Max(1, constraintCount)));
			float width = ((RectTransform)transform).sizeDelta.x - padding.horizontal + spacing.x;
			return Mathf.Max(1, Mathf.FloorToInt(width / (cellSize.x + spacing.x)));
		}

		public override Vector2 PreferredSize(List<RectTransform> children)
		{
			int cols = Columns(children.Count), rows = Mathf.CeilToInt(children.Count / (float)cols);
			cols = Mathf.Min(cols, children.Count);
			return new Vector2(cols * cellSize.x + Mathf.Max(0, cols - 1) * spacing.x + padding.horizontal,
				rows * cellSize.y + Mathf.Max(0, rows - 1) * spacing.y + padding.vertical);
		}

		protected override void Arrange(List<RectTransform> children)
		{
			int cols = Columns(children.Count);
			for (int i = 0; i < children.Count; i++)
				Place(children[i], cellSize, padding.left + (i % cols) * (cellSize.x + spacing.x), padding.top + (i / cols) * (cellSize.y + spacing.y));
		}
	}

	/// <summary>Sizes its rect to the preferred size of the layout group on the same object (which does the work).</summary>
	public class ContentSizeFitter : MonoBehaviour
	{
		public enum FitMode { Unconstrained = 0, PreferredSize = 2 }
		public FitMode horizontalFit = FitMode.Unconstrained, verticalFit = FitMode.Unconstrained;
	}

	/// <summary>
	/// Scrolls content (a RectTransform moved inside viewport, or inside this rect when no viewport is set). A normalised
	/// position of 0 shows content's left/bottom edge, 1 its right/top edge. Once a frame, as Unity's LateUpdate:
	/// velocity (units per second) moves the content, slowing by decelerationRate, and content past the view's edges
	/// is brought back (at once when Clamped, over about elasticity seconds when Elastic).
	/// </summary>
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : MonoBehaviour
	{
		public enum MovementType { Unrestricted = 0, Elastic = 1, Clamped = 2 }
		public RectTransform content, viewport;
		public bool horizontal = true, vertical = true, inertia = true;
		public MovementType movementType = MovementType.Elastic;
		public float elasticity = 0.1f, decelerationRate = 0.135f;
		public Vector2 velocity;

		private RectTransform View { get { return viewport != null ? viewport : (RectTransform)transform; } }

		// World extents along an axis; content smaller than the view counts as the view's size, grown about its pivot.
		private void Extents(int axis, out float cMin, out float cSize, out float vMin, out float vSize)
		{
			RectTransform v = View;
			float cs = axis == 0 ? content.lossyScale.x : content.lossyScale.y, vs = axis == 0 ? v.lossyScale.x : v.lossyScale.y;
			cMin = (axis == 0 ? content.position.x + content.rect.xMin * cs : content.position.y + content.rect.yMin * cs);
			cSize = (axis == 0 ? content.rect.width : content.rect.height) * cs;
			vMin = (axis == 0 ? v.position.x + v.rect.xMin * vs : v.position.y + v.rect.yMin * vs);
			vSize = (axis == 0 ? v.rect.width : v.rect.height) * vs;
			if (cSize < vSize)
			{
				cMin -= (vSize - cSize) * (axis == 0 ? content.pivot.x : content.pivot.y);
				cSize = vSize;
			}
		}

		private float Get(int axis)
		{
			if (content == null) return 0f;
			float cMin, cSize, vMin, vSize;
			Extents(axis, out cMin, out cSize, out vMin, out vSize);
			if (cSize <= vSize) return vMin > cMin ? 1f : 0f;
			return (vMin - cMin) / (cSize - vSize);
		}

		private void Set(int axis, float value)
		{
			if (content == null) return;
			float cMin, cSize, vMin, vSize;
			Extents(axis, out cMin, out cSize, out vMin, out vSize);
			Move(axis, vMin - value * (cSize - vSize) - cMin);
		}

		private void Move(int axis, float delta)
		{
			Vector3 p = content.position;
			if (axis == 0) p.x += delta; else p.y += delta;
			content.position = p;
		}

		// How far content must move so that it covers the view.
		private float Offset(int axis)
		{
			float cMin, cSize, vMin, vSize;
			Extents(axis, out cMin, out cSize, out vMin, out vSize);
			if (cMin > vMin) return vMin - cMin;
			if (cMin + cSize < vMin + vSize) return vMin + vSize - cMin - cSize;
			return 0f;
		}

		public float horizontalNormalizedPosition { get { return Get(0); } set { Set(0, value); } }
		public float verticalNormalizedPosition { get { return Get(1); } set { Set(1, value); } }

		internal override void EngineUpdate()
		{
			if (content == null) return;
			float dt = Time.deltaTime;
			if (!inertia) velocity = Vector2.zero;
			for (int axis = 0; axis < 2; axis++)
			{
				bool scrolls = axis == 0 ? horizontal : vertical;
				float v = scrolls ? (axis == 0 ? velocity.x : velocity.y) : 0f;
				Move(axis, v * dt);
				v *= Mathf.Pow(decelerationRate, dt);
				float off = !scrolls || movementType == MovementType.Unrestricted ? 0f : Offset(axis);
				if (off != 0f)
				{
					Move(axis, movementType == MovementType.Clamped ? off : off * Mathf.Clamp01(dt / Mathf.Max(elasticity, 1E-05f)));
					v = 0f;
				}
				if (Mathf.Abs(v) < 1f) v = 0f;
				if (axis == 0) velocity.x = v; else velocity.y = v;
			}
		}
	}
}
