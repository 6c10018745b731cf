// Stands in for UnityEngine.MonoBehaviour: a script component. The runtime finds its messages (Awake, Start,
// Update, OnMouseDown...) by name at any access level, the most derived class's first, and runs its coroutines.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool started, enableSent;

		/// <summary>Runs the routine to its first yield now; refused (null) while the object is inactive, as in Unity.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutines.Start(this, routine);
		}

		public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, c => c.routine == routine); }

		public static void print(object message) { Debug.Log(message); }
	}
}
