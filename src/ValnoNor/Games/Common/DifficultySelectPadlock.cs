/*
 * Padlock view shown on the level button being unlocked. Unlock plays the Animator's "Unlock"
 * state, PlayUnlockAnim plays the "unlock" clip of the tk2dSpriteAnimator on the "padlock" child,
 * and UnlockAnimComplete ends the view through OutroComplete.
 */
using ValnoNor.Base;
using System.Collections.Generic;
using UnityEngine;

namespace ValnoNor.Games.Common
{
	public class DifficultySelectPadlock : SB_BaseView
	{
		private tk2dSpriteAnimator _padlockAnim;

		protected override void Start()
		{
			_animationStates = new List<string>(new string[2]
			{
				"Idle",
				"Unlock"
			});
			// Looked up before base.Start; the "padlock" child must carry a tk2dSpriteAnimator.
			_padlockAnim = base.transform.Find("padlock").gameObject.GetComponent<tk2dSpriteAnimator>();
			base.Start();
		}

		public void Unlock()
		{
			_animationController.PlayAnimation("Unlock");
		}

		public void PlayUnlockAnim()
		{
			_padlockAnim.Play("unlock");
		}

		public void UnlockAnimComplete()
		{
			OutroComplete();
		}

		protected override void OnDestroy()
		{
			_padlockAnim = null;
			base.OnDestroy();
		}
	}
}
