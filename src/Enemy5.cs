/*
 * Alternates between two timed steps chosen through _update. LaunchUpdate pushes the enemy left
 * for Launch.y seconds and then picks a vertical target. IdleUpdate then eases it toward that
 * target for Idle.y seconds. Transition counts the time and switches steps.
 */
using UnityEngine;
using Cross;

/// <summary>
/// 汚れ５
/// </summary>
public class Enemy5 : EnemyBase
{
    [SerializeField]
    protected Vector2 idle;

    [SerializeField]
    protected Vector2 launch;


    public Vector2 Idle
    {
        get
        {
            // x is a distance in hundredths of a unit, y is the duration in seconds; for example,
            // idle (200, 2) moves 2 units over 2 seconds.
            return new Vector2(idle.x / 100, idle.y);
        }
    }


    public Vector2 Launch
    {
        get
        {
            return new Vector2(launch.x / 100, launch.y);
        }
    }


    protected float _idleTarget;

    protected System.Action _update;

    protected float _time;


    public override void Initialize(StageDto stageDto, MyPlayer myPlayer, Area putArea, Area moveArea, Area screenArea)
    {
        base.Initialize(stageDto, myPlayer, putArea, moveArea, screenArea);

        _update = IdleUpdate;
        // Starting _time at the launch length makes the LaunchUpdate call below switch straight into
        // idle.
        _time = Launch.y;

        // Because Transition fires immediately, this call only picks the first idle target and
        // moves one frame to the left.
        LaunchUpdate();
    }


    protected override void Scroll()
    {
        base.Scroll();

        // Subclasses may replace _update, and a null value leaves only the base scroll running.
        if (_update == null)
        {
            return;
        }

        _update();
    }


    /// <summary>
    /// Transition is checked first, so the step may already be LaunchUpdate while this frame still
    /// finishes the idle move.
    /// </summary>
    protected void IdleUpdate()
    {
        Transition(Idle, LaunchUpdate);
        float move = _idleTarget - transform.position.y;

        float distance = Idle.x * Time.deltaTime / Idle.y;

        // Snaps to the target when one frame's step would overshoot it, and otherwise steps toward
        // it.
        if (Mathf.Abs(move) < Mathf.Abs(distance))
        {
            transform.SetPositionY(_idleTarget);
        }
        else
        {
            if (move < 0)
            {
                distance *= -1;
            }

            transform.AddPositionY(distance);
        }
    }


    protected void LaunchUpdate()
    {
        var transition = Transition(Launch, IdleUpdate);

        // X方向に移動
        float move = Launch.x * Time.deltaTime / Launch.y;

        transform.AddPositionX(-move);

        // 画面外まで抜けたら
        if (transition)
        {
            // 移動先決定
            float upperTarget = transform.position.y + Idle.x;
            // A target past the top edge gives the lower one, and one past the bottom gives the
            // upper one; otherwise the enemy heads toward the player's side. For example, from y 0
            // with Idle.x 1 and Top 0.5, the target is -1.
            float lowerTarget = transform.position.y - Idle.x;

            if (upperTarget > MoveArea.Top)
            {
                _idleTarget = lowerTarget;
            }
            else if (lowerTarget < MoveArea.Bottom)
            {
                _idleTarget = upperTarget;
            }
            else if (MyPlayer != null)
            {
                _idleTarget = (transform.position.y < MyPlayer.transform.position.y) ? upperTarget : lowerTarget;
            }
        }
    }


    /// <summary>
    /// Adds the frame time and returns true once it reaches move.y, resetting the timer and setting
    /// next as the step.
    /// </summary>
    protected bool Transition(Vector2 move, System.Action next)
    {
        _time += Time.deltaTime;

        bool ret = move.y <= _time;

        if (ret)
        {
            _time = 0f;
            _update = next;
        }

        return ret;
    }
}
