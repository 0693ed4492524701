/*
 * Controls the player character through a set of per-frame mode methods chosen with Switch:
 * Opening moves to the start marker, Idle and Run handle movement, ClearCenterMove and
 * ClearFrameOut play the clear exit, and Dead is chosen by the life game-over callback. Each
 * frame, Update turns clicks on the area collider into TapPosition and press or release events,
 * counts down invincibility, and blinks root while it lasts. A MoveBase strategy (Follow or
 * Synchro) moves the transform and reports when the area had to pull it back inside, which costs
 * wallDamage. Two collider stay events handle item pickups, enemy, boss and death hits, and
 * pushing out of Object-layer walls.
 */
#region

using System;
using Cross;
using UnityEngine;
using UnityEngine.UI;

#endregion

public class MyPlayer : StageElementBase
{
    /// <summary>
    ///     移動タイプ.
    /// </summary>
    [SerializeField]
    // ReSharper disable once FieldCanBeMadeReadOnly.Local
    private PlayerOperation playerOperation;

    /// <summary>
    ///     スピード.
    /// </summary>
    [SerializeField]
    // ReSharper disable once FieldCanBeMadeReadOnly.Local
    private float originSpeed;

    /// <summary>
    ///     スタート位置のオブジェクト.
    /// </summary>
    [SerializeField]
    // ReSharper disable once FieldCanBeMadeReadOnly.Local
    private GameObject opningTarget;

    /// <summary>
    ///     表示するプレイヤー.
    /// </summary>
    [SerializeField]
    // ReSharper disable once FieldCanBeMadeReadOnly.Local
    private GameObject root;

    /// <summary>
    ///     プレイヤーのアニメーター.
    /// </summary>
    [SerializeField]
    // ReSharper disable once FieldCanBeMadeReadOnly.Local
    private Animator playerAnimator;

    /// <summary>
    ///     クリア時の移動速度.
    /// </summary>
    [SerializeField]
    // ReSharper disable once FieldCanBeMadeReadOnly.Local
    private float clearSpeed;

    /// <summary>
    ///     クリアの中心.
    /// </summary>
    [SerializeField]
    // ReSharper disable once FieldCanBeMadeReadOnly.Local
    private Vector3 clearCenterMoveTarget;

    /// <summary>
    ///     ゴール位置.
    /// </summary>
    [SerializeField]
    // ReSharper disable once FieldCanBeMadeReadOnly.Local
    private Vector3 clearFrameOutTarget;

    /// <summary>
    ///     無敵時間.
    /// </summary>
    [SerializeField]
    // ReSharper disable once FieldCanBeMadeReadOnly.Local
    private float invincible;

    /// <summary>
    ///     点滅時の切り替え時間.
    /// </summary>
    [SerializeField]
    // ReSharper disable once FieldCanBeMadeReadOnly.Local
    private float invincibleAnimationSpan;

    /// <summary>
    ///     死亡時の沈む速さ.
    /// </summary>
    [SerializeField]
    // ReSharper disable once FieldCanBeMadeReadOnly.Local
    private float deadSinkSpeed;

    /// <summary>
    /// Health holder; its CurrentLife drives IsAlive and Life, and the callback given to it in
    /// Initialize is what switches the player to Dead.
    /// </summary>
    [SerializeField]
    // ReSharper disable once FieldCanBeMadeReadOnly.Local
    private Life life;

    [SerializeField]
    // ReSharper disable once FieldCanBeMadeReadOnly.Local
    private MyPlayerStar myPlayerStar;

    /// <summary>
    /// Stay events from this collider go to OnTriggerStayEventPolygon, which handles pickups and
    /// hits.
    /// </summary>
    [SerializeField]
    // ReSharper disable once FieldCanBeMadeReadOnly.Local
    private ColliderEvent polygonEvent;

    /// <summary>
    /// Stay events from this collider go to OnTriggerStayEventCircle, which pushes the player out
    /// of Object-layer walls.
    /// </summary>
    [SerializeField]
    // ReSharper disable once FieldCanBeMadeReadOnly.Local
    private ColliderEvent circleEvent;

    /// <summary>
    ///     カメラ.
    /// </summary>
    private Camera camera;

    /// <summary>
    ///     エリア.
    /// </summary>
    private Area area;

