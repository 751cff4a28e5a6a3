// Stand-in for the Unity engine (UnityEngine): coroutines and what they can wait on
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction {
		public bool isDone { get; internal set; }
	}

	// Waits while keepWaiting is true.
	public abstract class CustomYieldInstruction : IEnumerator {
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	// A running coroutine: a stack of iterators (a yielded IEnumerator runs nested) and what it waits on.
	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal string routineName;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;	// null: next frame
		internal float resumeAt;
		internal int frame;	// the frame it last ran in
		internal bool done;

		internal bool Ready(bool endOfFrame) {
			if (done || endOfFrame != (wait is WaitForEndOfFrame)) return false;
			if (endOfFrame) return true;
			if (frame >= Time.frameCount) return false;
			if (wait is WaitForSeconds) return Time.time >= resumeAt - 1e-4f;
			if (wait is Coroutine) return ((Coroutine)wait).done;
			if (wait is AsyncOperation) return ((AsyncOperation)wait).isDone;
			if (wait is CustomYieldInstruction) return !((CustomYieldInstruction)wait).keepWaiting;
			return true;
		}

		internal void Step() {
			frame = Time.frameCount;
			while (!done) {
				IEnumerator top = stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					EngineHost.Fail(e, owner, routineName);
					Stop();
					return;
				}
				if (!more) {
					stack.Pop();
					if (stack.Count == 0) Stop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator && !(y is CustomYieldInstruction)) {
					stack.Push((IEnumerator)y);
					continue;
				}
				wait = y;
				if (y is WaitForSeconds) resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
		}

		internal void Stop() {
			done = true;
			owner.routines.Remove(this);
		}
	}
}
