/*
 * Runs one stage: Initialize resets the shared static state, loads the stage's rows and hands each
 * row type to its element or manager. Each of those is registered with AddLifecycle, so
 * LifecycleBase passes pause, clear and game-over calls on to it. While IsPlay is true, Play
 * advances Progress until the distance is finished and then clears. The player's callbacks end the
 * run: a clear saves stars and releases the next stage, and a death waits for the boss or for
 * gameOverTime before returning to the map.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#endregion

/// <summary>
/// ステージのシーン。ステージの行を各要素に渡し、進行度を進め、クリア・死亡・ボスの終了で結果を保存して地図へ戻る。
/// </summary>
public class GameScene : SceneBase
{
	#region 定数

	/// <summary>
	/// ステージ前のストーリー
	/// </summary>
	public const int StoryBefore = 0;

	/// <summary>
	/// ステージクリア後のストーリー
	/// </summary>
	public const int StoryAfter = 1;

	/// <summary>
	/// BGM を消していく秒数
	/// </summary>
	private const float DiminuendoTime = 1.0f;

	#endregion

	#region フィールド

	[SerializeField]
	private PlayerManager playerManager;

	[SerializeField]
	private BossManager bossManager;

	[SerializeField]
	private Background background;

	[SerializeField]
	private Frame frame;

	[SerializeField]
	private Distance distance;

	[SerializeField]
	private StarManager starManager;

	[SerializeField]
	private EnemyManager enemyManager;

	[SerializeField]
	private FoodManager foodManager;

	[SerializeField]
	private FriendlyManager friendlyManager;

	/// <summary>
	/// 世界の速さ（1 で 1 秒に 1 単位＝進行度 100）
	/// </summary>
	[SerializeField]
	private float worldSpeed = 1;

	/// <summary>
	/// ボスがいない時、死亡から地図へ戻るまでの秒数
	/// </summary>
	[SerializeField]
	private float gameOverTime;

	/// <summary>
	/// 地図へ戻る経過時間
	/// </summary>
	private float _leaveTime;

	#endregion

	#region プロパティ

	/// <summary>
	/// 世界の速さ
	/// </summary>
	public static float WorldSpeed { get; set; }

	/// <summary>
	/// 進行度（行の X と同じく 100 倍の値）
	/// </summary>
	public static float Progress { get; private set; }

	/// <summary>
	/// プレイ中か（プレイヤーの登場が終わると true）
	/// </summary>
	public static bool IsPlay { get; set; }

	/// <summary>
	/// 1〜3 番目の星を取ったら 1
	/// </summary>
	public static int Star1 { get; set; }

	public static int Star2 { get; set; }

	public static int Star3 { get; set; }

	/// <summary>
	/// 遊ぶステージ
	/// </summary>
	public static int Stage { get; private set; }

	/// <summary>
	/// LifecycleBase.Initialize switches to this mode, so Play runs every frame from the start but
	/// does nothing until IsPlay is set.
	/// </summary>
	protected override Action InitializeMode
	{
		get
		{
			return Play;
		}
	}

	/// <summary>
	/// ボスがいるか
	/// </summary>
	private bool HasBoss
	{
		get
		{
			return bossManager.Boss != null;
		}
	}

	#endregion

	#region メソッド

	/// <summary>
	/// ステージを覚え、ステージ前のストーリーを通ってゲームへ
	/// </summary>
	public static void ChangeScene(int stage, SceneEffectName @out, SceneEffectName @in)
	{
		// Stage is static, so it outlives the scene loads through the story scene, and Initialize
		// reads it when the game scene starts.
		Stage = stage;
		StoryScene.ChangeScene( stage, StoryBefore, Scene.Game, @out, @in );
	}

	/// <summary>
	/// BGM を消していく
	/// </summary>
	public static IEnumerator DiminuendoBgm()
	{
		float volume = SoundManager.BgmVolume;
		// Volume falls linearly from its starting value: from 0.8, it is 0.4 after 0.5 s.
		for ( float time = 0; time < DiminuendoTime; time += Time.deltaTime )
		{
			SoundManager.BgmVolume = volume * ( 1 - time / DiminuendoTime );
			yield return null;
		}

		// The loop exits just before time reaches DiminuendoTime, which leaves a small volume, so
		// silence is set here.
		SoundManager.BgmVolume = 0;
	}

	/// <summary>
	/// ステージの行を読込み、種類ごとに各要素へ渡して始める
	/// </summary>
	public override void Initialize()
	{
		base.Initialize();

		WorldSpeed = worldSpeed;
		Progress = 0;
		IsPlay = false;
		Star1 = 0;
		Star2 = 0;
		Star3 = 0;

		// シーンを直接読み込んだ時は攻略中のステージ
		if ( Stage <= 0 )
		{
			Stage = PlayerData.LoadCurrentStage();
		}

		PlayerData.PlayStage( Stage );

		// If no database connection is available, the list is empty, and every element and manager
		// receives null or no rows.
		List<StageDto> rows = MainDatabaseController.Stage.Load( Stage );

		// Single-row elements take only the first row of their type, and later rows of that type
		// are ignored.
		InitializeElement( background, rows );
		InitializeElement( frame, rows );
		InitializeElement( distance, rows );

		InitializeManager( starManager, rows );
		InitializeManager( foodManager, rows );
		InitializeManager( friendlyManager, rows );

		// コバンザメはボスに、それ以外の敵は敵管理に
		List<StageDto> kobanzame = new List<StageDto>();
		List<StageDto> enemy = new List<StageDto>();
		foreach ( StageDto row in Select( rows, StageType.Enemy ) )
		{
			EnemyName enemyName = EnemyBase.GetEnemyName( row );
			if ( enemyName == EnemyName.Kobanzame1 || enemyName == EnemyName.Kobanzame2 )
			{
				kobanzame.Add( row );
			}
			else
			{
				enemy.Add( row );
			}
		}
		// The enemy manager gets the filtered list instead of going through InitializeManager,
		// which would also pass the kobanzame rows.
		enemyManager.Initialize( enemy.ToArray() );
		AddLifecycle( enemyManager );

		StageDto boss = First( rows, StageType.Boss );
		// Without a Boss row, the kobanzame rows collected above reach no manager.
		if ( boss != null )
		{
			bossManager.gameObject.SetActive( true );
			bossManager.Initialize( boss, kobanzame.ToArray(), BossFinish );
			AddLifecycle( bossManager );
		}
		else
		{
			bossManager.gameObject.SetActive( false );
		}

		playerManager.Initialize( First( rows, StageType.Player ), PlayerClear, PlayerDead, GetFriendly );
		AddLifecycle( playerManager );
	}

	/// <summary>
	/// 要素にその種類の最初の行を渡す
	/// </summary>
	private void InitializeElement(StageElementBase element, List<StageDto> rows)
	{
		element.Initialize( First( rows, element.StageType ) );
		AddLifecycle( element );
	}

	/// <summary>
	/// 管理クラスにその種類の行をすべて渡す
	/// </summary>
	private void InitializeManager(PutManagerBase manager, List<StageDto> rows)
	{
		manager.Initialize( Select( rows, manager.StageType ).ToArray() );
		AddLifecycle( manager );
	}

	/// <summary>
	/// 種類の行
	/// </summary>
	private static List<StageDto> Select(List<StageDto> rows, StageType stageType)
	{
		return rows.FindAll( row => row.master.Type == (int)stageType );
	}

	/// <summary>
	/// 種類の最初の行（なければ null）
	/// </summary>
	private static StageDto First(List<StageDto> rows, StageType stageType)
	{
		return rows.Find( row => row.master.Type == (int)stageType );
	}

	/// <summary>
	/// プレイ中は進行度を進め、距離が終わったらクリアする
	/// </summary>
	private void Play()
	{
		if ( !IsPlay )
		{
			return;
		}

		// Progress gains 100 per second at WorldSpeed 1, so at speed 1.5, two seconds add 300.
		Progress += Time.deltaTime * WorldSpeed * 100;
		distance.UpdateProgress( Progress );

		if ( distance.IsFinish )
		{
			// Clearing IsPlay and the mode stops further progress, so Clear, which reaches every
			// registered lifecycle, is sent once.
			IsPlay = false;
			Switch();

			// プレイヤーは退場して PlayerClear を呼ぶ
			Clear();
		}
	}

	/// <summary>
	/// 退場が終わった：星を保存し次のステージを解放して、クリア後のストーリーから地図へ
	/// </summary>
	private void PlayerClear()
	{
		// Each Star value is 0 or 1, so the sum runs from 0 to 3.
		PlayerData.ClearStage( Stage, Star1 + Star2 + Star3 );

		int next = Stage + 1;
		// This is flagged only when the next stage had never been released, so replaying a cleared
		// stage does not set it.
		if ( PlayerData.LoadStage( next ) == PlayerStageStatus.None )
		{
			MapScene.ReleaseNextStage = true;
		}
		PlayerData.ReleaseStage( next );

		StoryScene.ChangeScene( Stage, StoryAfter, Scene.Map );
	}

	/// <summary>
	/// 死亡：ボスがいれば食べられてから、いなければ少し待って地図へ
	/// </summary>
	private void PlayerDead()
	{
		IsPlay = false;
		GameOver();

		if ( HasBoss )
		{
			// ボスの終了で BossFinish
			bossManager.GameOver();
			Switch();
		}
		else
		{
			// The wait is measured on the lifetime clock: a death at 42.0 s with gameOverTime 3
			// leaves at 45.0 s.
			_leaveTime = lifetime + gameOverTime;
			Switch( WaitLeave );
		}
	}

	/// <summary>
	/// 地図へ戻る時間を待つ（その間に復活したらプレイを続ける）
	/// </summary>
	private void WaitLeave()
	{
		// This is checked before the timer, so a revival at any point of the wait returns to play.
		if ( playerManager.IsAlive )
		{
			IsPlay = true;
			Switch( Play );
			return;
		}

		if ( lifetime < _leaveTime )
		{
			return;
		}

		// Dropping the mode first keeps later frames from calling Leave again before the map scene
		// loads.
		Switch();
		Leave();
	}

	/// <summary>
	/// 仲間を取った：ボスがひるむ
	/// </summary>
	private void GetFriendly()
	{
		if ( HasBoss )
		{
			bossManager.Boss.PlayFalter();
		}
	}

	/// <summary>
	/// ボスがプレイヤーを食べ終わった
	/// </summary>
	private void BossFinish()
	{
		Leave();
	}

	/// <summary>
	/// そのまま地図へ
	/// </summary>
	private void Leave()
	{
		SceneManager.ChangeScene( Scene.Map, SceneEffectName.Fade, SceneEffectName.Fade );
	}

	#endregion
}
