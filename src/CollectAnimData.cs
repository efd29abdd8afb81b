/// <summary>
/// Collect animation payload from JSON; User casts its integer type to ENCollectType.
/// </summary>
public struct CollectAnimData
{
    public int type;
}
