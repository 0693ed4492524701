/*
 * Spawns a Lava instance every pace seconds, each launched with a random speed drawn from the
 * speed ranges, with gravity and this enemy's damage.
 */
using UnityEngine;

/// <summary>
/// 汚れ３
/// </summary>
public class Enemy3 : EnemyBase
{
    /// <summary>溶岩の間隔（秒）</summary>
    [SerializeField]
    protected float pace;

    /// <summary>溶岩の移動速度/x/y（%）</summary>
    [SerializeField]
    protected Vector4 speed;

    /// <summary>重力（%）</summary>
    [SerializeField]
    protected float gravity;

    [SerializeField]
    protected Lava lava;


    protected float _span;

    protected override void Scroll()
    {
        base.Scroll();

        // _span starts at 0, so the first lava appears after pace seconds, or on the first frame
        // if pace is 0 or less.
        if (_span >= pace)
        {
            _span = 0f;

            // 生成
            var instance = Cross.GameObjectCustom.Clone<Lava>(lava.gameObject);

            // 速度
            float x = Random.Range(0f, speed.y - speed.x) + speed.x;
            if (Random.Range(0, 2) == 0)
            {
                x *= -1;
            }
            float y = Random.Range(0f, speed.w - speed.z) + speed.z;

            // The speeds and gravity are converted from hundredths to world units here.
            instance.Initialize(new Vector2(x, y) / 100, gravity / 100, PutArea, Damage);

            AddLifecycle(instance);
        }

        _span += Time.deltaTime;
    }
}
