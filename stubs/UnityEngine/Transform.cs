// Stands in for UnityEngine.Transform and RectTransform: the scene tree (parent, ordered children, "a/b" paths),
// position and scale through the parents; no rotation.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		private Transform _parent;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent
		{
			get { return _parent; }
			set { SetParent(value, true); }
		}

		public Transform root { get { return _parent == null ? this : _parent.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, localPosition); }
			set { localPosition = _parent == null ? value : Divide(value - _parent.position, _parent.lossyScale); }
		}

		public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

		private static Vector3 Divide(Vector3 v, Vector3 s)
		{
			return new Vector3(s.x != 0f ? v.x / s.x : 0f, s.y != 0f ? v.y / s.y : 0f, s.z != 0f ? v.z / s.z : 0f);
		}

		/// <summary>Moves under p (null: a scene root), last among its children; worldPositionStays keeps where it is.</summary>
		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			if (p == _parent) return;
			Vector3 pos = position, scale = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;
			Detach();
			if (p != null) Attach(p);
			else EngineHost.AddRoot(gameObject);
			if (worldPositionStays)
			{
				position = pos;
				localScale = _parent == null ? scale : Divide(scale, _parent.lossyScale);
			}
			if (wasActive != gameObject.activeInHierarchy) EngineHost.ActiveChanged(gameObject);
		}

		public int GetSiblingIndex() { return _parent != null ? _parent.children.IndexOf(this) : 0; }

		public void SetSiblingIndex(int index)
		{
			if (_parent == null) return;
			_parent.children.Remove(this);
			_parent.children.Insert(System.Math.Max(0, System.Math.Min(index, _parent.children.Count)), this);
		}

		/// <summary>A child by name, or a descendant by path "a/b/c"; inactive ones are found too.</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				t = t.children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		/// <summary>By index, as Unity's enumerator does: a child moved away during the loop shifts the rest.</summary>
		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < children.Count; i++) yield return children[i];
		}

		internal void Detach()
		{
			if (_parent != null) _parent.children.Remove(this);
			else EngineHost.RemoveRoot(gameObject);
			_parent = null;
		}

		internal void Attach(Transform p)
		{
			_parent = p;
			p.children.Add(this);
		}

		internal void CopyLocal(Transform src)
		{
			localPosition = src.localPosition;
			localScale = src.localScale;
		}

		/// <summary>Takes old's place in the tree and on its GameObject (AddComponent of a RectTransform).</summary>
		internal void TakePlaceOf(Transform old)
		{
			CopyLocal(old);
			_parent = old._parent;
			if (_parent != null) _parent.children[_parent.children.IndexOf(old)] = this;
			children = old.children;
			foreach (Transform child in children) child._parent = this;
			gameObject.components[0] = this;
			gameObject.transform = this;
			old.destroyed = true;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

		/// <summary>The position relative to the anchors, which sit together at the parent's pivot.</summary>
		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
	}
}
