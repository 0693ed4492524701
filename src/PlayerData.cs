using UnityEngine;

/// <summary>
/// Static wrapper over PlayerPrefs; every setter calls Save so each change is written to disk at
/// once.
/// </summary>
public static class PlayerData
{
	#region パブリックプロパティ

	/// <summary>
	/// 難易度
	/// </summary>
	public static PlayerOperation Operation
	{
		get
		{
			// A missing key reads as 0, so a fresh install gets the enum member whose value is 0.
			return (PlayerOperation)System.Enum.ToObject( typeof( PlayerOperation ), PlayerPrefs.GetInt( Key.Operation, 0 ) );
		}
		set
		{
			PlayerPrefs.SetInt( Key.Operation, (int)value );
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// パール
	/// </summary>
	public static int Pearl
	{
		get { return PlayerPrefs.GetInt( Key.Pearl, 0 ); }
		set
		{
			PlayerPrefs.SetInt( Key.Pearl, value );
			PlayerPrefs.Save();
		}
	}

	#endregion

	#region パブリックメソッド

	/// <summary>
	/// 攻略ステージを保存
	/// </summary>
	/// <param name="stage">ステージ番号</param>
	public static int SaveCurrentStage(int stage)
	{
		PlayerPrefs.SetInt( Key.CurrentStage, stage );
		PlayerPrefs.Save();
		return stage;
	}

	/// <summary>
	/// 攻略ステージを読込み
	/// </summary>
	public static int LoadCurrentStage()
	{
		// A fresh install starts at stage 1, not 0.
		return PlayerPrefs.GetInt( Key.CurrentStage, 1 );
	}

	/// <summary>
	/// ステージ状態を保存
	/// </summary>
	/// <param name="stage">ステージ番号</param>
	/// <param name="stageStatus">スタータス</param>
	public static void SaveStage(int stage, PlayerStageStatus stageStatus)
	{
		// Each stage has its own key, the stage key plus "/" plus the number.
		PlayerPrefs.SetInt( Key.Stage + "/" + stage, (int)stageStatus );
		PlayerPrefs.Save();
	}

	/// <summary>
	/// ステージ状態を読込み
	/// </summary>
	/// <param name="stage">ステージ番号</param>
	public static PlayerStageStatus LoadStage(int stage)
	{
		return (PlayerStageStatus)PlayerPrefs.GetInt( Key.Stage + "/" + stage, 0 );
	}

	/// <summary>
	/// ステージ状態を済みに更新
	/// </summary>
	/// <param name="stage">ステージ番号</param>
	public static void PlayStage(int stage)
	{
		// Only the None and Release states move to Play; any later state is kept as is.
		PlayerStageStatus status = LoadStage( stage );
		switch ( status )
		{
		case PlayerStageStatus.None:
		case PlayerStageStatus.Release:
			SaveStage( stage, PlayerStageStatus.Play );
			break;
		}
	}

	/// <summary>
	/// ステージを攻略済みに更新
	/// </summary>
	/// <param name="stage">ステージ番号</param>
	public static void ClearStage(int stage, int star)
	{
		PlayerStageStatus status = LoadStage( stage );
		int statusValue = (int)status;
		// The stored status is Clear0 plus the star count, so 2 stars saves Clear2; the value is
		// only raised, never lowered.
		int newStatus   = (int)PlayerStageStatus.Clear0 + star;
		if ( statusValue < newStatus )
		{
			SaveStage( stage, (PlayerStageStatus)newStatus );
		}
	}

	/// <summary>
	/// 指定ステージを解放
	/// </summary>
	public static int ReleaseStage(int stage)
	{
		PlayerStageStatus status = LoadStage( stage );
		// Only a stage with status below Release is set to Release, so a played or cleared stage
		// is never sent back.
		if ( status < PlayerStageStatus.Release )
		{
			// 解放
			SaveStage( stage, PlayerStageStatus.Release );
		}

		// 攻略ステージ
		if ( LoadCurrentStage() <= stage )
		{
			// 攻略が進んでいれば次のステージを解放
			SaveCurrentStage( stage );
		}

		return stage;
	}

	#endregion

	public static class Key
	{
		public const string Main         = "PlayerData";
		public const string Stage        = Main + "/Stage";
		public const string CurrentStage = Main + "/CurrentStage";
		public const string Pearl        = Main + "/Pearl";
		public const string Operation    = Main + "/Operation";
	}
}
