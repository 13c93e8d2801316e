// Stand-in for UnityEngine.MonoBehaviour and coroutines (Unity's engine is not here): coroutines
// (yield null, WaitForSeconds, WaitForEndOfFrame, AsyncOperation, nested IEnumerators, StartCoroutine by
// name) and Invoke/InvokeRepeating, run by EngineLoop on the simulated clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public partial class MonoBehaviour : Behaviour
	{
		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return StartNamed(routine, null); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = EngineLoop.FindMethod(GetType(), methodName, value == null ? 0 : 1);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value });
			return StartNamed(routine, methodName);
		}

		Coroutine StartNamed(IEnumerator routine, string methodName)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (m_Destroyed || gameObject == null || !gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine, methodName);
			EngineLoop.AddCoroutine(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(IEnumerator routine) { EngineLoop.StopCoroutines(this, c => c.Routine == routine); }
		public void StopCoroutine(string methodName) { EngineLoop.StopCoroutines(this, c => c.MethodName == methodName); }
		public void StopAllCoroutines() { EngineLoop.StopCoroutines(this, c => true); }

		public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineLoop.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke(string methodName) { EngineLoop.CancelInvokes(this, methodName); }
		public bool IsInvoking(string methodName) { return EngineLoop.IsInvoking(this, methodName); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public partial class AsyncOperation : YieldInstruction
	{
		internal bool m_IsDone;
		public bool isDone { get { return m_IsDone; } }
		public bool allowSceneActivation { get; set; } = true;
		/// <summary>
		/// A handler added after Finish has run is never called in this stub, whereas Unity calls a
		/// handler that is registered after completion right away.
		/// </summary>
		public event Action<AsyncOperation> completed;

		internal void Finish()
		{
			m_IsDone = true;
			if (completed != null) completed(this);
		}
	}

	/// <summary>A running coroutine: a stack of IEnumerators and what the top one waits for.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour Owner;
		internal readonly IEnumerator Routine;
		internal readonly string MethodName;
		readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object Waiting;
		internal int WaitFrame;
		internal double WaitUntilTime;
		internal bool Done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Owner = owner;
			Routine = routine;
			MethodName = methodName;
			m_Stack.Push(routine);
		}

		internal bool WaitsForEndOfFrame { get { return Waiting is WaitForEndOfFrame; } }

		internal bool Ready
		{
			get
			{
				if (Done) return false;
				object w = Waiting;
				if (w is WaitForSeconds) return Time.s_Time >= WaitUntilTime;
				if (w is Coroutine) return ((Coroutine)w).Done;
				if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
				if (w is WaitForEndOfFrame) return false;
				return Time.frameCount > WaitFrame;
			}
		}

		/// <summary>Runs the coroutine until it yields something to wait for, or ends.</summary>
		internal void Step()
		{
			while (!Done)
			{
				if (Owner.m_Destroyed) { Done = true; return; }
				IEnumerator top = m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					Done = true;
					return;
				}
				if (!more)
				{
					m_Stack.Pop();
					if (m_Stack.Count == 0) { Done = true; return; }
					continue;
				}
				object cur = top.Current;
				if (cur is IEnumerator)
				{
					m_Stack.Push((IEnumerator)cur);
					continue;
				}
				if (cur is Coroutine && ((Coroutine)cur).Done) continue;
				if (cur is AsyncOperation && ((AsyncOperation)cur).isDone) { Waiting = null; WaitFrame = Time.frameCount; return; }
				Waiting = cur;
				WaitFrame = Time.frameCount;
				if (cur is WaitForSeconds) WaitUntilTime = Time.s_Time + ((WaitForSeconds)cur).m_Seconds;
				return;
			}
		}
	}
}