    // 無敵時間は体力維持の為Updateで減らす.
    /// <summary>
    ///     現在時間.
    /// </summary>
    private float _invincible;

    /// <summary>
    ///     現在時間.
    /// </summary>
    private float _invincibleAnimationSpan;

    /// <summary>
    ///     長押しの時間.
    /// </summary>
    [SerializeField]
    // ReSharper disable once FieldCanBeMadeReadOnly.Local
    private float releaseTime;

    /// <summary>
    /// Current movement strategy, rebuilt by ChangeMove; Clear sets it to null, after which Idle,
    /// Run and Tap do nothing and Speed reads 0.
    /// </summary>
    private MoveBase move;

    /// <summary>
    ///     前回のタップ位置.
    /// </summary>
    private Vector3 oldTapPosition;

    /// <summary>
    ///     タップを始めた時間.
    /// </summary>
    private float _touchDownTime;

    /// <summary>
    /// Invoked once ClearFrameOut reaches its target.
    /// </summary>
    private Action _clear;

    /// <summary>
    /// Invoked when a Friendly item is picked up.
    /// </summary>
    private Action _getFriendly;

    [SerializeField]
    // ReSharper disable once FieldCanBeMadeReadOnly.Local
    private FriendManager friendManager;

    /// <summary>
    ///     Friendly取った時の位置.
    /// </summary>
    [SerializeField]
    // ReSharper disable once FieldCanBeMadeReadOnly.Local
    private GameObject[] friendPosition;

    /// <summary>
    /// Damage applied when the movement strategy reports that the area had to clamp the player's
    /// position.
    /// </summary>
    [SerializeField]
    // ReSharper disable once FieldCanBeMadeReadOnly.Local
    private float wallDamage;

    /// <summary>
    /// Divided by 100 in Opening, as the other speeds here are.
    /// </summary>
    [SerializeField]
    private float openingSpeed;

    /// <summary>
    /// Set by Pause and cleared by Resume; only the polygon trigger handler checks it.
    /// </summary>
    private bool pause;

    /// <summary>
    /// Member names are passed to the animator as trigger names through ToString, so they must
    /// match the animator's trigger parameters.
    /// </summary>
    public enum Trigger
    {
        Idle,

        Eat,

        Clear,

        Dead
    }

    public override StageType StageType { get { return StageType.Player; } }
    /// <summary>
    /// Returns Opening, so the opening approach is the mode this override supplies to the base
    /// class.
    /// </summary>
    protected override Action InitializeMode { get { return Opening; } }

    /// <summary>
    ///     タップの現在位置.
    /// </summary>
    /// <value>The touch position.</value>
    public Vector3 TapPosition { get; private set; }

    /// <summary>
    /// Gates touch handling, the invincibility countdown and both trigger handlers.
    /// </summary>
    public bool IsAlive { get { return life.CurrentLife > 0; } }

    /// <summary>
    ///     タップが起きた時.
    /// </summary>
    /// <value>The touch trigger.</value>
    public bool TouchTrigger { get; private set; }

    public float Life { get { return life.CurrentLife; } }

    /// <summary>
    ///     何回敵にヒットしたか.
    /// </summary>
    /// <value>The hit count.</value>
    public int HitEnemyCount { get; private set; }

    /// <summary>
    ///     何回ボスにヒットした
    /// </summary>
    /// <value>The hit count.</value>
    public int HitBossCount { get; private set; }

    /// <summary>
    /// Forwards to the movement strategy; with no strategy the getter returns 0 and the setter is
    /// ignored.
    /// </summary>
    public float Speed { get { return move == null ? 0f : move.Speed; } set { if (move == null) return; move.Speed = value; } }
    public GameObject[] FriendPosition { get { return friendPosition; } }
    /// <summary>
    /// 継続フラグ。
    /// 命が0になっても生き返るように。
    ///ゲームオーバーかどうか見るフラグ。
    ///アイテム消費しているので継続したら生き返るのに使う）
    /// </summary>
    public static bool Continue { get; private set; }

