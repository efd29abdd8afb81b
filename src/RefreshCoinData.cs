/// <summary>
/// Coin refresh payload from JSON that carries a long coin value.
/// </summary>
public struct RefreshCoinData
{
    public long coin_value;
}
