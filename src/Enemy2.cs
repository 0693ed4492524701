/*
 * Bobs the enemy vertically with a sine wave whose amplitude is Move.x while the cosine is zero or
 * more and Move.y while it is negative. The time runs backward or forward, reversing whenever the
 * enemy touches the top or bottom of MoveArea, and AdjustHeight keeps it inside.
 */
using UnityEngine;
using Cross;

/// <summary>
/// 汚れ２
/// </summary>
public class Enemy2 : EnemyBase
{
    /// <summary>移動時間</summary>
    [SerializeField]
    protected float time;

    /// <summary>移動距離</summary>
    [SerializeField]
    protected Vector2 move;
    /// <summary>
    /// The serialized value is in hundredths of a unit; this converts it to world units.
    /// </summary>
    public Vector2 Move
    {
        get
        {
            return move / 100;
        }
        private set
        {
            move = value * 100;
        }
    }


    protected float _origin;

    protected float _cos;

    protected float _offset;

    protected float _time;

    /// <summary>
    /// Starts negative, so the wave initially runs backward in time; it flips at each MoveArea
    /// edge.
    /// </summary>
    protected float _sign = -1f;


    public override void Initialize(StageDto stageDto, MyPlayer myPlayer, Area putArea, Area moveArea, Area screenArea)
    {
        base.Initialize(stageDto, myPlayer, putArea, moveArea, screenArea);

        _origin = transform.position.y;
        AdjustHeight();
    }


    protected override void Scroll()
    {
        base.Scroll();

        // _time can become negative; only its value inside the sine and cosine matters.
        _time += Time.deltaTime * _sign;

        // 周期
        float periodic = _time / time * 4;

        // x方向の周期（-1～1）
        float sin = Mathf.Sin(periodic);
        float cos = Mathf.Cos(periodic);

        // ｙ方向の移動距離
        // （排他的２分岐）
        float y = 0;

        // The amplitude switches when the cosine changes sign, which is the sine's turning point.
        if (cos < 0)
        {
            y = sin * Move.y;

            if (_cos >= 0f)
            {
                // On a switch, the offset sets origin plus the new y equal to the previous frame's
                // position, so the enemy does not jump when the amplitude changes.
                _origin += (_offset - y);
            }
        }
        else
        {
            y = sin * Move.x;

            if (_cos < 0f)
            {
                _origin += (_offset - y);
            }
        }

        transform.SetPositionY(_origin + y);

        _cos = cos;
        _offset = y;

        // Touching either edge reverses the direction of time, which sends the enemy back along
        // the wave.
        if (MoveArea.Top <= transform.position.y || MoveArea.Bottom >= transform.position.y)
        {
            _sign *= -1f;
        }

        AdjustHeight();
    }


    /// <summary>
    /// Clamps y into the MoveArea range, so an overshoot from the wave never leaves the enemy
    /// outside.
    /// </summary>
    protected virtual void AdjustHeight()
    {
        if (transform.position.y > MoveArea.Top)
        {
            transform.SetPositionY(MoveArea.Top);
        }

        if (transform.position.y < MoveArea.Bottom)
        {
            transform.SetPositionY(MoveArea.Bottom);
        }
    }
}
