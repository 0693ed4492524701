using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// カーブに沿った移動（開始位置からの相対、time 秒）
/// </summary>
[Serializable]
public class AnimationCurveMove
{
	/// <summary>
	/// x の移動量（横軸は 0～1 の進行度）
	/// </summary>
	public AnimationCurve x = new AnimationCurve();

	/// <summary>
	/// y の移動量（横軸は 0～1 の進行度）
	/// </summary>
	public AnimationCurve y = new AnimationCurve();

	/// <summary>
	/// 時間（秒）
	/// </summary>
	public float time;

	private bool _pause;

	/// <summary>
	/// owner のコルーチンで target を動かし、終わったら finish を呼ぶ
	/// </summary>
	public void Play(MonoBehaviour owner, GameObject target, Action finish)
	{
		owner.StartCoroutine(Move(target, finish));
	}

	public void Pause()
	{
		_pause = true;
	}

	public void Resume()
	{
		_pause = false;
	}

	private IEnumerator Move(GameObject target, Action finish)
	{
		var origin = target.transform.position;
		var elapsed = 0f;

		while (true)
		{
			var rate = time > 0f ? Math.Min(elapsed / time, 1f) : 1f;

			target.transform.position = origin + new Vector3(x.Evaluate(rate), y.Evaluate(rate), 0f);

			if (rate >= 1f)
			{
				break;
			}

			yield return null;

			// The clock holds while paused.
			if (!_pause)
			{
				elapsed += Time.deltaTime;
			}
		}

		if (finish != null)
		{
			finish();
		}
	}
}