    /// <summary>
    ///     起動時の初期化をする.
    /// </summary>
    public void Initialize(Camera camera, Area area, Action clear, Action dead, Action getFriendly)
    {
        // Base initialization runs before any of this object's own state is set.
        base.Initialize();

        this.camera = camera;
        // area must be assigned before ChangeMove, because ChangeMove passes it to the new
        // movement strategy.
        this.area = area;
        _clear = clear;
        _getFriendly = getFriendly;
        gameObject.SetActive(true);

        TouchTrigger = false;
        // Rebuilds the movement strategy from the saved operation.
        ChangeMove(PlayerData.Operation);
        // Reset to true on each start; only a death-layer hit sets it back to false.
        Continue = true;
        // The callback handed to life fades the BGM, plays the game-over sound, calls
        // life.GameOver, invokes dead when one was given, and only then switches to Dead.
        life.Initialize(
            () =>
            {
                StartCoroutine(GameScene.DiminuendoBgm());
                SoundManager.PlaySe(Se.GameOver);
                life.GameOver();

                if (dead != null)
                    dead();

                Switch(Dead);
            }
            );

        // Both handlers are registered once per Initialize call.
        polygonEvent.RegisterOnTriggerStay2D(OnTriggerStayEventPolygon);
        circleEvent.RegisterOnTriggerStay2D(OnTriggerStayEventCircle);

        // ReSharper disable once RedundantThisQualifier
        this.AddLifecycle(life);
    }

    /// <summary>
    /// The order matters: touch input runs first so TapPosition is fresh, then invincibility ticks,
    /// then base.Update, and last the tap is saved as oldTapPosition.
    /// </summary>
    protected override void Update()
    {
        //タップ中なら.
        if (IsAlive && TouchTrigger)
            TouchEvent();

        // When invincibility ends, or the player dies while blinking, root is forced visible so
        // the blink never leaves the player hidden.
        if (IsAlive && _invincible > 0)
        {
            _invincible -= Time.deltaTime;
            Invincible();
        }
        else if (!root.activeSelf)
        {
            root.SetActive(true);
        }
        base.Update();
        // Saved after base.Update, so on the next frame Synchro.Run sees how far the tap moved
        // between the two frames.
        oldTapPosition = TapPosition;
    }

    /// <summary>
    ///     タッチ時の処理.
    /// </summary>
    public void TouchEvent()
    {
        // Touch handling needs both references from Initialize.
        if (area == null || camera == null)
            return;

        //スクリーン座標からレイを飛ばす
        var ray = camera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        // Only a hit on the area's own collider counts; a miss or any other collider leaves
        // TapPosition unchanged and skips the down and up handling for this frame.
        if (!Physics.Raycast(ray, out hit, float.PositiveInfinity) || area.Collider != hit.collider)
            return;

        TapPosition = hit.point;

        // Press and release can both fire in the same frame, so a very short click runs TouchDown,
        // then TouchUp, and ends in Idle.
        if (Input.GetMouseButtonDown(0))
            TouchDown();

        TouchMove();

        if (Input.GetMouseButtonUp(0))
            TouchUp();
    }

    /// <summary>
    ///     タップした時.
    /// </summary>
    public void TouchDown()
    {
        // realtimeSinceStartup is not affected by time scale, so long-press timing holds even
        // while the game is slowed.
        _touchDownTime = Time.realtimeSinceStartup;
        // Matching oldTapPosition to TapPosition makes the first Synchro step after a press a zero
        // move.
        oldTapPosition = TapPosition;
        // Calls the parameterless reset hook, which is empty in MoveBase and not overridden by
        // Follow or Synchro.
        move.Initialize();
        Switch(Run);
    }

    /// <summary>
    ///     タッチ中.
    /// </summary>
    public void TouchMove()
    {
    }

    /// <summary>
    ///     タップから離した時.
    /// </summary>
    public void TouchUp()
    {
        // With releaseTime 0.2, a release 0.15 s after the press counts as a tap and then switches
        // to Idle; a release after 0.5 s only switches to Idle.
        if (Time.realtimeSinceStartup - _touchDownTime <= releaseTime)
            Tap();

        Switch(Idle);
    }

    /// <summary>
    /// For the shown strategies, a tap only clamps the player back into the area.
    /// </summary>
    private void Tap()
    {
        if (move == null)
            return;

        move.Tap();
    }

