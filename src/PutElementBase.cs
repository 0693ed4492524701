#region

using Cross;
using UnityEngine;

#endregion

/// <summary>
/// Base for placed stage items. Positions come from master data in hundredths of a unit, and the
/// item scrolls left every frame.
/// </summary>
public abstract class PutElementBase : StageElementBase
{
    /// <summary>
    ///     スピード
    /// </summary>
    [SerializeField]
// ReSharper disable once FieldCanBeMadeReadOnly.Local
    protected float jk = 1;

    protected override System.Action InitializeMode { get { return Scroll; } }

    public virtual int X { get; private set; }
    public virtual int Y { get; private set; }
    public virtual float ScrollSpeed { get; private set; }
    public virtual float Speed { get { return jk; } private set { jk = value; } }

    public override void Initialize(StageDto stageDto)
    {
        base.Initialize(stageDto);
        X = stageDto.master.Int01;
        Y = stageDto.master.Int02;
        // The scroll speed is taken from jk once at Initialize; later changes to jk do not affect
        // ScrollSpeed.
        ScrollSpeed = jk;
        // Master values are stored times 100, so Int01 250 places the item at x 2.5.
        transform.localPosition = new Vector3(X / 100.0f, Y / 100.0f, transform.localPosition.z);
    }

    protected virtual void Scroll()
    {
        // Moves left by ScrollSpeed units per second, scaled by world speed.
        transform.AddLocalPositionX(UnityEngine.Time.deltaTime * -ScrollSpeed * GameScene.WorldSpeed);
    }

    public override void Finish()
    {
        base.Finish();
        GameObjectCustom.Destroy(gameObject);
    }
}
