/*
 * Collectible star element with a settable Number used for star flags.
 */
#region

using UnityEngine;

#endregion

public class Star : PutElementBase
{
    public override StageType StageType { get { return StageType.Star; } }

    public int Number { get; set; }
}
