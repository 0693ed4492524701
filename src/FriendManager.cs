using UnityEngine;

/// <summary>
/// 仲間のスキル
/// </summary>
public class FriendManager : MonoBehaviour
{
	/// <summary>
	/// 受けるダメージの倍率
	/// </summary>
	[SerializeField]
	private float damageRate = 1f;

	/// <summary>
	/// ボスの攻撃に無敵か
	/// </summary>
	[SerializeField]
	private bool bossInvincible;

	/// <summary>
	/// スキルで変えた後のダメージ
	/// </summary>
	public float SkillDamage(float damage)
	{
		return damage * damageRate;
	}

	/// <summary>
	/// スキルでボスの攻撃に無敵か
	/// </summary>
	public bool SkillBossInvincible()
	{
		return bossInvincible;
	}
}
