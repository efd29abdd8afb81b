/*
 * Binds GetToken in the native library: a string goes in and a bool comes out.
 */
using System.Runtime.InteropServices;
using System.Security.Cryptography;

public class ADTokenData
{
    [DllImport("native")]
    public static extern bool GetToken(string str);
}
