/*
 * Creates the stage boss. Initialize loads the prefab "Prefabs/Boss/b_" plus the Image number,
 * instantiates it and attaches one of Boss1 to Boss5 according to AI. It then initializes that
 * boss with the serialized player and areas and registers it with AddLifecycle. Kobanzame entries
 * in the enemy list are then spawned on the boss's spawn points. GameOver only forwards to the
 * boss.
 */
using UnityEngine;

/// <summary>
/// ボス管理クラス
/// </summary>
public class BossManager : StageElementManagerBase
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

    public StageDto BossDto { get; private set; }

    public StageDto[] EnemyDto { get; private set; }

    public int Image{ get { return BossDto.master.Int01; } }
    public int AI{ get { return BossDto.master.Int02; } }

    public GameObject Body{ get; private set; }
    public BossBase Boss{ get; private set; }

    public void Initialize(StageDto bossDto, StageDto[] enemyDto, System.Action finish)
    {
        // The manager is given an empty list because the boss and its children are created here
        // instead of by the base class.
        base.Initialize(new StageDto[0]);

        BossDto = bossDto;
        EnemyDto = enemyDto;

        var origin = Resources.Load<GameObject>("Prefabs/Boss/b_" + Image);

        Body = Instantiate<GameObject>(origin);
        Body.name = origin.name;

        // AI values outside 1 to 5 add no component and leave Boss unset.
        switch (AI)
		{
		case 1: Boss = Body.AddComponent<Boss1>(); break;
		case 2: Boss = Body.AddComponent<Boss2>(); break;
		case 3: Boss = Body.AddComponent<Boss3>(); break;
		case 4: Boss = Body.AddComponent<Boss4>(); break;
		case 5: Boss = Body.AddComponent<Boss5>(); break;
		}
        
        Boss.gameObject.transform.SetParent(transform);
        Boss.Initialize(BossDto, myPlayer, putArea, moveArea, screenArea , finish);
        AddLifecycle(Boss);

        // 子分敵の生成
        if (EnemyDto != null && EnemyDto.Length > 0)
        {
            // Never changes, so every Kobanzame1 entry spawns version 1.
            var version = 1;

            for (int i = 0, max = EnemyDto.Length; i < max; i++)
            {
                var dto = EnemyDto[i];

                if (dto == null)
                {
                    continue;
                }

                // Entries whose name is neither Kobanzame kind are skipped.
                var enemyName = EnemyBase.GetEnemyName(dto);

                if (enemyName == EnemyName.Kobanzame1)
                {
                    AddLifecycle(Boss.AddKobanzame(version, dto, myPlayer, putArea, moveArea, screenArea));
                }
                else if(enemyName == EnemyName.Kobanzame2)
                {
                    // Each Kobanzame2 entry spawns two version-2 enemies that share the same dto
                    // and use up two spawn points. For example, entries Kobanzame1 and Kobanzame2
                    // together use points 0, 1 and 2.
                    AddLifecycle(Boss.AddKobanzame(2, dto, myPlayer, putArea, moveArea, screenArea));
                    AddLifecycle(Boss.AddKobanzame(2, dto, myPlayer, putArea, moveArea, screenArea));
                }
            }
        }
    }

    public void GameOver()
    {
        Boss.GameOver();
    }
}
