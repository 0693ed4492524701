// Stand-in for UnityEngine.Input: the mouse, touches and keys the host set (Host.MousePosition,
// SetMouseButton, Touches, SetKey). "Down" and "Up" hold for the frame after the change.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Moved,
	}

	public struct Touch
	{
		public int fingerId { get; set; }

		public Vector2 position { get; set; }

		public TouchPhase phase { get; set; }
	}

	/// <summary>The keys with Unity's numbers; Escape is Android's back key.</summary>
	public enum KeyCode
	{
		Escape = 27,
		Menu = 319,
	}

	public static class Input
	{
		/// <summary>Per button or key: held, went down, went up.</summary>
		internal static readonly HashSet<int>[] buttons = { new HashSet<int>(), new HashSet<int>(), new HashSet<int>() };
		internal static readonly HashSet<int>[] keys = { new HashSet<int>(), new HashSet<int>(), new HashSet<int>() };

		public static Vector3 mousePosition
		{
			get { return Host.MousePosition; }
		}

		public static Touch[] touches
		{
			get { return Host.Touches == null ? new Touch[0] : (Touch[])Host.Touches.Clone(); }
		}

		public static bool GetMouseButton(int button)
		{
			return Has(buttons, 0, button);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return Has(buttons, 1, button);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return Has(buttons, 2, button);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return Has(keys, 1, (int)key);
		}

		private static bool Has(HashSet<int>[] state, int which, int id)
		{
			return state[which].Contains(id);
		}

		internal static void Set(HashSet<int>[] state, int id, bool pressed)
		{
			if (pressed ? !state[0].Add(id) : !state[0].Remove(id)) { return; }
			state[pressed ? 1 : 2].Add(id);
		}

		internal static void EndFrame()
		{
			foreach (var state in new[] { buttons, keys })
			{
				state[1].Clear();
				state[2].Clear();
			}
		}

		internal static void Reset()
		{
			foreach (var state in new[] { buttons, keys })
			{
				foreach (var set in state) { set.Clear(); }
			}
		}
	}
}
