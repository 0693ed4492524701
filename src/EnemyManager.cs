using UnityEngine;

/// <summary>
/// 敵管理クラス: 敵の行ごとにその種類のプレハブを生成する
/// </summary>
public class EnemyManager : PutManagerBase
{
    [SerializeField]
    private MyPlayer myPlayer;

    /// <summary>配置範囲</summary>
    [SerializeField]
    private Area putArea;

    /// <summary>動作範囲</summary>
    [SerializeField]
    private Area moveArea;

    /// <summary>スクリーン範囲</summary>
    [SerializeField]
    private Area screenArea;

    public override StageType StageType { get { return StageType.Enemy; } }

    /// <summary>
    /// "Prefabs/Enemy/e_" + 番号 のプレハブを生成し、その T を返す
    /// </summary>
    public static T ResourcesLoadEnemy<T>(EnemyName name) where T : EnemyBase
    {
        var origin = Resources.Load<GameObject>("Prefabs/Enemy/e_" + (int)name);

        var body = Instantiate<GameObject>(origin);
        body.name = origin.name;

        return body.GetComponent<T>();
    }

    /// <summary>
    /// The template only gives X and Y; each row is spawned from its own kind's prefab, under the
    /// template's parent.
    /// </summary>
    protected override PutElementBase CreateElement(PutElementBase template, StageDto stageDto)
    {
        var enemy = ResourcesLoadEnemy<EnemyBase>(EnemyBase.GetEnemyName(stageDto));

        enemy.transform.SetParent(template.transform.parent, false);
        enemy.Initialize(stageDto, myPlayer, putArea, moveArea, screenArea);

        AddLifecycle(enemy);
        return enemy;
    }
}
