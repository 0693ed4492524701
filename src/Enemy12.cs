/*
 * Pulses the enemy's vertical scale on an absolute sine wave, on top of the world y scale it had
 * when initialized.
 */
using UnityEngine;
using Cross;


/// <summary>
/// 汚れ11
/// </summary>
public class Enemy12 : EnemyBase
{
    /// <summary>時間</summary>
    [SerializeField]
    protected float time;

    /// <summary>拡大量</summary>
    [SerializeField]
    protected float scale;


    protected float origin;

    public override void Initialize(StageDto stageDto, MyPlayer myPlayer, Area putArea, Area moveArea, Area screenArea)
    {
        base.Initialize(stageDto, myPlayer, putArea, moveArea, screenArea);
        
        // World scale at start, used as the base that the pulse adds to.
        origin = transform.lossyScale.y;
    }


    protected override void Scroll()
    {
        base.Scroll();

        // 周期
        float periodic = lifetime / time * 4;

        // x方向の周期（-1～1）
        float sin = Mathf.Abs(Mathf.Sin(periodic)) + 0.5F;
        
        // ｙ方向の移動距離
        float y = sin * scale / 100;

        //スプライトの座標軸が中心なので
        Transform parent = transform.parent;
        // While detached, local scale equals world scale, so the value is set in world terms;
        // SetParent then keeps the world scale when reattaching.
        transform.SetParent(null);

        transform.SetLocalScaleY(origin + y);

        transform.SetParent(parent);
    }
}
