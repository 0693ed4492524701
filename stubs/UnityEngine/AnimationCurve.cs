// Stand-in for UnityEngine.AnimationCurve and Keyframe: curves through keys with flat tangents (the only keys the
// callers make), eased between keys and held flat outside them.
using System;

namespace UnityEngine
{
	public struct Keyframe
	{
		internal readonly float time;
		internal readonly float value;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
		}
	}

	[Serializable]
	public class AnimationCurve
	{
		/// <summary>The keys, in time order.</summary>
		private readonly Keyframe[] keyframes;

		public AnimationCurve(params Keyframe[] keys)
		{
			keyframes = (Keyframe[])keys.Clone();
			Array.Sort(keyframes, (a, b) => a.time.CompareTo(b.time));
		}

		/// <summary>From (timeStart, valueStart) to (timeEnd, valueEnd), flat at both ends.</summary>
		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}

		/// <summary>
		/// The Hermite spline with flat tangents between the two keys around time; the first / last value outside
		/// the keys.
		/// </summary>
		public float Evaluate(float time)
		{
			if (keyframes.Length == 0) { return 0f; }
			if (time <= keyframes[0].time) { return keyframes[0].value; }
			Keyframe last = keyframes[keyframes.Length - 1];
			if (time >= last.time) { return last.value; }

			int i = 1;
			while (keyframes[i].time < time) { i++; }
			Keyframe k0 = keyframes[i - 1];
			Keyframe k1 = keyframes[i];
			float s = (time - k0.time) / (k1.time - k0.time);
			return k0.value + (k1.value - k0.value) * s * s * (3f - 2f * s);
		}
	}
}
