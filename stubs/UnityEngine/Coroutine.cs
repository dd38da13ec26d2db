// Stand-in for the Unity engine's coroutines and yield instructions: Coroutine, WaitForSeconds, WaitForEndOfFrame, WaitForFixedUpdate, CustomYieldInstruction, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Phase { Update, FixedUpdate, EndOfFrame }

		internal readonly MonoBehaviour m_owner;
		internal readonly IEnumerator m_root;
		internal readonly string m_methodName;
		internal bool m_done;
		internal Phase m_phase;
		readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		Func<bool> m_ready;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			m_owner = owner; m_root = routine; m_methodName = methodName;
			m_stack.Push(routine);
		}

		internal bool Ready() { return m_ready == null || m_ready(); }

		internal void Advance()
		{
			m_ready = null;
			m_phase = Phase.Update;
			while (m_stack.Count > 0)
			{
				IEnumerator top = m_stack.Peek();
				if (!top.MoveNext())
				{
					m_stack.Pop();
					continue;
				}
				if (m_done) return;
				switch (top.Current)
				{
					case CustomYieldInstruction custom:
						m_ready = () => !custom.keepWaiting;
						return;
					case IEnumerator nested:
						m_stack.Push(nested);
						continue;
					case Coroutine other:
						m_ready = () => other.m_done;
						return;
					case WaitForSeconds w:
						float until = Time.time + w.m_seconds;
						m_ready = () => Time.time >= until - 1e-6f;
						return;
					case WaitForEndOfFrame _:
						m_phase = Phase.EndOfFrame;
						return;
					case WaitForFixedUpdate _:
						m_phase = Phase.FixedUpdate;
						return;
					case AsyncOperation op:
						m_ready = () => op.isDone;
						return;
					case WWW www:
						m_ready = () => www.isDone;
						return;
					default:
						int frame = Time.frameCount;
						m_ready = () => Time.frameCount > frame;
						return;
				}
			}
			m_done = true;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}
}
