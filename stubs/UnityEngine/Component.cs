// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (the player loop messages and coroutines),
// and the coroutine waits: null (next frame), WaitForEndOfFrame, a Coroutine, an IEnumerator.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject?.name; }
			set { gameObject.name = value; }
		}

		public Component GetComponent(Type type)
		{
			return gameObject.GetComponent(type);
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>()
		{
			return gameObject.GetComponents<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return gameObject.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return gameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			gameObject.SendMessage(methodName, value, options);
		}

		internal override void DestroyNow()
		{
			if (gone) { return; }
			(this as MonoBehaviour)?.Shutdown();
			gameObject.components.Remove(this);
			gone = true;
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledValue = true;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value) { return; }
				enabledValue = value;
				Refresh();
			}
		}

		/// <summary>Brings the messages in line with the state (see MonoBehaviour).</summary>
		internal virtual void Refresh()
		{
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		/// <summary>OnEnable was the last of OnEnable / OnDisable called.</summary>
		internal bool enabledState;

		/// <summary>Gets Start, Update and LateUpdate.</summary>
		internal bool Running
		{
			get { return enabledState && !gone; }
		}

		/// <summary>
		/// Awake the first time the object is live and active; then OnEnable / OnDisable as it turns active and
		/// enabled or not; deactivation stops its coroutines.
		/// </summary>
		internal override void Refresh()
		{
			if (gone || Host.loading) { return; }
			if (!awoken && gameObject.Live && gameObject.activeInHierarchy)
			{
				awoken = true;
				Host.Message(this, "Awake");
			}
			bool active = !gone && gameObject.Live && gameObject.activeInHierarchy;
			bool on = awoken && active && enabled;
			if (on != enabledState)
			{
				enabledState = on;
				Host.Message(this, on ? "OnEnable" : "OnDisable");
			}
			if (!active) { StopAllCoroutines(); }
		}

		/// <summary>Destruction: OnDisable if enabled, OnDestroy if it woke.</summary>
		internal void Shutdown()
		{
			if (enabledState)
			{
				enabledState = false;
				Host.Message(this, "OnDisable");
			}
			if (awoken) { Host.Message(this, "OnDestroy"); }
			StopAllCoroutines();
		}

		#region Coroutines

		/// <summary>Runs the routine to its first yield now, then on by the frames; null on an inactive object.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.Live || !gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var coroutine = new Coroutine(this, routine);
			Host.coroutines.Add(coroutine);
			coroutine.Resume();
			return coroutine;
		}

		/// <summary>Ends this behaviour's coroutines (deactivation, destruction).</summary>
		private void StopAllCoroutines()
		{
			foreach (Coroutine c in Host.coroutines)
			{
				if (c.owner == this) { c.done = true; }
			}
		}

		#endregion
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>A yielded object the coroutine waits on while KeepWaiting (WWW implements it).</summary>
	internal interface IYieldWait
	{
		bool KeepWaiting { get; }
	}

	/// <summary>A running routine: a stack of nested IEnumerators and what the innermost one waits for.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		private object wait;
		private int frame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		/// <summary>Whether the wait is over at this point of the frame: the pass after Update, or the end of the frame.</summary>
		internal bool Ready(bool endOfFrame)
		{
			if (wait is WaitForEndOfFrame) { return endOfFrame; }
			if (endOfFrame) { return false; }
			if (wait is Coroutine) { return ((Coroutine)wait).done; }
			if (wait is IYieldWait) { return !((IYieldWait)wait).KeepWaiting; }
			return Time.frameCount > frame;
		}

		/// <summary>Runs on to the next yield; a yielded IEnumerator runs nested at once.</summary>
		internal void Resume()
		{
			while (!done)
			{
				IEnumerator top = stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Host.LogException(e);
					done = true;
					return;
				}
				if (!moved)
				{
					stack.Pop();
					done = stack.Count == 0;
					continue;
				}
				if (top.Current is IEnumerator nested)
				{
					stack.Push(nested);
					continue;
				}
				wait = top.Current;
				frame = Time.frameCount;
				return;
			}
		}
	}
}
