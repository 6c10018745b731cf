using ValnoNor.Base;
using UnityEngine;

namespace ValnoNor.Games.Common.Sprites
{
	/// <summary>
	/// An object shown by a 2D Toolkit sprite, found on Start.
	/// </summary>
	public class AnimatedSprite : SB_Base
	{
		protected tk2dSprite _tk2dSprite;

		protected override void Start()
		{
			base.Start();
			_tk2dSprite = GetComponent<tk2dSprite>();
		}

		protected virtual void OnDestroy()
		{
			_tk2dSprite = null;
		}
	}
}
