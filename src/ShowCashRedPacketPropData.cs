/// <summary>
/// JSON payload whose guide flag makes User switch to the red packet guide.
/// </summary>
public struct ShowCashRedPacketPropData
{
    public bool is_need_guide;
}
