/// <summary>
/// Icon ids start at one: five base colors, then score, coin and red packet.
/// </summary>
public enum ENIconId
{
    enBaseColor1=1,
    enBaseColor2,
    enBaseColor3,
    enBaseColor4,
    enBaseColor5,
    enScore,
    enCoin,
    enRedPacket,
}
