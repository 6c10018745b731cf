// Stands in for UnityEngine.UI (Graphic, Image, Text, LayoutElement, the layout groups, ContentSizeFitter,
// ScrollRect). Nothing is drawn; the layout groups place their children and the scroll rect pulls its content
// back into view, once a frame, so positions are as Unity's would be.
using System.Collections.Generic;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : MonoBehaviour
	{
		private Material _material;
		public Color color = Color.white;

		/// <summary>The default UI material (its mainTexture stays null, as in Unity).</summary>
		public Material material
		{
			get { return _material ?? (_material = new Material("Default UI Material")); }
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

	/// <summary>Asked for by the menu items' scripts; the layout groups take each child at its own size.</summary>
	[RequireComponent(typeof(RectTransform))]
	public class LayoutElement : MonoBehaviour
	{
	}

	/// <summary>
	/// Places the active children at their own size from the top-left corner of this rect. A ContentSizeFitter on
	/// the same object first sizes this rect to the children's total.
	/// </summary>
	[RequireComponent(typeof(RectTransform))]
	public abstract class LayoutGroup : MonoBehaviour
	{
		protected List<RectTransform> Children()
		{
			List<RectTransform> list = new List<RectTransform>();
			foreach (Transform t in transform)
			{
				RectTransform rt = t as RectTransform;
				if (rt != null && t.gameObject.activeSelf) list.Add(rt);
			}
			return list;
		}

		/// <summary>Puts child's top-left corner at (left, top) of this rect's local space.</summary>
		protected void Place(RectTransform child, Vector2 size, float left, float top)
		{
			Rect r = ((RectTransform)transform).rect;
			child.sizeDelta = size;
			child.anchoredPosition = new Vector2(r.xMin + left + child.pivot.x * size.x, r.yMax - top - (1f - child.pivot.y) * size.y);
		}

		/// <summary>The size the children need.</summary>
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

	/// <summary>Children in a row, left to right, side by side.</summary>
	public class HorizontalLayoutGroup : LayoutGroup
	{
		public override Vector2 PreferredSize(List<RectTransform> children)
		{
			float width = 0f, height = 0f;
			foreach (RectTransform c in children)
			{
				width += c.sizeDelta.x;
				height = Mathf.Max(height, c.sizeDelta.y);
			}
			return new Vector2(width, height);
		}

		protected override void Arrange(List<RectTransform> children)
		{
			float left = 0f;
			foreach (RectTransform c in children)
			{
				Place(c, c.sizeDelta, left, 0f);
				left += c.sizeDelta.x;
			}
		}
	}

	/// <summary>Cells fill rows left to right, top to bottom; Flexible fits as many columns as the width takes.</summary>
	public class GridLayoutGroup : LayoutGroup
	{
		public enum Constraint { Flexible = 0, FixedColumnCount = 1 }
		public Vector2 cellSize = new Vector2(100f, 100f);
		public Vector2 spacing;
		public Constraint constraint = Constraint.Flexible;
		public int constraintCount = 2;

		private int Columns()
		{
			if (constraint == Constraint.FixedColumnCount) return Mathf.Max(1, constraintCount);
			float width = ((RectTransform)transform).sizeDelta.x + spacing.x;
			return Mathf.Max(1, Mathf.FloorToInt(width / (cellSize.x + spacing.x)));
		}

		public override Vector2 PreferredSize(List<RectTransform> children)
		{
			int cols = Columns(), rows = Mathf.CeilToInt(children.Count / (float)cols);
			cols = Mathf.Min(cols, children.Count);
			return new Vector2(cols * cellSize.x + Mathf.Max(0, cols - 1) * spacing.x, rows * cellSize.y + Mathf.Max(0, rows - 1) * spacing.y);
		}

		protected override void Arrange(List<RectTransform> children)
		{
			int cols = Columns();
			for (int i = 0; i < children.Count; i++)
				Place(children[i], cellSize, (i % cols) * (cellSize.x + spacing.x), (i / cols) * (cellSize.y + spacing.y));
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
	/// position of 0 shows content's left/bottom edge, 1 its right/top edge. Once a frame, as Unity's LateUpdate, content
	/// past the view's edges along an axis that scrolls is brought back over about Elasticity seconds (Unity's default
	/// Elastic movement; nothing here flings the content, so it has no velocity).
	/// </summary>
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : MonoBehaviour
	{
		public RectTransform content, viewport;
		public bool horizontal = true, vertical = true;
		private const float Elasticity = 0.1f;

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
			for (int axis = 0; axis < 2; axis++)
			{
				if (!(axis == 0 ? horizontal : vertical)) continue;
				float off = Offset(axis);
				if (off != 0f) Move(axis, off * Mathf.Clamp01(Time.deltaTime / Elasticity));
			}
		}
	}
}
