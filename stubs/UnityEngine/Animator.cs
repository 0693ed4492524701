// Stand-in for Unity's Animator: nothing animates; it records what it was told (Calls) and shows each
// SetTrigger and Play as "animator: <object name> <call>".
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		/// <summary>What the animator was told, in order, e.g. "SetTrigger Open", "Play open".</summary>
		public List<string> Calls = new List<string>();

		public bool applyRootMotion { get; set; }

		public void SetTrigger(string name)
		{
			Record("SetTrigger " + name);
		}

		public void Play(string stateName)
		{
			Record("Play " + stateName);
		}

		private void Record(string call)
		{
			Calls.Add(call);
			Host.Show("animator", gameObject.name + " " + call);
		}
	}
}
