/*
 * Stand-in for the native ad SDK library ("native") that ADTokenData binds: not the SDK, and no
 * licence check. GetToken answers 1 for a non-empty string, else 0.
 */
int GetToken(const char *str)
{
    return str != 0 && str[0] != '\0';
}
