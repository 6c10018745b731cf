// Stands in for UnityEngine.Input, Touch, TouchPhase and KeyCode: the mouse, fingers and keys the player sets
// (EngineHost.SetMouse, SetTouches, SetKey), taken in at the start of each frame; the first finger also drives
// the mouse, as Unity does on a touch device.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public enum KeyCode
	{
		Escape = 27, Plus = 43, Minus = 45, Equals = 61, KeypadMinus = 269, KeypadPlus = 270
	}

	public static class Input
	{
		private static Vector3 _nextMouse;
		private static bool _nextHeld, _held, _wasHeld;
		private static HashSet<KeyCode> _nextKeys = new HashSet<KeyCode>(), _keys = new HashSet<KeyCode>(), _lastKeys = new HashSet<KeyCode>();
		private static Vector2[] _nextTouches = new Vector2[0];
		private static Touch[] _touches = new Touch[0];

		public static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButton(int button) { return button == 0 && _held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && _held && !_wasHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !_held && _wasHeld; }
		public static bool GetKeyDown(KeyCode key) { return _keys.Contains(key) && !_lastKeys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !_keys.Contains(key) && _lastKeys.Contains(key); }
		public static int touchCount { get { return _touches.Length; } }
		public static Touch[] touches { get { return (Touch[])_touches.Clone(); } }
		public static Touch GetTouch(int index) { return _touches[index]; }

		/// <summary>held null keeps the button as it was (pressed by SetMouse or by a finger).</summary>
		internal static void SetMouse(Vector3 position, bool? held)
		{
			_nextMouse = position;
			_nextHeld = held ?? _nextHeld;
		}

		internal static void SetTouches(Vector2[] points)
		{
			_nextTouches = points;
			if (points.Length > 0) _nextMouse = new Vector3(points[0].x, points[0].y, 0f);
			_nextHeld = points.Length > 0;
		}

		internal static void SetKey(KeyCode key, bool held)
		{
			if (held) _nextKeys.Add(key);
			else _nextKeys.Remove(key);
		}

		/// <summary>
		/// The frame's state: presses and releases against the last frame; finger i is touch i (Began, Moved or
		/// Stationary), and a lifted finger stays one frame as Ended.
		/// </summary>
		internal static void Apply()
		{
			mousePosition = _nextMouse;
			_wasHeld = _held;
			_held = _nextHeld;
			_lastKeys = _keys;
			_keys = new HashSet<KeyCode>(_nextKeys);
			List<Touch> now = new List<Touch>();
			for (int i = 0; i < _nextTouches.Length; i++)
			{
				Vector2 p = _nextTouches[i];
				bool had = i < _touches.Length && _touches[i].phase != TouchPhase.Ended;
				Vector2 delta = had ? new Vector2(p.x - _touches[i].position.x, p.y - _touches[i].position.y) : new Vector2(0f, 0f);
				TouchPhase phase = !had ? TouchPhase.Began : delta.x != 0f || delta.y != 0f ? TouchPhase.Moved : TouchPhase.Stationary;
				now.Add(new Touch { position = p, phase = phase });
			}
			for (int i = _nextTouches.Length; i < _touches.Length; i++)
				if (_touches[i].phase != TouchPhase.Ended)
				{
					Touch t = _touches[i];
					t.phase = TouchPhase.Ended;
					now.Add(t);
				}
			_touches = now.ToArray();
		}

		internal static void Reset()
		{
			_nextMouse = mousePosition = new Vector3(0f, 0f, 0f);
			_nextHeld = _held = _wasHeld = false;
			_nextKeys.Clear();
			_keys.Clear();
			_lastKeys.Clear();
			_nextTouches = new Vector2[0];
			_touches = new Touch[0];
		}
	}
}
