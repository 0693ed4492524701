/*
 * Drives a boss as a chain of per-frame state methods chosen with Switch. Initialize loads the
 * BossParameter asset and plays the opening. When the opening ends, the current position becomes
 * IdlePosition and an endless approach cycle starts: wait for a progress threshold, flash the eye,
 * charge right to a target, glide back, then repeat. PlayFalter breaks into this cycle with a
 * knock-back out of MoveArea, a wait and a return, after which the cycle restarts. GameOver opens
 * the mouth, sinks the player and swims until the player passes the bite and delete points, while
 * Kobanzame children are detached and paused during each charge.
 */
using System.Collections.Generic;
using UnityEngine;
using Cross;

public abstract class BossBase : StageElementBase
{
    /// <summary>
    /// Completion callback from the caller, handed to the ending animation once the player has
    /// sunk.
    /// </summary>
    protected  System.Action _finish;
    protected StageDto _stageDto;
    /// <summary>
    /// World position at the moment Initialize runs, taken before the opening animation moves the
    /// boss.
    /// </summary>
    protected Vector3 InitializePosition;
    /// <summary>
    /// X coordinate the boss glides back to after a charge, copied from IdlePosition.x at the start
    /// of every cycle.
    /// </summary>
    protected float _approachInitializePosition;
    /// <summary>
    /// GameScene.Progress value at which the next charge may begin; it is current progress plus a
    /// random delay.
    /// </summary>
    protected float _approachStartProgress;
    /// <summary>
    /// Normalized eye-flash time, running from 0 to 1 over approach.eyeTime seconds.
    /// </summary>
    protected float _approachEyeTime;
    /// <summary>
    /// World x from which the charge speed is multiplied by approach.speedUp.y.
    /// </summary>
    protected float _approachSpeedUp;
    /// <summary>
    /// World x where a charge stops and the return begins.
    /// </summary>
    protected float _approachTarget;

    /// <summary>
    /// Resources path of the BossParameter asset that Initialize loads; each concrete boss supplies
    /// its own.
    /// </summary>
    public abstract string BossParameterPath { get; }

    public override StageType StageType { get { return StageType.Boss; } }
    public int Image { get { return _stageDto.master.Int01; } }
    public int AI { get { return _stageDto.master.Int02; } }
    /// <summary>
    /// Static, so the damage of the most recently initialized boss can be read without a reference
    /// to it.
    /// </summary>
    public static int StaticDamage { get; private set; }
    public int Damage { get { return _stageDto.master.Int03; } }

    public MyPlayer MyPlayer { get; private set; }
    public BossParameter BossParameter { get; private set; }
    /// <summary>
    /// Spawned Kobanzame enemies, which stay children of the boss except while it charges.
    /// </summary>
    protected List<Enemy8> Kobanzame { get; set; }

    public Area ScreenArea { get; private set; }
    public Area MoveArea { get; private set; }

    public BossMaterial BossMaterial { get; private set; }
    /// <summary>
    /// Set only when the opening animation finishes; it is both the approach return x and the
    /// falter return target.
    /// </summary>
    public Vector3 IdlePosition { get; private set; }

    /// <summary>
    /// All references are stored before the opening starts, because the opening's completion
    /// callback runs PlayApproach, which reads ScreenArea, BossParameter and Kobanzame.
    /// </summary>
    public virtual void Initialize(StageDto stageDto, MyPlayer myPlayer, Area putArea, Area moveArea, Area screenArea, System.Action finish)
    {
        base.Initialize();

        Kobanzame = new List<Enemy8>();

        _stageDto = stageDto;
        MyPlayer = myPlayer;
        ScreenArea = screenArea;
        MoveArea = moveArea;
        _finish = finish;

        InitializePosition = transform.position;

		StaticDamage = Damage;

        // The path must resolve to a BossParameter asset; otherwise this is null and the opening
        // call below fails.
        BossParameter = Resources.Load<BossParameter>(BossParameterPath);
        BossMaterial = GetComponentInChildren<BossMaterial>();

        // オープニングアニメーション
        BossParameter.opning.Play(this, gameObject, () =>
        {
            IdlePosition = transform.position; // オープニング終了時の座標をアイドル座標とする

            PlayApproach();
        });
    }

    /// <summary>
    /// ゲームオーバー処理
    /// </summary>
    public virtual void GameOver()
    {
        // Starts the game-over sequence: the mouth opens and control passes to Sink, then Swim,
        // then SwimBite.
        BossMaterial.Animator.SetTrigger("Open");

        Switch(Sink);
    }

    protected virtual void Sink()
    {
        // Once MyPlayer.Sink returns true for the bite point's height, the ending animation plays
        // with _finish as its callback and the boss starts swimming.
        if (MyPlayer.Sink(BossMaterial.BitePoint.gameObject.transform.position.y))
        {
            BossParameter.ending.Play(this, gameObject, _finish);
            Switch(Swim);
        }
    }