    /// <summary>
    ///     攻撃を食らった時の無敵状態.
    /// </summary>
    protected virtual void Invincible()
    {
        // _invincibleAnimationSpan starts at 0, so root toggles on the first invincible frame and
        // then every invincibleAnimationSpan seconds; with 0.1 the player flickers ten times a
        // second.
        _invincibleAnimationSpan -= Time.deltaTime;

        // 点滅に使用する.
        if (_invincibleAnimationSpan <= 0)
        {
            _invincibleAnimationSpan = invincibleAnimationSpan;
            root.SetActive(!root.activeSelf);
        }
    }

    /// <summary>
    /// Restores 20% of MaxLife (20 when MaxLife is 100), grants a full invincibility period and
    /// resumes in Run.
    /// </summary>
    public void Reborn()
    {
        _invincible = invincible;
        life.Recovery(life.MaxLife * 0.2f);
        Switch(Run);
    }

    /// <summary>
    ///     オープニング演出.
    /// </summary>
    private void Opening()
    {
        // Moves toward the start marker at openingSpeed/100 units per second. Once the remaining
        // distance is no more than one step's length, input is enabled and play starts.
        var vector = (Vector2) (opningTarget.transform.position - transform.position);
        // Dividing by 100 makes openingSpeed 200 a step of 2 units per second toward the marker; z
        // is never changed.
        var v = Time.deltaTime * openingSpeed * vector.normalized / 100;
        gameObject.transform.position += new Vector3(v.x, v.y, 0);

        if (vector.magnitude <= Time.deltaTime * openingSpeed / 100)
        {
            TouchTrigger = true;
            TapPosition = transform.position;
            GameScene.IsPlay = true;
            Switch();
        }
    }

    /// <summary>
    /// move.Idle returns true when the area clamped the position; damage is then taken only if the
    /// player is not invincible, so pressing against an edge costs wallDamage at most once per
    /// invincibility period.
    /// </summary>
    private void Idle()
    {
        if (move == null)
            return;

        if (!move.Idle() || _invincible > 0)
            return;

        _invincible = invincible;
        Damage(wallDamage);
    }

    /// <summary>
    /// Same wall rule as Idle, but movement follows the current and previous tap positions.
    /// </summary>
    private void Run()
    {
        if (move == null)
            return;

        if (!move.Run(TapPosition, oldTapPosition) || _invincible > 0)
            return;

        _invincible = invincible;
        Damage(wallDamage);
    }
    #region DIE

    /// <summary>
    /// Does nothing each frame; all the death setup happens in Switch when this mode is chosen.
    /// </summary>
    private void Dead()
    {
    }
    #endregion

    #region CLEAR

    /// <summary>
    /// The base Clear runs before the clear movement starts.
    /// </summary>
    public override void Clear()
    {
        base.Clear();

        // Clearing move stops Idle and Run from doing anything, and Speed then reads 0; touches
        // no longer reach TouchDown and TouchUp, which would switch away from the clear.
        move = null;
        TouchTrigger = false;
        Switch(ClearCenterMove);
        // life is cleared after the mode switch, so the clear animation trigger has already been
        // set.
        life.Clear();
    }
    /// <summary>
    ///     クリア時の中央に持ってくる処理.
    /// </summary>
    private void ClearCenterMove()
    {
        // Each frame the player moves clearSpeed/100 × deltaTime × WorldSpeed along a Slerp, using
        // speed/distance as the fraction; with distance 2 and a step of 0.05 that is 0.025. Once
        // the step would reach or pass the target, the player snaps onto it and the exit begins.
        // Slerp works on the positions as vectors from the origin, so the path bends around the
        // origin instead of going straight.
        var distance = Vector3.Distance(clearCenterMoveTarget, transform.localPosition);
        var speed = clearSpeed / 100 * Time.deltaTime * GameScene.WorldSpeed;

        if (distance - speed <= 0)
        {
            transform.localPosition = clearCenterMoveTarget;
            Switch(ClearFrameOut);
        }
        else
            transform.localPosition = Vector3.Slerp(transform.localPosition, clearCenterMoveTarget, speed / distance);
    }

