/// <summary>
/// Value kinds for User.Register and UpdatePlayerPrefs, which handle only enInt.
/// </summary>
public enum ENPlayerPrefs
{
    enInt,
}
