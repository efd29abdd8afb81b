/// <summary>
/// Top-level state values; none is zero and so is the default.
/// </summary>
public enum ENState
{
    none,
    enLoading,
    enGamePlay,
}