    /// <summary>
    /// Uses the same step and snap rule as ClearCenterMove; on arrival it fires the clear callback
    /// once and then calls Switch with no mode.
    /// </summary>
    private void ClearFrameOut()
    {
        var distance = Vector3.Distance(clearFrameOutTarget, transform.localPosition);
        var speed = clearSpeed / 100 * Time.deltaTime * GameScene.WorldSpeed;

        if (distance - speed <= 0)
        {
            transform.localPosition = clearFrameOutTarget;
            if (_clear != null)
                _clear();

            Switch();
        }
        else
            transform.localPosition = Vector3.Slerp(transform.localPosition, clearFrameOutTarget, speed / distance);
    }

    #endregion

    /// <summary>
    /// Turns on root motion for the animator and starts in Idle.
    /// </summary>
    public void FinishOpening()
    {
        playerAnimator.applyRootMotion = true;
        Switch(Idle);
    }

    /// <summary>
    ///     アニメーションを変更する.
    /// </summary>
    /// <param name="trigger"></param>
    private void SetTrigger(Trigger trigger)
    {
        // A missing animator makes every trigger call a no-op.
        if (playerAnimator == null)
            return;

        playerAnimator.SetTrigger(trigger.ToString());
    }
    /// <summary>
    /// Sets the animator trigger for the new mode before the base switch. The checks work because
    /// comparing delegates with == compares their method and target, so a new delegate made from
    /// the same method on this object is equal.
    /// </summary>
    protected override Action Switch(Action mode)
    {
        if (mode == Opening)
        {
            SetTrigger(Trigger.Idle);
        }
        else if (mode == Run)
        {
            SetTrigger(Trigger.Idle);
        }
        else if (mode == Idle)
        {
            SetTrigger(Trigger.Idle);
        }
        else if (mode == ClearCenterMove)
        {
            SetTrigger(Trigger.Clear);
        }
        else if (mode == ClearFrameOut)
        {
            SetTrigger(Trigger.Clear);
        }
        else if (mode == Dead)
        {
            // Dying ends invincibility and makes root visible, so the death animation is never
            // hidden partway through a blink.
            _invincible = 0;

            if (!root.activeSelf)
                root.SetActive(true);

            SetTrigger(Trigger.Dead);
        }

        return base.Switch(mode);
    }

    /// <summary>
    /// Forces the Follow strategy.
    /// </summary>
    public void ToFollow() { ChangeMove(PlayerOperation.Follow); }
    /// <summary>
    /// Forces the Synchro strategy.
    /// </summary>
    public void ToSynchro() { ChangeMove(PlayerOperation.Synchro); }

    /// <summary>
    ///     動き方を変更可能にすることにした.
    /// </summary>
    public void ChangeMove()
    {
        // Moves to the next integer value of PlayerOperation and wraps to Follow when that value
        // is not defined. The call goes to the overload that takes an operation, not to this
        // method.
        var nextMove = (int) PlayerData.Operation + 1;

        // ReSharper disable once FunctionRecursiveOnAllPaths
        if (Enum.IsDefined(typeof (PlayerOperation), nextMove))
            ChangeMove((PlayerOperation) nextMove);
        else
            ChangeMove(PlayerOperation.Follow);
    }

    public void ChangeMove(PlayerOperation playerOperation)
    {
        // The choice is saved to PlayerData.Operation before the strategy is built, so RefreshMove
        // and later Initialize calls rebuild the same one.
        PlayerData.Operation = playerOperation;
        // Any value other than Follow or Synchro leaves the current move object in place, which is
        // then initialized again.
        switch (playerOperation)
        {
            case PlayerOperation.Follow:
                move = new Follow();
                break;
            case PlayerOperation.Synchro:
                move = new Synchro();
                break;
        }

        // originSpeed is stored raw, and MoveBase.Speed divides it by 100.
        move.Initialize(this, area, originSpeed);
    }

