/*
 * Moves the object from where it stood at Play to the target over time seconds, then destroys it.
 */
using System.Collections;
using Cross;
using UnityEngine;

/// <summary>
/// 目標へ飛んで消える
/// </summary>
public class ToTargetVectorAnimation : MonoBehaviour
{
	/// <summary>
	/// 目標
	/// </summary>
	[SerializeField]
	protected GameObject target;

	/// <summary>
	/// 到着までの時間（秒）
	/// </summary>
	[SerializeField]
	protected float time;

	/// <summary>
	/// 再生
	/// </summary>
	public virtual void Play()
	{
		StartCoroutine(Fly());
	}

	private IEnumerator Fly()
	{
		var origin = transform.position;
		var elapsed = 0f;

		while (elapsed < time)
		{
			yield return null;

			elapsed += Time.deltaTime;
			// The target's position is read each frame, so a moving target is followed, and Lerp
			// clamps any fraction past 1.
			transform.position = Vector3.Lerp(origin, target.transform.position, elapsed / time);
		}

		gameObject.Destroy();
	}
}
