// Stands in for Unity's coroutine scheduler and its yield instructions: null (next frame), WaitForSeconds,
// WaitForFixedUpdate (next frame), WaitForEndOfFrame, a WWW (until isDone), a Coroutine or an IEnumerator
// (until it ends). A routine stops with its object (destroyed or deactivated) or on StopCoroutine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps running coroutines in one list: Start runs a routine to its first yield at once,
	/// Resume records what it waits on and the earliest frame it may wake in, and Step, called at
	/// the frame's coroutine step and again at its end, resumes those whose wait is over.
	/// </summary>
	public class YieldInstruction
	{
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal int readyFrame;
		internal float readyTime;
		internal bool done;
		internal readonly List<Coroutine> waiters = new List<Coroutine>();
	}

	internal static class Coroutines
	{
		private static readonly List<Coroutine> _running = new List<Coroutine>();
		private static bool _endOfFrame;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			_running.Add(co);
			Resume(co);
			return co;
		}

		private static void Resume(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (co.done) return;
			if (!more)
			{
				co.done = true;
				_running.Remove(co);
				foreach (Coroutine w in co.waiters.ToArray())
					if (!w.done && w.wait == co) Resume(w);
				return;
			}
			object y = co.routine.Current;
			IEnumerator nested = y as IEnumerator;
			if (nested != null) y = Start(co.owner, nested);
			Coroutine child = y as Coroutine;
			if (child != null && child.done) y = null;
			else if (child != null) child.waiters.Add(co);
			co.wait = y;
			co.readyFrame = Time.frameCount + (y is WaitForEndOfFrame && !_endOfFrame ? 0 : 1);
			WaitForSeconds seconds = y as WaitForSeconds;
			co.readyTime = seconds != null ? Time.time + seconds.seconds : 0f;
		}

		private static bool Ready(Coroutine co)
		{
			if (co.wait is Coroutine || Time.frameCount < co.readyFrame) return false;
			if (co.wait is WaitForEndOfFrame) return _endOfFrame;
			if (_endOfFrame) return false;
			WWW www = co.wait as WWW;
			return www != null ? www.isDone : Time.time >= co.readyTime;
		}

		/// <summary>Resumes the routines whose wait is over: the frame's coroutine step, or its end.</summary>
		internal static void Step(bool endOfFrame)
		{
			_endOfFrame = endOfFrame;
			foreach (Coroutine co in _running.ToArray())
				if (!co.done && Ready(co)) Resume(co);
			_endOfFrame = false;
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine co in _running.ToArray())
				if (ReferenceEquals(co.owner, owner) && which(co))
				{
					co.done = true;
					_running.Remove(co);
				}
		}

		internal static void Clear() { _running.Clear(); }
	}
}