    /// <summary>
    ///     TriggerStay2D時のイベント.
    /// </summary>
    /// <param name="origin"></param>
    /// <param name="other"></param>
    private void OnTriggerStayEventPolygon(Collider2D origin, Collider2D other)
    {
        // While dead, before play starts or while paused, nothing here takes effect.
        if (!IsAlive || !GameScene.IsPlay || pause)
            return;

        // Any object on the Item layer is destroyed once handled, whatever its type. Items are
        // checked before invincibility, so they can be collected while blinking.
        if (JudgeLayer(LayerName.Item, other))
        {
            var target = other.gameObject.GetComponent<PutElementBase>();

            if (target is Food)
            {
                SoundManager.PlaySe(Se.Button1);
                var food = (Food) target;
                life.Recovery(food.Recovery);
                SetTrigger(Trigger.Eat);
            }
            else if (target is Star)
            {
                SoundManager.PlaySe(Se.Star);
                var star = target as Star;
                // Numbers 1 to 3 set the matching star flag; the on-screen count goes up for every
                // star, whatever its number.
                if (star.Number == 1)
                    GameScene.Star1 = 1;
                else if (star.Number == 2)
                    GameScene.Star2 = 1;
                else if (star.Number == 3)
                    GameScene.Star3 = 1;

                myPlayerStar.Count++;
            }
            else if (target is Friendly)
            {
                SoundManager.PlaySe(Se.Button1);
                _getFriendly();
            }

            GameObjectCustom.Destroy(other.gameObject);
            return;
        }

        var hitEnemy = JudgeLayer(LayerName.Enemy, other);
        var hitBoss = JudgeLayer(LayerName.Boss, other);
        var hitDeath = JudgeLayer(LayerName.Death, other);

        // Invincibility blocks all enemy, boss and death handling below.
        if (_invincible > 0)
            return;

        if (!hitEnemy && !hitBoss && !hitDeath)
            return;

        // Invincibility starts before any damage is worked out, so it is granted even when a skill
        // reduces the damage to nothing.
        _invincible = invincible;

        if (hitEnemy)
        {
            // Damage comes from an EnemyBase component, or from a Lava component when there is no
            // EnemyBase; with neither, no damage is taken and nothing is counted.
            Action<float> action = damage => { HitEnemyCount++; Damage(damage); };
            var enemy = other.gameObject.GetComponent<EnemyBase>();
            if (enemy == null)
            {
                var lava = other.gameObject.GetComponent<Lava>();
                if (lava != null)
                    action(lava.Damage);
            }
            else
                action(enemy.Damage);
        }

        if (hitBoss)
        {
            // The boss hit is counted even when a skill blocks the damage.
            HitBossCount++;
            if (!BossInvincible())
                Damage(BossBase.StaticDamage);
        }

        // TriggerStay2Dが、一度のみの呼び出しではない可能性がある為、DEAD表示してる途中でも当たると、呼び出されてしまう.
        if (hitDeath && !BossInvincible())
        {
            // Clearing Continue marks the death as not revivable before life is emptied.
            Continue = false;
            life.InstantDeath();
        }
    }

    /// <summary>
    ///     空気が透明な壁と当たった時
    /// </summary>
    /// <param name="origin"></param>
    /// <param name="other"></param>
    private void OnTriggerStayEventCircle(Collider2D origin, Collider2D other)
    {
        // Unlike the polygon handler, this one still runs while paused.
        if (!IsAlive || !GameScene.IsPlay)
            return;

        const LayerName layerName = LayerName.Object;
        var layerObject = LayerMask.NameToLayer(layerName.ToString());
        // A bitmask for Raycast that matches only the Object layer.
        var layerMask = 1 << layerObject;

        //otherのレイヤーが"Object"じゃないなら処理をスキップ
        if (other.gameObject.layer != layerObject)
            return;

        var checkOrigin = origin as CircleCollider2D;

        float worldScale = 0;

        // worldScale becomes the largest axis of the collider object's localScale; for a scale of
        // (1.5, 2, 1) and radius 0.5 it is 2, so originRadius is 1.
        if (worldScale < checkOrigin.gameObject.transform.localScale.x)
            worldScale = checkOrigin.gameObject.transform.localScale.x;

        if (worldScale < checkOrigin.gameObject.transform.localScale.y)
            worldScale = checkOrigin.gameObject.transform.localScale.y;

        if (worldScale < checkOrigin.gameObject.transform.localScale.z)
            worldScale = checkOrigin.gameObject.transform.localScale.z;

        var originParent = checkOrigin.gameObject.transform.parent;
        checkOrigin.gameObject.transform.SetParent(null);

        var originRadius = checkOrigin.radius * worldScale;

        checkOrigin.gameObject.transform.SetParent(originParent);

        //8方向にレイを飛ばし、一番短い物を格納用
        var direction = new Vector2();
        var nearHit = new RaycastHit2D();

        const int maxAngle = 8; //何方向にレイを飛ばすか
        // The step is 2PI/8, so the eight rays go all round the circle, 45 degrees apart.
        const float angle = Mathf.PI * 2 / maxAngle;

        for (var i = 0; i < maxAngle; i++)
        {
            // Eight rays are cast from the collider's centre, the first pointing along +x.
            var dir = new Vector2(Mathf.Cos(angle * i), Mathf.Sin(angle * i));
            // Each ray has unlimited length and only hits Object-layer colliders.
            var hit = Physics2D.Raycast(origin.transform.position, dir, float.PositiveInfinity, layerMask);

            //レイがhitしなければスキップ
            if (hit.collider == null)
                continue;

            //距離が一番短いレイを更新、保存
            if (nearHit.collider == null || nearHit.distance > hit.distance)
            {
                nearHit = hit;
                direction = dir;
            }
        }

        //どのレイもhitしなかった場合
        if (nearHit.collider == null)
            return;

        // The nearest wall is beyond the circle's radius, so there is no overlap to fix.
        if (originRadius < nearHit.distance)
            return;

        // With originRadius 1 and the nearest hit 0.7 away along +x, the player is moved 0.3 along
        // −x, straight away from the closest wall.
        var overlappedLength = originRadius - nearHit.distance;

        //戻りベクトルを求める

        var resultDir = direction.normalized * -overlappedLength;

        TransformCustom.AddPositionX(transform, resultDir.x);
        TransformCustom.AddPositionY(transform, resultDir.y);
    }

