using UnityEngine;

/// <summary>
/// 小判鮫敵1: ボスに乗り、一定時間ごとにプレイヤーへ突進して元の位置へ戻る
/// </summary>
public class Enemy8 : EnemyBase
{
    /// <summary>突進までの待機時間（秒）</summary>
    [SerializeField]
    protected float wait;

    /// <summary>突進・帰還の速さ（%/秒）</summary>
    [SerializeField]
    protected float speed;


    protected System.Action _update;

    protected float _time;

    /// <summary>突進先（ワールド座標）</summary>
    protected Vector3 _target;

    /// <summary>
    /// True from the start of a lunge until it is back at InitializePosition.
    /// </summary>
    public bool IsAction { get; private set; }


    public override void Initialize(StageDto stageDto, MyPlayer myPlayer, Area putArea, Area moveArea, Area screenArea)
    {
        base.Initialize(stageDto, myPlayer, putArea, moveArea, screenArea);

        IsAction = false;
        _time = 0f;
        _update = Wait;
    }


    /// <summary>
    /// Rides the boss: no drift of its own, only the wait / lunge / return cycle.
    /// </summary>
    protected override void Scroll()
    {
        _update();
    }


    protected void Wait()
    {
        _time += Time.deltaTime;

        if (_time < wait || MyPlayer == null)
        {
            return;
        }

        _target = MyPlayer.transform.position;
        _target.z = transform.position.z;
        IsAction = true;
        _update = Attack;
    }


    protected void Attack()
    {
        if (Step(transform.position, _target, out var position))
        {
            _update = Return;
        }

        transform.position = position;
    }


    protected void Return()
    {
        if (Step(transform.localPosition, InitializePosition, out var position))
        {
            _time = 0f;
            IsAction = false;
            _update = Wait;
        }

        transform.localPosition = position;
    }


    /// <summary>
    /// One frame's move from toward target; true (and the target itself) once it is reached.
    /// </summary>
    protected bool Step(Vector3 from, Vector3 target, out Vector3 position)
    {
        float distance = Vector3.Distance(from, target);
        float move = speed / 100 * Time.deltaTime;

        if (distance <= move)
        {
            position = target;
            return true;
        }

        position = from + (target - from) * (move / distance);
        return false;
    }
}
