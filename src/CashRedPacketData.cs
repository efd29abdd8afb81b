/// <summary>
/// Cash red packet state parsed from JSON: an enabled flag and a double total.
/// </summary>
public struct CashRedPacketData
{
    public bool enabled;
    public double total;
}
