/*
 * Behaves like Enemy5 until it is level with or left of the player's x. From then on it moves
 * horizontally at the Leave rate, and after EffectDistance of accumulated movement it shows an
 * effect and leaves it behind on the parent.
 */
using UnityEngine;
using Cross;

/// <summary>
/// 汚れ12
/// </summary>
public class Enemy13 : Enemy5
{
    /// <summary> 離脱遷移 </summary>
    [SerializeField]
    protected Vector2 leave;

    /// <summary> エフェクト表示距離 </summary>
    [SerializeField]
    protected float effectDistance;

    /// <summary> エフェクト </summary>
    [SerializeField]
    protected GameObject effect;



    /// <summary>
    /// x is a distance in hundredths of a unit and y is the number of seconds taken to cover it.
    /// </summary>
    public Vector2 Leave{ get{ return new Vector2(leave.x/100, leave.y); }}

    public float EffectDistance{ get{ return effectDistance/100; }}

    protected float totalLeaveMove;


    public override void Initialize(StageDto stageDto, MyPlayer myPlayer, Area putArea, Area moveArea, Area screenArea)
    {
        base.Initialize(stageDto, myPlayer, putArea, moveArea, screenArea);
        
        effect.SetActive(false);
    }


    /// <summary>
    /// After base.Scroll runs the current Enemy5 step, the player check can replace that step with
    /// LeaveUpdate for every later frame.
    /// </summary>
    protected override void Scroll()
    {
        base.Scroll();

        // プレイヤーと同じ高さに来たら行動変更
        if (transform.position.x <= MyPlayer.transform.position.x)
        {
            _update = LeaveUpdate;
        }
    }


    protected void LeaveUpdate()
    {
        // 離脱移動
        float move = Leave.x * Time.deltaTime / Leave.y;
        // Positive Leave.x moves right, the opposite direction to Enemy5's launch.
        transform.AddPositionX(move);

        // 進行度
        if (totalLeaveMove < EffectDistance)
        {
            // Movement is counted only until the threshold, so the effect is shown and detached
            // just once.
            totalLeaveMove += move;

            if(totalLeaveMove >= EffectDistance)
            {
                // 一定の距離でエフェクト表示
                effect.SetActive(true);

                // 親から外し続ける
                effect.transform.SetParent(transform.parent);
            }
        }
    }
}
