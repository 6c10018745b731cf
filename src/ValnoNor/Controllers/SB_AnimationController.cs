/*
 * Wraps a Unity Animator together with a list of state names. It plays states by name, pauses by
 * setting the Animator's speed to zero, and reports whether a state can be played. Only the
 * existence checks read the state list; PlayAnimation passes any name straight to the Animator.
 * The log helpers prefix each message with the runtime type name, so each subclass gets its own
 * tag.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ValnoNor.Controllers
{
	public class SB_AnimationController : Object
	{
		private Animator _animator;

		/// <summary>
		/// Held by reference, so a caller that passes its own list shares it, and later edits to
		/// that list change what AnimatorStateExists sees.
		/// </summary>
		protected List<string> _animationStates;

		public SB_AnimationController(Animator animator, List<string> animationStates)
		{
			_animator = animator;
			_animationStates = animationStates;
		}

		public List<string> animationStates
		{
			get
			{
				return _animationStates;
			}
			set
			{
				_animationStates = value;
			}
		}

		public Animator animator
		{
			get
			{
				return _animator;
			}
			set
			{
				_animator = value;
			}
		}

		/// <summary>
		/// layerIndex -1 is normalised to the Animator's default layer, 0.
		/// </summary>
		public virtual void PlayAnimation(string stateName, int layerIndex = -1)
		{
			if (layerIndex == -1)
			{
				layerIndex = 0;
			}
			_animator.Play(stateName, layerIndex);
		}

		public void AnimatorStateError(string stateName)
		{
			// Reports both checks, e.g. an Animator with a controller but an unlisted state reads
			// "AnimatorExists: True, AnimatorStateExists('Run'): False".
			warn("PlayAnimation() - Cannot play animation '" + stateName + "'. AnimatorExists: " + AnimatorExists() + ", AnimatorStateExists('" + stateName + "'): " + AnimatorStateExists(stateName));
		}

		public bool AnimatorExists()
		{
			// An Animator with no runtime controller counts as missing, since it has no states to
			// play.
			if (_animator != null && _animator.runtimeAnimatorController != null)
			{
				return true;
			}
			return false;
		}

		public bool AnimatorStateExists(string stateName)
		{
			// A null or empty list makes every name unknown, even when the Animator's controller
			// has that state.
			if (_animationStates == null || _animationStates.Count == 0)
			{
				return false;
			}
			foreach (string animationState in _animationStates)
			{
				// The match is exact and case-sensitive, so "idle" does not match "Idle".
				if (animationState == stateName)
				{
					return true;
				}
			}
			return false;
		}

		public bool CanPlayAnimation(string stateName)
		{
			if (AnimatorExists() && AnimatorStateExists(stateName))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// true freezes playback by setting speed to 0; false always sets speed to 1, not to any
		/// speed used before pausing. With no Animator it does nothing.
		/// </summary>
		public void Pause(bool val)
		{
			if (_animator != null)
			{
				if (val)
				{
					_animator.speed = 0f;
				}
				else
				{
					_animator.speed = 1f;
				}
			}
		}

		protected void log(object msg)
		{
			UnityEngine.Debug.Log("[" + GetType() + "] " + msg);
		}

		protected void warn(object msg)
		{
			UnityEngine.Debug.LogWarning("[" + GetType() + "] " + msg);
		}

		protected void error(object msg)
		{
			UnityEngine.Debug.LogError("[" + GetType() + "] " + msg);
		}

		protected void exception(System.Exception e)
		{
			UnityEngine.Debug.LogException(e);
		}

		/// <summary>
		/// Drops both references but leaves the Animator component alive.
		/// </summary>
		protected virtual void OnDestroy()
		{
			_animator = null;
			_animationStates = null;
		}
	}
}
