/*
 * Menu entry that SwipeMenu lays out and hit-tests; it holds an id and its index within its page
 * set, and its helpers parent content under its Content child and tint its Colour sprite.
 */
using UnityEngine;

namespace ValnoNor.UI.SwipeMenu
{
		public class SwipeMenuItem : MonoBehaviour
		{

				public string id = string.Empty;
				public int index = 0;
				/// <summary>
				/// Read by SwipeMenu.StartTap; when false, presses on this item do not become taps.
				/// </summary>
				public bool enabled = true;
			

				// Use this for initialization
				void Start ()
				{

				}




				public void SetItemContent (GameObject content)
				{
						content.transform.parent = gameObject.transform.Find ("Content").gameObject.transform;
				}



				public void SetItemColour (Color col)
				{

						tk2dBaseSprite sprite = gameObject.transform.Find ("Colour").gameObject.GetComponent<tk2dBaseSprite> ();
						sprite.color = col;
				}








				// Update is called once per frame
				void Update ()
				{
			
				}





				protected virtual void OnDestroy ()
				{

				}



		}
}