    /// <summary>
    ///     対象の名前を.
    /// </summary>
    /// <param name="layerName">Layer name.</param>
    /// <param name="collider2d">Collider2d.</param>
    private bool JudgeLayer(LayerName layerName, Collider2D collider2d)
    {
        // A null or destroyed collider never matches any layer.
        if (collider2d == null || collider2d.gameObject == null)
            return false;

        var layer = LayerMask.NameToLayer(layerName.ToString());
        return collider2d.gameObject.layer == layer;
    }

    public bool Sink(float y)
    {
        var sink = transform.position;
        sink.y = y;

        var distance = sink - transform.position;
        // deadSinkSpeed is divided by 100, like the other speeds here. Returns true once the
        // distance left is no more than one step's length, so the player has reached y.
        var speed = distance.normalized * deadSinkSpeed * Time.deltaTime / 100;

        var result = distance.magnitude <= deadSinkSpeed * Time.deltaTime / 100;

        // Snapping onto y on the last step stops the player from overshooting it.
        if (result)
            transform.position = sink;
        else
            transform.position += speed;

        return result;
    }

    /// <summary>
    /// The damage sound plays even when the skill reduces the damage to 0 or below and no life is
    /// lost.
    /// </summary>
    public void Damage(float damage)
    {
        SoundManager.PlaySe(Se.Damage1);
        // The friend skill can change the damage before it is applied.
        damage = friendManager.SkillDamage(damage);
        if (damage <= 0)
            return;

        life.Damage(damage);
    }

    /// <summary>
    ///     スキルでボスの攻撃に無敵になっているか
    /// </summary>
    /// <returns></returns>
    public bool BossInvincible()
    {
        return friendManager.SkillBossInvincible();
    }

    public override void Pause()
    {
        // The base pause runs first, which also disables the animators.
        base.Pause();

        pause = true;
    }

    public override void Resume()
    {
        base.Resume();

        pause = false;
    }


    /// <summary>
    /// Base for the movement strategies. speed is kept at 100 times the Speed value. Run and Idle
    /// return true when the area had to pull the player back inside, and MyPlayer turns that into
    /// wall damage.
    /// </summary>
    public abstract class MoveBase
    {
        [SerializeField] protected float speed;
        [SerializeField] protected float gravity;

        protected MonoBehaviour monoBehaviour;

        protected Area area;
        protected Vector3 stamina;

        /// <summary>
        ///     補正値.
        /// </summary>
        protected float rate = 0.9f;

