/*
 * Bobs the enemy vertically on a sine wave around the y it had when initialized.
 */
using UnityEngine;
using Cross;

/// <summary>
/// 汚れ１
/// </summary>
public class Enemy1 : EnemyBase
{
    /// <summary>時間</summary>
    [SerializeField]
    protected float time;

    /// <summary>移動距離</summary>
    [SerializeField]
    protected float move;


    protected float origin;

    public override void Initialize(StageDto stageDto, MyPlayer myPlayer, Area putArea, Area moveArea, Area screenArea)
    {
        base.Initialize(stageDto, myPlayer, putArea, moveArea, screenArea);
        
        origin = transform.position.y;
    }


    protected override void Scroll()
    {
        base.Scroll();

        // 周期
        float periodic = lifetime / time * 4;

        // x方向の周期（-1～1）
        float sin = Mathf.Sin(periodic);

        // ｙ方向の移動距離
        float y = sin * move / 100;

        transform.SetPositionY(origin + y);
    }
}
