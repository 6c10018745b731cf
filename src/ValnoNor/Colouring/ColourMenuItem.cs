/*
 * A palette swatch whose Colour is the tint of its Background sprite; setting a colour also hides
 * the Outline child, which Awake finds and hides at start.
 */
using UnityEngine;
using ValnoNor.UI.SwipeMenu;

namespace ValnoNor.Colouring
{
	public class ColourMenuItem : SwipeMenuItem
	{
		private Transform _outline;
		
		private void Awake ()
		{
			_outline = transform.Find("Outline");
			_outline.gameObject.SetActive(false);
		}
		
		public Color Colour
		{
			get { return transform.Find("Background").GetComponent<SpriteRenderer>().color; }
			set 
			{
				transform.Find("Background").GetComponent<SpriteRenderer>().color = value;
				_outline.gameObject.SetActive(false);
			}
		}
		
		protected override void OnDestroy ()
		{
			_outline = null;
			
			base.OnDestroy ();

		}
	}
}
