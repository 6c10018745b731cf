/*
 * Keeps a list of SwipeMenuPage references with a grid size, gaps and a set ID; it only adds,
 * removes and counts pages.
 */
using UnityEngine;
using System.Collections;

namespace ValnoNor.UI.SwipeMenu
{
		public class SwipeMenuPageSet : MonoBehaviour
		{
				private ArrayList _pages = new ArrayList ();
				public Vector2 gridMax;
				public Vector2 gridGaps;
				public int pageSetID = 0;


				void Start ()
				{
						// Start overwrites any inspector values with a 4 by 3 grid and zero gaps.
						gridMax = new Vector2 (4, 3);
						gridGaps = new Vector2 (0, 0);
				}

				public void AddPage (SwipeMenuPage page)
				{
						_pages.Add (page);
				}


				public void RemovePage (SwipeMenuPage page)
				{
						_pages.Remove (page);
				}


				public int NumPages ()
				{
						return _pages.Count;
				}





				protected void OnDestroy ()
				{
						_pages = null;

				}


		}
}
