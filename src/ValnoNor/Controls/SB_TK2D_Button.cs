/*
 * Variant of SB_Button that shows its states on a tk2dSprite, picking the sprite definition whose
 * name matches the assigned Unity Sprite's name.
 */
using UnityEngine;

namespace ValnoNor.Controls
{
	public class SB_TK2D_Button : SB_Button
	{
		protected tk2dSprite _tk2dSprite;

		protected override void Start()
		{
			base.Start();
			_tk2dSprite = GetComponent<tk2dSprite>();
		}

		protected override void ShowSprite(Sprite spr)
		{
			// _tk2dSprite is only set after base.Start, so the ShowSprite(up) call from Awake does
			// nothing and the authored sprite stays until the next mouse event.
			if (!(spr == null) && !(_tk2dSprite == null))
			{
				_tk2dSprite.SetSprite(spr.name);
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			_tk2dSprite = null;
		}
	}
}