    protected virtual void Swim()
    {
        // Waits until the player is level with or left of the bite point, then plays the eat
        // animation and sound.
        if (MyPlayer.transform.position.x <= BossMaterial.BitePoint.transform.position.x)
        {
            BossMaterial.Animator.SetTrigger("Eat");
            SoundManager.PlaySe(Se.BossEat);
            Switch(SwimBite);
        }
    }

    protected virtual void SwimBite()
    {
        // When the player reaches the delete point, the player object is destroyed and
        // Switch(null) ends the state chain.
        if (MyPlayer.transform.position.x <= BossMaterial.DeletePoint.transform.position.x)
        {
            MyPlayer.gameObject.Destroy();
            Switch(null);
        }
    }

    /// <summary>
    /// Uses the first remaining spawn point and removes it, so each point serves one Kobanzame;
    /// with three points, a fourth call returns null. Version 1 loads Kobanzame1 and any other
    /// value loads Kobanzame2.
    /// </summary>
    public EnemyBase AddKobanzame(int version, StageDto stageDto, MyPlayer myPlayer, Area putArea, Area moveArea, Area screenArea)
    {
        if (BossMaterial.KobanzamePoint == null || BossMaterial.KobanzamePoint.Count <= 0)
        {
            return null;
        }

        var point = BossMaterial.KobanzamePoint[0];

        BossMaterial.KobanzamePoint.RemoveAt(0);
        var name = version == 1 ? EnemyName.Kobanzame1 : EnemyName.Kobanzame2;
        var enemy = EnemyManager.ResourcesLoadEnemy<Enemy8>(name);

        enemy.Initialize(stageDto, myPlayer, putArea, moveArea, screenArea);
        enemy.gameObject.transform.SetParent(transform);
        enemy.gameObject.transform.position = point.transform.position;
        // Recorded after parenting, so the stored position is local to the boss and moves with it.
        enemy.InitializePosition = enemy.gameObject.transform.localPosition;

        Kobanzame.Add(enemy);

        return enemy;
    }

    public override void Pause()
    {
        base.Pause();

        // The animator and the opening animation are frozen together so the opening cannot advance
        // while the game is paused.
        BossMaterial.Animator.enabled = false;

        BossParameter.opning.Pause();
    }

    public override void Resume()
    {
        base.Resume();

        BossMaterial.Animator.enabled = true;

        BossParameter.opning.Resume();
    }

    public virtual void PlayApproach()
    {
        // Every cycle recomputes its targets from percentages of ScreenArea. For example, with
        // Left -5, Size.x 10, speedUp.x 50 and range 80, the speed-up point is 0 and the target is
        // 3.
        _approachInitializePosition = IdlePosition.x;
        _approachStartProgress = GameScene.Progress + Random.Range(BossParameter.approach.span.x, BossParameter.approach.span.y);
        _approachSpeedUp = ScreenArea.Left + BossParameter.approach.speedUp.x / 100 * ScreenArea.Size.x;
        _approachTarget = ScreenArea.Left + ScreenArea.Size.x * BossParameter.approach.range / 100;

        // Undoes the detaching and pausing done in ApproachIdle, so the Kobanzame follow the boss
        // again between charges.
        if (Kobanzame != null)
        {
            for (int i = 0, max = Kobanzame.Count; i < max; i++)
            {
                if (Kobanzame[i] == null)
                {
                    continue;
                }

                Kobanzame[i].transform.SetParent(transform);
                Kobanzame[i].Resume();
            }
        }

        Switch(ApproachIdle);
    }

    protected virtual void ApproachIdle()
    {
        // Nothing happens until progress reaches the random threshold chosen in PlayApproach.
        if (_approachStartProgress <= GameScene.Progress)
        {
            // コバンザメが動作中ならアプローチ開始しない
            if (Kobanzame != null)
            {
                for (int i = 0, max = Kobanzame.Count; i < max; i++)
                {
                    if (Kobanzame[i] == null)
                    {
                        continue;
                    }

                    if (Kobanzame[i].IsAction)
                    {
                        return;
                    }
                }

                // Reached only when no Kobanzame is acting. They are moved to the boss's parent
                // and paused so they stay in place while the boss charges.
                for (int i = 0, max = Kobanzame.Count; i < max; i++)
                {
                    if (Kobanzame[i] == null)
                    {
                        continue;
                    }

                    Kobanzame[i].transform.SetParent(transform.parent);
                    Kobanzame[i].Pause();
                }
            }

            Switch(ApproachFlashEye);
        }
    }

