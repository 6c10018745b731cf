// Stands in for UnityEngine.Animator, AnimatorStateInfo and RuntimeAnimatorController. No clips exist: the
// controller is a small table the player's layouts fill in place of the animation asset (see RuntimeAnimatorController).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// The table that stands in for an animator controller asset: a default state and, per state, its length in
	/// seconds, the message sent (SendMessage to the Animator's GameObject) when it ends, and the state that follows.
	/// Example: new RuntimeAnimatorController("IdleOff").State("On", "AnimEvent_MenuOn", "IdleOn").State("IdleOn")
	/// </summary>
	public class RuntimeAnimatorController : Object
	{
		public class StateEntry
		{
			public float length;
			public string message, next;
		}

		public readonly string defaultState;
		private readonly Dictionary<string, StateEntry> _states = new Dictionary<string, StateEntry>();

		public RuntimeAnimatorController(string defaultState)
		{
			this.defaultState = defaultState;
			name = "Controller(" + defaultState + ")";
		}

		/// <summary>Adds a state; message and next may be null (the state then just holds at its end).</summary>
		public RuntimeAnimatorController State(string stateName, string message = null, string next = null, float length = 0.1f)
		{
			_states[stateName] = new StateEntry { length = length, message = message, next = next };
			return this;
		}

		public StateEntry GetState(string stateName)
		{
			StateEntry entry;
			return stateName != null && _states.TryGetValue(stateName, out entry) ? entry : null;
		}
	}

	public struct AnimatorStateInfo
	{
		internal string stateName;
		public bool IsName(string name) { return stateName != null && stateName == name; }
	}

	public class Animator : Behaviour
	{
		private RuntimeAnimatorController _controller;
		private string _state;
		private float _time;
		private bool _ended;
		public float speed = 1f;

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return _controller; }
			set
			{
				_controller = value;
				_state = value != null ? value.defaultState : null;
				_time = 0f;
				_ended = false;
			}
		}

		/// <summary>
		/// Records the state. With a controller, a state its table lacks is refused with Unity's warning; playing the
		/// current state again keeps its time unless normalizedTime is given.
		/// </summary>
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			RuntimeAnimatorController.StateEntry entry = _controller != null ? _controller.GetState(stateName) : null;
			if (_controller != null && entry == null)
			{
				Debug.LogWarning("Animator.GotoState: State could not be found (" + stateName + ") on " + name);
				return;
			}
			if (stateName == _state && float.IsNegativeInfinity(normalizedTime)) return;
			_state = stateName;
			_time = entry != null && !float.IsNegativeInfinity(normalizedTime) ? normalizedTime * entry.length : 0f;
			_ended = false;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { stateName = _state };
		}

		/// <summary>Advances the state by Time.deltaTime * speed; at its end sends its message, then moves on to its next state.</summary>
		internal override void EngineUpdate()
		{
			RuntimeAnimatorController.StateEntry entry = _controller != null ? _controller.GetState(_state) : null;
			if (entry == null || _ended) return;
			_time += Time.deltaTime * speed;
			if (_time < entry.length) return;
			_ended = true;
			string endedState = _state;
			if (entry.message != null) gameObject.SendMessage(entry.message);
			// A message handler may have played another state already: that one wins.
			if (_state == endedState && _ended && entry.next != null) Play(entry.next, -1, 0f);
		}
	}
}
