using System;
using UnityEngine;
using ValnoNor.Colouring;

namespace ValnoNor.SB2D
{
	/// <summary>
	/// Makes empty sprite objects, ready to load an image, as children of a holder.
	/// </summary>
	public static class SB2DSpriteMaker
	{
		public static SB2DScaledSprite CreateScaledSprite(GameObject holder)
		{
			return CreateScaledSprite(holder, "SB2DScaledSprite", null);
		}

		/// <summary>
		/// The SpriteRenderer is added before the LoadedTexture, whose Awake hides it until an image
		/// has loaded; onLoaded is called with the sprite when it has.
		/// </summary>
		public static SB2DScaledSprite CreateScaledSprite(GameObject holder, string name, Action<SB2DSprite> onLoaded)
		{
			GameObject go = new GameObject(name);
			go.AddComponent<SpriteRenderer>();
			go.AddComponent<LoadedTexture>();
			SB2DScaledSprite spr = go.AddComponent<SB2DScaledSprite>();
			spr.OnLoaded = onLoaded;
			go.transform.parent = holder.transform;
			go.transform.localPosition = Vector3.zero;
			return spr;
		}
	}
}
