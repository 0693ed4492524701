/*
 * Base of the enemies: it holds the stage row, player and areas a manager passes in, reads damage
 * and kind from the row's master values, and keeps the local position at setup as the point an
 * enemy returns to.
 */
using UnityEngine;

/// <summary>
/// 敵の基底クラス: 配置データ、プレイヤー、各エリアを持つ
/// </summary>
public abstract class EnemyBase : PutElementBase
{
    protected StageDto _stageDto;

    public override StageType StageType { get { return StageType.Enemy; } }

    public MyPlayer MyPlayer { get; private set; }

    /// <summary>配置範囲</summary>
    public Area PutArea { get; private set; }

    /// <summary>動作範囲</summary>
    public Area MoveArea { get; private set; }

    /// <summary>スクリーン範囲</summary>
    public Area ScreenArea { get; private set; }

    /// <summary>ダメージ（ボスと同じく Int03）</summary>
    public int Damage { get { return _stageDto.master.Int03; } }

    /// <summary>初期位置（ローカル座標）</summary>
    public Vector3 InitializePosition { get; set; }

    public virtual void Initialize(StageDto stageDto, MyPlayer myPlayer, Area putArea, Area moveArea, Area screenArea)
    {
        _stageDto = stageDto;
        MyPlayer = myPlayer;
        PutArea = putArea;
        MoveArea = moveArea;
        ScreenArea = screenArea;

        // InitializePosition is read after this call, so it includes any placement base.Initialize
        // makes.
        base.Initialize(stageDto);

        InitializePosition = transform.localPosition;
    }

    /// <summary>
    /// 敵の種類（Int04）
    /// </summary>
    public static EnemyName GetEnemyName(StageDto stageDto)
    {
        // The cast is unchecked: a number with no EnemyName member, e.g. 17, still converts to
        // (EnemyName)17.
        return (EnemyName)stageDto.master.Int04;
    }
}
