using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ValnoNor.UI.ScrollableMenu
{
	/// <summary>
	/// List of SB_ScrollableMenuItems placed in the content of this object's ScrollRect, which
	/// scrolls vertically or, when not vertical, horizontally. Positions are normalised on that
	/// axis: 1 is the top, 0 the bottom or the left.
	/// </summary>
	public class SB_ScrollableMenu : MonoBehaviour
	{
		public const float MENU_POSITION_TOP = 1f;
		public const float MENU_POSITION_BOTTOM = 0f;
		public const float MENU_POSITION_LEFT = 0f;

		private const float SCROLL_TIME = 0.5f;

		public Action<SB_ScrollableMenuItem> OnReleaseCallback;
		public Action<int> OnItemRemovedCallback;

		private List<SB_ScrollableMenuItem> _items = new List<SB_ScrollableMenuItem>();
		private List<SB_ScrollableMenuItem> _thumbsToLoad = new List<SB_ScrollableMenuItem>();
		private ScrollRect _scrollRect;
		private int _scrollId;

		public List<SB_ScrollableMenuItem> Items
		{
			get { return _items; }
		}

		public ScrollRect ScrollRect
		{
			get
			{
				if (_scrollRect == null)
				{
					_scrollRect = GetComponent<ScrollRect>();
				}
				return _scrollRect;
			}
		}

		public RectTransform ContentHolderRectTransform
		{
			get { return ScrollRect.content; }
		}

		/// <summary>
		/// Puts the item in the content, at the end or at index.
		/// </summary>
		public void AddItem(SB_ScrollableMenuItem item, int index = -1)
		{
			item.transform.SetParent(ContentHolderRectTransform, false);
			item.gameObject.SetActive(true);
			if (index < 0 || index >= _items.Count)
			{
				_items.Add(item);
			}
			else
			{
				item.transform.SetSiblingIndex(_items[index].transform.GetSiblingIndex());
				_items.Insert(index, item);
			}
			item.OnRelease = HandleItemReleased;
			item.OnImageLoaded = HandleItemImageLoaded;
		}

		public void RemoveItem(SB_ScrollableMenuItem item)
		{
			if (!_items.Remove(item))
			{
				return;
			}
			_thumbsToLoad.Remove(item);
			Destroy(item.gameObject);
			if (OnItemRemovedCallback != null)
			{
				OnItemRemovedCallback(_items.Count);
			}
		}

		public void RemoveAllItems()
		{
			foreach (SB_ScrollableMenuItem item in _items)
			{
				Destroy(item.gameObject);
			}
			_items.Clear();
			_thumbsToLoad.Clear();
		}

		/// <summary>
		/// Taps and scrolling work only while enabled.
		/// </summary>
		public void Enable()
		{
			ScrollRect.enabled = true;
		}

		public void Disable()
		{
			ScrollRect.enabled = false;
		}

		private void HandleItemReleased(SB_ScrollableMenuItem item)
		{
			if (ScrollRect.enabled && OnReleaseCallback != null)
			{
				OnReleaseCallback(item);
			}
		}

		/// <summary>
		/// Loads the thumbnails of the items not yet loaded, n at a time: each one loaded starts
		/// the next.
		/// </summary>
		public void LoadThumbs(int n)
		{
			_thumbsToLoad = _items.FindAll(item => !item.ImageIsLoaded);
			for (int i = 0; i < n; i++)
			{
				LoadNextThumb();
			}
		}

		private void LoadNextThumb()
		{
			if (_thumbsToLoad.Count > 0)
			{
				SB_ScrollableMenuItem item = _thumbsToLoad[0];
				_thumbsToLoad.RemoveAt(0);
				item.LoadImage();
			}
		}

		private void HandleItemImageLoaded(SB_ScrollableMenuItem item)
		{
			LoadNextThumb();
		}

		public void SetContentsNormalisedPosition(float pos)
		{
			_scrollId++;
			SetNormalisedPosition(pos);
		}

		/// <summary>
		/// Scrolls over SCROLL_TIME seconds from "from" (when given) or the current position.
		/// </summary>
		public void ScrollToNormalisedPosition(float to, float from = -1f)
		{
			float start = from >= 0 ? from : (ScrollRect.vertical ? ScrollRect.verticalNormalizedPosition : ScrollRect.horizontalNormalizedPosition);
			StartScroll(t => SetNormalisedPosition(Mathf.Lerp(start, to, t)));
		}

		/// <summary>
		/// Scrolls the content to the anchored x; the ScrollRect keeps it within its limits.
		/// </summary>
		public void HorizontalScrollTo(float x)
		{
			RectTransform content = ContentHolderRectTransform;
			float start = content.anchoredPosition.x;
			StartScroll(t => content.anchoredPosition = new Vector2(Mathf.Lerp(start, x, t), content.anchoredPosition.y));
		}

		private void SetNormalisedPosition(float pos)
		{
			if (ScrollRect.vertical)
			{
				ScrollRect.verticalNormalizedPosition = pos;
			}
			else
			{
				ScrollRect.horizontalNormalizedPosition = pos;
			}
		}

		/// <summary>
		/// A newer scroll ends the one running; an inactive menu jumps to the end at once.
		/// </summary>
		private void StartScroll(Action<float> step)
		{
			int id = ++_scrollId;
			if (gameObject.activeInHierarchy)
			{
				StartCoroutine(DoScroll(id, step));
			}
			else
			{
				step(1f);
			}
		}

		private IEnumerator DoScroll(int id, Action<float> step)
		{
			for (float time = 0; time < SCROLL_TIME && id == _scrollId; time += Time.deltaTime)
			{
				float t = time / SCROLL_TIME;
				step(t * (2 - t));
				yield return null;
			}
			if (id == _scrollId)
			{
				step(1f);
			}
		}
	}
}
