using Cross;
using UnityEngine;

/// <summary>
/// Facebookページへのインセンティブ
/// </summary>
public class ToFacebookPageIncentive : ToFacebookPage
{
	/// <summary>
	/// インセンティブキー
	/// </summary>
	public const string Key = "ToFacebookPageIncentive.Incentive";

	/// <summary>
	/// インセンティブ数
	/// </summary>
	[SerializeField]
	protected int incentiveValue;

	/// <summary>
	/// インセンティブ画像
	/// </summary>
	[SerializeField]
	protected ToTargetVectorAnimationVersionPearl incentiveImage;

	/// <summary>
	/// 到着目標誘導
	/// </summary>
	[SerializeField]
	protected GameObject targetPearl;

	/// <summary>
	/// 産卵スパン
	/// </summary>
	[SerializeField]
	protected float spawnSpan;

	/// <summary>
	/// インセンティブ数
	/// </summary>
	private int _incentiveValue;

	/// <summary>
	/// 産卵スパン
	/// </summary>
	private float _spawnSpan;

	/// <summary>
	/// 更新関数
	/// </summary>
	private System.Action _update;

	/// <summary>
	/// 表示時処理
	/// </summary>
	protected virtual void OnEnable()
	{
		//Fbインセンティブ取得判定
		if (PlayerPrefs.GetInt(Key, 0) == 1)
		{
			//取得済み
			incentiveImage.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 毎フレーム処理
	/// </summary>
	protected virtual void Update()
	{
		if (_update == null)
		{
			return;
		}

		_update();
	}

	/// <summary>
	/// クリック時処理
	/// </summary>
	public override void OnClick()
	{
		// The image's active state doubles as the "not yet claimed" flag, so a second click after
		// claiming skips the reward and only runs the base click.
		if (incentiveImage.gameObject.activeSelf)
		{
			incentiveImage.gameObject.SetActive(false);
			//PlayerPrefsに保存
			PlayerPrefs.SetInt(Key, 1);
			PlayerPrefs.Save();
			//パールの数を増やす
			var pearl = PlayerData.Pearl;
			// Worked example: 500 pearls held and incentiveValue 30 gives 530, which is sent to
			// the server, the cache view and PlayerData alike.
			pearl += incentiveValue;
			//サーバーにも保存
			Service.UpdateUserInt(Service.UserIntType.Cache, pearl);
			CacheView.Update(pearl);
			PlayerData.Pearl = pearl;
			//パール生成開始
			_spawnSpan = spawnSpan;
			_update = Spawn;
		}

		base.OnClick();
	}

	/// <summary>
	/// 生成処理
	/// </summary>
	protected virtual void Spawn()
	{
		_spawnSpan += Time.deltaTime;
		if (_spawnSpan >= spawnSpan && _incentiveValue < incentiveValue)
		{
			// Several spans may pass in one long frame; with spawnSpan 0.1 and 0.25 accumulated
			// this is 2 pearls, leaving 0.05.
			var spawnPearlCount = (int)(_spawnSpan / spawnSpan);
			_spawnSpan %= spawnSpan;

			//0以上にはなっているので、spawnSpanと同じ値だと0になる
			_incentiveValue += spawnPearlCount;

			// Trims the batch so the total cloned never exceeds incentiveValue, e.g. 29 spawned
			// plus 3 due gives 32, so only 1 is cloned.
			if (_incentiveValue > incentiveValue)
			{
				//spawnPearlが最大になる
				spawnPearlCount -= _incentiveValue - incentiveValue;
			}

			if (_incentiveValue >= incentiveValue)
			{
				//終了
				_update = null;
			}

			for (int i = 0; i < spawnPearlCount; i++)
			{
				//スポーン位置は(0,0,0)なので移動以降の処理はスポーン後に記述可能
				var clone = incentiveImage.gameObject.Clone<ToTargetVectorAnimation>();
				clone.gameObject.SetActive(true);
				clone.Play();
			}
		}
	}
}
