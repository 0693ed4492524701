#region

using UnityEngine;

#endregion

/// <summary>
/// Stage item that heals by Recovery when the player touches it.
/// </summary>
public class Food : PutElementBase
{
    /// <summary>
    ///     回復.
    /// </summary>
    [SerializeField]
// ReSharper disable once FieldCanBeMadeReadOnly.Local
    private float recovery;

    public override StageType StageType { get { return StageType.Food; } }

    public float Recovery { get { return recovery; } }
}