    protected virtual void ApproachFlashEye()
    {
        // Without an eye, or with eyeTime 0, there is nothing to flash and the division below
        // would be by zero, so control returns to ApproachIdle.
        if (BossMaterial.Eye == null || BossParameter.approach.eyeTime == 0f)
        {
            Switch(ApproachIdle);
            return;
        }

        // The first frame of a flash shows the eye and restarts the timer.
        if (!BossMaterial.Eye.gameObject.activeSelf)
        {
            BossMaterial.Eye.gameObject.SetActive(true);
            _approachEyeTime = 0f;
        }

        // Only the alpha changes; it follows eyeAnimation sampled at the normalized time.
        BossMaterial.Eye.color = new Color(
            BossMaterial.Eye.color.r,
            BossMaterial.Eye.color.g,
            BossMaterial.Eye.color.b,
            BossParameter.approach.eyeAnimation.Evaluate(_approachEyeTime)
            );

        // Advances by the fraction of eyeTime that has elapsed; with eyeTime 0.5 at 60 frames per
        // second, the flash lasts about 30 frames.
        _approachEyeTime += Time.deltaTime / BossParameter.approach.eyeTime;

        if (_approachEyeTime >= 1f)
        {
            _approachEyeTime = 1f;
            BossMaterial.Eye.gameObject.SetActive(false);

            SoundManager.PlaySe(Se.BossEat);

            Switch(ApproachAttack);
        }
    }

    protected virtual void ApproachAttack()
    {
        // A speedUp.y of zero or less turns off the multiplier; otherwise it applies only once the
        // boss is at or right of _approachSpeedUp.
        if (BossParameter.approach.speedUp.y > 0)
        {
            if (_approachSpeedUp <= transform.position.x)
            {
                transform.position += Vector3.right * BossParameter.approach.speed * GameScene.WorldSpeed * Time.deltaTime * BossParameter.approach.speedUp.y;
            }
            else
            {
                transform.position += Vector3.right * BossParameter.approach.speed * GameScene.WorldSpeed * Time.deltaTime;
            }
        }
        else
        {
            transform.position += Vector3.right * BossParameter.approach.speed * GameScene.WorldSpeed * Time.deltaTime;
        }

        // Snapping to the target keeps a large frame step from overshooting before the return
        // starts.
        if (_approachTarget <= transform.position.x)
        {
            // 調整
            transform.SetPositionX(_approachTarget);

            Switch(ApproachReturn);
        }
    }


    protected virtual void ApproachReturn()
    {
        // Moves left at returnSpeed until the boss passes the return x, then snaps to it and
        // starts a fresh cycle with a new random delay.
        transform.position += Vector3.left * BossParameter.approach.returnSpeed * GameScene.WorldSpeed * Time.deltaTime;

        if (_approachInitializePosition > transform.position.x)
        {
            // 調整
            transform.SetPositionX(_approachInitializePosition);

            Switch(PlayApproach);
        }
    }

    /// <summary>
    /// Drops whatever approach state was running; the return target is IdlePosition and falter.time
    /// sets the wait.
    /// </summary>
    public virtual void PlayFalter()
    {
        SoundManager.PlaySe(Se.Damage1);

        falter = BossParameter.falter;
        _falterReturnPosition = IdlePosition;
        _falterIdleTime = falter.time;

        Switch(FalterBack);
    }

    protected void FalterBack()
    {
        // Speed is in hundredths of a unit per second, scaled by WorldSpeed. The boss keeps moving
        // left until it is no longer inside MoveArea.
        transform.AddPositionX(-falter.speed * GameScene.WorldSpeed * Time.deltaTime / 100);

        if (MoveArea.CheckContain(transform.position))
        {
            return;
        }

        Switch(FalterIdle);
    }

    protected void FalterIdle()
    {
        // Counts down real seconds while the boss stays outside MoveArea.
        _falterIdleTime -= Time.deltaTime;
        if (_falterIdleTime <= 0)
        {
            Switch(FalterReturn);
        }
    }

    protected void FalterReturn()
    {
        // Moves right at the same speed until IdlePosition.x is reached, snaps there and restarts
        // the approach cycle.
        transform.AddPositionX(falter.speed * GameScene.WorldSpeed * Time.deltaTime / 100);

        if (_falterReturnPosition.x <= transform.position.x)
        {
            transform.SetPositionX(_falterReturnPosition.x);

            Switch(PlayApproach);
        }
    }

    private BossFalterParameter falter;
    private Vector3 _falterReturnPosition;
    private float _falterIdleTime;
}

/// <summary>
/// Knock-back settings: speed is in hundredths of a unit per second, and time is the number of
/// seconds waited outside MoveArea.
/// </summary>
[System.Serializable]
public class BossFalterParameter
{
    public float speed;
    public float time;
}
