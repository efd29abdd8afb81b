/// <summary>
/// Guide kinds: User sets enLevel or enRedPacket from received flags, otherwise enNone.
/// </summary>
public enum ENGuideType
{
    enNone,
    enLevel,
    enRedPacket,
    enNewuerWelfare,
}
