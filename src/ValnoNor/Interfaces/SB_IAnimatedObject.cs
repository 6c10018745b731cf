using System.Collections.Generic;
using ValnoNor.Controllers;

namespace ValnoNor.Interfaces
{
	/// <summary>
	/// An object whose Animator is played by state name through an SB_AnimationController.
	/// </summary>
	public interface SB_IAnimatedObject
	{
		SB_AnimationController animationController { get; }

		List<string> animationStates { get; set; }

		void PlayAnimation(string stateName, int layerIndex = -1);
	}
}
