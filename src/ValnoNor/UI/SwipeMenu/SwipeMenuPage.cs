/*
 * Holds one page's menu items in insertion order, plus the grid size, gaps and set ID that
 * SwipeMenu reads when it rebuilds a set. Hit tests use each item's BoxCollider2D, and Enable
 * switches those colliders.
 */
using UnityEngine;
using System.Collections;

namespace ValnoNor.UI.SwipeMenu
{
		public class SwipeMenuPage : MonoBehaviour
		{
				private ArrayList _menuItems = new ArrayList ();
				public Vector2 gridMax;
				public Vector2 gridGaps;
				public int pageSetID = 0;


				void Start ()
				{

				}

				public void AddMenuItem (SwipeMenuItem item)
				{
						_menuItems.Add (item);
				}


				public void RemoveMenuItem (SwipeMenuItem item)
				{
						_menuItems.Remove (item);
				}


				public int NumItems ()
				{
						return _menuItems.Count;
				}


				public SwipeMenuItem GetMenuItemAt (int num)
				{
						return (SwipeMenuItem)_menuItems [num];
				}



				/// <summary>
				/// Returns the first listed item whose collider contains the point, or null when
				/// none does.
				/// </summary>
				public SwipeMenuItem GetMenuItemAtLocation (Vector3 pos)
				{
						for (int i = 0; i < _menuItems.Count; i++) {
								SwipeMenuItem item = (SwipeMenuItem)_menuItems [i];
								BoxCollider2D icollider = item.GetComponent<BoxCollider2D> ();
								if (icollider.OverlapPoint (new Vector2 (pos.x, pos.y))) {
										return item;
								}
						}

						return null;
				}


				public void Enable (bool val)
				{
						for (int i = 0; i < _menuItems.Count; i++) {
								SwipeMenuItem item = (SwipeMenuItem)_menuItems [i];
								BoxCollider2D icollider = item.GetComponent<BoxCollider2D> ();
								icollider.enabled = val;
						}
				}



				/// <summary>
				/// Destroys every item still in the list, so an item has to be removed first to
				/// outlive the page.
				/// </summary>
				protected void OnDestroy ()
				{
						while (_menuItems.Count > 0) {
								SwipeMenuItem item = (SwipeMenuItem)_menuItems [0];
								GameObject.Destroy (item.gameObject);
								_menuItems.RemoveAt (0);
								item = null;
						}
						_menuItems = null;

				}


		}
}
