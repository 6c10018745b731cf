/*
 * Placement target sprite that takes its Value from the current tk2d sprite name unless one was
 * set earlier, and raises OnPress with MOUSE_DOWN when clicked while isActive.
 */
using ValnoNor.Games.Common.Sprites;
using UnityEngine;

namespace ValnoNor.Games.Common.Engines.Placement
{
	public class PlacementTarget : AnimatedSprite
	{
		public delegate void MouseDownDelegate(PlacementTarget target, string eventType);

		public const string MOUSE_DOWN = "MouseDown";

		public int position;

		protected string _value = string.Empty;

		protected bool _isActive = true;

		public event MouseDownDelegate OnPress;

		protected override void Start()
		{
			base.Start();
			// A Value assigned before Start is kept; only an empty one is filled from the sprite
			// name.
			if (_value == string.Empty)
			{
				Value = _tk2dSprite.CurrentSprite.name;
				print("PlacementTarget SPRITE NAME >>>> Value " + Value);
			}
		}

		public string Value
		{
			get
			{
				return _value;
			}
			set
			{
				_value = value;
			}
		}

		public bool isActive
		{
			get
			{
				return _isActive;
			}
			set
			{
				// Only gates OnMouseDown; unlike SB_Button, it changes neither the layer nor any
				// visuals.
				_isActive = value;
			}
		}

		protected virtual void OnMouseDown()
		{
			// Every click is logged, active or not, before the check.
			log("OnMouseDown " + base.name + ", isActive: " + isActive);
			if (!isActive)
			{
				return;
			}
			if (this.OnPress != null)
			{
				this.OnPress(this, MOUSE_DOWN);
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			this.OnPress = null;
		}
	}
}
