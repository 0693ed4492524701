using System;
using UnityEngine;

/// <summary>
/// 登場演出パラメータ
/// </summary>
[Serializable]
public class BossApproachParameter
{
	/// <summary>
	/// 登場演出間隔
	/// </summary>
	public Vector2 span;

	/// <summary>
	/// 目の拡大率
	/// </summary>
	public AnimationCurve eyeAnimation;

	/// <summary>
	/// 目の時間
	/// </summary>
	public float eyeTime;

	/// <summary>
	/// 揺らす幅[Pixel]
	/// </summary>
	public float range;

	/// <summary>
	/// 移動スピード
	/// </summary>
	public float speed;

	/// <summary>
	/// 登場に使う挙動に加算する移動スピード
	/// </summary>
	public Vector2 speedUp;

	/// <summary>
	/// 戻る演出にかかる時間
	/// </summary>
	public float returnSpeed;
}
