using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 体力: 減ると表示を更新し、0 になった時に死亡処理を呼ぶ
/// </summary>
public class Life : LifecycleBase
{
	/// <summary>
	/// 最大体力
	/// </summary>
	[SerializeField]
	private float maxLife;

	/// <summary>
	/// 体力ゲージ（fillAmount = 現在 / 最大）
	/// </summary>
	[SerializeField]
	private Image gauge;

	private Action _dead;

	public float MaxLife { get { return maxLife; } }

	public float CurrentLife { get; private set; }

	/// <summary>
	/// 満タンにして、0 になった時の処理を受け取る
	/// </summary>
	public void Initialize(Action dead)
	{
		base.Initialize();

		_dead = dead;
		SetLife(maxLife);
	}

	/// <summary>
	/// Life stops at 0; the dead action runs on the hit that reaches 0, not on later hits.
	/// </summary>
	public void Damage(float damage)
	{
		if (CurrentLife <= 0)
		{
			return;
		}

		SetLife(Math.Max(CurrentLife - damage, 0f));

		if (CurrentLife <= 0 && _dead != null)
		{
			_dead();
		}
	}

	/// <summary>
	/// 回復（最大体力まで）
	/// </summary>
	public void Recovery(float recovery)
	{
		SetLife(Math.Min(CurrentLife + recovery, maxLife));
	}

	/// <summary>
	/// 即死
	/// </summary>
	public void InstantDeath()
	{
		Damage(CurrentLife);
	}

	private void SetLife(float life)
	{
		CurrentLife = life;
		gauge.fillAmount = CurrentLife / maxLife;
	}
}
