// Stand-in for UnityEngine.AnimationCurve and Keyframe: Hermite curves through keys, held flat outside them.
using System;

namespace UnityEngine
{
	public struct Keyframe
	{
		public Keyframe(float time, float value) : this(time, value, 0f, 0f)
		{
		}

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}

		public float time { get; set; }

		public float value { get; set; }

		public float inTangent { get; set; }

		public float outTangent { get; set; }
	}

	[Serializable]
	public class AnimationCurve
	{
		private Keyframe[] keyframes = new Keyframe[0];

		public AnimationCurve()
		{
		}

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		/// <summary>A copy of the keys, in time order.</summary>
		public Keyframe[] keys
		{
			get { return (Keyframe[])keyframes.Clone(); }
			set
			{
				keyframes = (Keyframe[])(value ?? new Keyframe[0]).Clone();
				Array.Sort(keyframes, (a, b) => a.time.CompareTo(b.time));
			}
		}

		/// <summary>From (timeStart, valueStart) to (timeEnd, valueEnd), flat at both ends.</summary>
		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}

		/// <summary>
		/// The Hermite spline between the two keys around time, from the left key's outTangent and the right key's
		/// inTangent (an infinite tangent holds the left value); the first / last value outside the keys.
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
			float span = k1.time - k0.time;
			if (span <= 0f || float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) { return k0.value; }

			float s = (time - k0.time) / span;
			float s2 = s * s;
			float s3 = s2 * s;
			return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * span * k0.outTangent
				+ (-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * span * k1.inTangent;
		}
	}
}
