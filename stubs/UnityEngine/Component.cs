// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (the player loop messages and coroutines),
// and the coroutine waits: null (next frame), WaitForEndOfFrame, a WWW.
using System;
using System.Collections;
using System.Linq;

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

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return gameObject.GetComponentsInChildren<T>().FirstOrDefault();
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

	public sealed class WaitForEndOfFrame
	{
	}

	/// <summary>A running routine and what it waits for: null (the next frame), a WaitForEndOfFrame or a WWW.</summary>
	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		private readonly IEnumerator routine;
		private object wait;
		private int frame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		/// <summary>Whether the wait is over at this point of the frame: the pass after Update, or the end of the frame.</summary>
		internal bool Ready(bool endOfFrame)
		{
			if (wait is WaitForEndOfFrame) { return endOfFrame; }
			if (endOfFrame) { return false; }
			if (wait is WWW) { return !((WWW)wait).KeepWaiting; }
			return Time.frameCount > frame;
		}

		/// <summary>Runs on to the next yield.</summary>
		internal void Resume()
		{
			try
			{
				done = !routine.MoveNext();
			}
			catch (Exception e)
			{
				Host.LogException(e);
				done = true;
			}
			wait = done ? null : routine.Current;
			frame = Time.frameCount;
		}
	}
}
