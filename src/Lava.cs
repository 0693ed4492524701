/*
 * Moves a fired lava drop each frame under downward gravity once Initialize starts the Fly mode,
 * and destroys it when it leaves its Area.
 */
using Cross;
using UnityEngine;

/// <summary>
/// 溶岩: 重力で飛び、配置範囲から出たら消える
/// </summary>
public class Lava : LifecycleBase
{
    protected Vector2 _velocity;

    protected float _gravity;

    protected Area _area;

    protected override System.Action InitializeMode { get { return Fly; } }

    /// <summary>ダメージ</summary>
    public float Damage { get; private set; }

    /// <summary>
    /// velocity and gravity are in world units per second.
    /// </summary>
    public void Initialize(Vector2 velocity, float gravity, Area area, float damage)
    {
        _velocity = velocity;
        _gravity = gravity;
        _area = area;
        Damage = damage;

        // 複製元（敵の中の見本）は非表示なので、撃たれたものを表示する
        gameObject.SetActive(true);
        base.Initialize();
    }


    protected void Fly()
    {
        // Gravity changes velocity before the move: velocity (2, 0), gravity 10 and deltaTime 0.1
        // give velocity (2, -1) and a step of (0.2, -0.1).
        _velocity.y -= _gravity * Time.deltaTime;
        transform.position += (Vector3)(_velocity * Time.deltaTime);

        if (!_area.CheckContain(transform.position))
        {
            gameObject.Destroy();
        }
    }
}