        /// <summary>
        /// A stored speed of 300 reads as 3, and setting 3 stores 300.
        /// </summary>
        public float Speed { get { return speed / 100; } set { speed = value * 100; } }
        /// <summary>
        ///     動き始める時に使う.
        /// </summary>
        public virtual void Initialize()
        {
        }

        /// <summary>
        ///     起動時の初期化をする.
        /// </summary>
        public void Initialize(MonoBehaviour monoBehaviour, Area area, float speed)
        {
            this.monoBehaviour = monoBehaviour;
            this.area = area;
            this.speed = speed;
        }

        /// <summary>
        ///     タッチ時の動き方.
        /// </summary>
        /// <param name="tapPosition">Target Vector.</param>
        /// <param name="oldTapPosition">Origin Vector.</param>
        public virtual bool Run(Vector3 tapPosition, Vector3 oldTapPosition)
        {
            // The result reflects only the clamp, which runs before gravity is applied.
            var result = AdjustPosition();
            Gravity();
            return result;
        }

        /// <summary>
        ///     離している時の動き方.
        /// </summary>
        public virtual bool Idle()
        {
            var result = AdjustPosition();
            Gravity();
            return result;
        }

        /// <summary>
        ///     １回のタップをした時の動き方.
        /// </summary>
        public virtual void Tap()
        {
            AdjustPosition();
        }

        /// <summary>
        ///     オブジェクトの位置を補正する.
        /// </summary>
        protected bool AdjustPosition()
        {
            // Returns false before the three-argument Initialize has run.
            if (monoBehaviour == null || area == null)
                return false;

            var position = monoBehaviour.transform.position;

            monoBehaviour.transform.position = area.AdjustContainPosition(monoBehaviour.transform.position);

            // True only when AdjustContainPosition changed the position, meaning the player had
            // been outside the area.
            return position != monoBehaviour.transform.position;
        }

        protected void Gravity()
        {
            // Only the base Run and Idle call this; Follow and Synchro override both without
            // calling base, so they get no gravity.
            monoBehaviour.transform.AddPositionY(gravity * Time.deltaTime * GameScene.WorldSpeed);
        }
    }

    /// <summary>
    ///     追跡で移動する.
    /// </summary>
    [Serializable]
    public class Follow : MoveBase
    {
        /// <summary>
        /// Moves toward the tap point in steps of Speed × deltaTime × WorldSpeed, keeping the
        /// player's own z.
        /// </summary>
        public override bool Run(Vector3 tapPosition, Vector3 oldTapPosition)
        {
            //場所が反映されなかったので. z軸は無視する.
            tapPosition.z = monoBehaviour.transform.position.z;
            var distance = Vector3.Distance(tapPosition, monoBehaviour.transform.position);
            var speed = Speed * Time.deltaTime * GameScene.WorldSpeed;

            // With Speed 3 at 60 fps and WorldSpeed 1 the step is 0.05; a point 0.04 away is
            // reached at once, while one 2 away moves 2.5% of the way along a Slerp.
            if (distance - speed <= 0)
                monoBehaviour.transform.position = tapPosition;
            else
                monoBehaviour.transform.position = Vector3.Slerp(monoBehaviour.transform.position, tapPosition, speed / distance);

            // Clamping runs after the move, so a tap outside the area pulls the player back and
            // reports a wall hit.
            return AdjustPosition();
        }

        public override bool Idle()
        {
            return AdjustPosition();
        }
    }

    /// <summary>
    ///     同調で移動する.
    /// </summary>
    [Serializable]
    public class Synchro : MoveBase
    {
        /// <summary>
        /// Moves the player by the same amount the tap moved since the previous frame, limited by
        /// the speed step.
        /// </summary>
        public override bool Run(Vector3 tapPosition, Vector3 oldTapPosition)
        {
            var target = monoBehaviour.transform.position + (tapPosition - oldTapPosition);
            var distance = Vector3.Distance(monoBehaviour.transform.position, target);
            var speed = Speed * Time.deltaTime * GameScene.WorldSpeed;

            // Slerp clamps the fraction to 1, so when the step is longer than the move the player
            // lands exactly on the target.
            monoBehaviour.transform.position = Vector3.Slerp(monoBehaviour.transform.position, target, speed / distance);

            return AdjustPosition();
        }

        public override bool Idle()
        {
            return AdjustPosition();
        }
    }
}
