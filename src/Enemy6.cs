/*
 * Waits until the enemy is on screen, then alternates between chasing the player for tracking
 * seconds and resting for pause seconds. It does this count times before stopping.
 */
using UnityEngine;

/// <summary>
/// 汚れ６
/// </summary>
public class Enemy6 : EnemyBase
{
    /// <summary>プレイヤーの追跡継続時間</summary>
    [SerializeField]
    protected float tracking;

    /// <summary>プレイヤーの追跡終了後の休憩時間</summary>
    [SerializeField]
    protected float pause;

    /// <summary>追跡・休憩回数</summary>
    [SerializeField]
    protected int count;


    /// <summary>
    /// Current step: Wait, Tracking, Pause, or null once every round is used up.
    /// </summary>
    protected System.Action _update;

    protected float _time;


    public override void Initialize(StageDto stageDto, MyPlayer myPlayer, Area putArea, Area moveArea, Area screenArea)
    {
        base.Initialize(stageDto, myPlayer, putArea, moveArea, screenArea);

        _update = Wait;
    }


    protected override void Scroll()
    {
        base.Scroll();

        if (_update == null)
        {
            return;
        }

        _update();
    }


    protected void Wait()
    {
        // _time is still 0 here, so the first call to Pause switches straight to Tracking with a
        // full tracking time.
        if (ScreenArea.CheckContain(transform.position))
        {
            Pause();
        }
    }


    protected void Tracking()
    {
        // A round ends when time runs out, no rounds are left or the player is missing. Each end
        // uses up one count, and the enemy rests again only while count stays at 0 or more. With
        // count 2, there are two chases and two rests, then it stops.
        if (_time <= 0f || count <= 0 || MyPlayer == null)
        {
            _time = pause;
            count--;

            if (count >= 0)
            {
                _update = Pause;
            }
            else
            {
                _update = null;
            }
        }
        else
        {
            // 追跡
            Vector2 direction = (MyPlayer.transform.position - transform.position).normalized;

            // Speed is the player's speed scaled by WorldSpeed and this enemy's own Speed,
            // directed straight at the player.
            Vector2 move = direction * MyPlayer.Speed * Time.deltaTime * GameScene.WorldSpeed * this.Speed;

            transform.position += (Vector3)move;
            _time -= Time.deltaTime;
        }
    }


    protected void Pause()
    {
        // Once the rest time runs out, a new chase begins with the full tracking time.
        if (_time <= 0f)
        {
            _time = tracking;
            _update = Tracking;
        }
        else
        {
            _time -= Time.deltaTime;
        }
    }
}
