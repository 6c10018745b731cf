using System;
using UnityEngine;

namespace ValnoNor.UI.ScrollableMenu
{
	using Input = UnityEngine.Input;
	/// <summary>
	/// An item of an SB_ScrollableMenu, pressed through the mouse messages its collider gets. A
	/// release within TAP_DISTANCE screen pixels of the press is a tap; a longer move is a scroll.
	/// Subclasses with a thumbnail load it in LoadImage and call ImageLoaded when it is shown.
	/// </summary>
	public class SB_ScrollableMenuItem : MonoBehaviour
	{
		private const float TAP_DISTANCE = 20f;

		public string id = string.Empty;
		public object data;
		public string imgPath = string.Empty;

		internal Action<SB_ScrollableMenuItem> OnRelease;
		internal Action<SB_ScrollableMenuItem> OnImageLoaded;

		private bool _pressed;
		private Vector3 _pressPosition;

		public bool ImageIsLoaded { get; protected set; }

		/// <summary>
		/// Mouse messages need a collider: when the layout gave none, one covering the item's rect
		/// is added.
		/// </summary>
		protected virtual void Start()
		{
			if (GetComponent<Collider2D>() == null)
			{
				BoxCollider2D box = gameObject.AddComponent<BoxCollider2D>();
				RectTransform rectTransform = GetComponent<RectTransform>();
				if (rectTransform != null)
				{
					box.size = rectTransform.rect.size;
				}
			}
		}

		/// <summary>
		/// An item without a thumbnail has nothing to load, so it reports loaded at once.
		/// </summary>
		public virtual void LoadImage()
		{
			ImageLoaded();
		}

		public virtual void UnloadImage()
		{
			ImageIsLoaded = false;
		}

		protected void ImageLoaded()
		{
			ImageIsLoaded = true;
			if (OnImageLoaded != null)
			{
				OnImageLoaded(this);
			}
		}

		private void OnMouseDown()
		{
			_pressed = true;
			_pressPosition = Input.mousePosition;
		}

		private void OnMouseUp()
		{
			if (_pressed && Vector3.Distance(Input.mousePosition, _pressPosition) <= TAP_DISTANCE && OnRelease != null)
			{
				OnRelease(this);
			}
			_pressed = false;
		}

		protected virtual void OnDestroy()
		{
			OnRelease = null;
			OnImageLoaded = null;
			data = null;
		}
	}
}
