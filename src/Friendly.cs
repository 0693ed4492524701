/// <summary>
/// Collectible stage element that reports itself as the Friendly stage type.
/// </summary>
public class Friendly : PutElementBase
{
    public override StageType StageType { get { return StageType.Friendly; } }
}
