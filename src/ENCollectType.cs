/// <summary>
/// Collect kinds are numbered from one, so zero matches no named value.
/// </summary>
public enum ENCollectType
{
    enCoin = 1,
    enRedPacket,
}
