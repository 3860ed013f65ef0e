/*
 * Stand-in for Z.ExtensionMethods (not served here): the global Extensions members this plug-in
 * calls. EncryptRSA/DecryptRSA use real RSA with the key kept in a key container named after the
 * given key name (an empty name too, which would otherwise get a new key each time).
 */
using System;
using System.Security.Cryptography;
using System.Text;

public static class Extensions
{
    public static string[] Split(this string @this, string separator, StringSplitOptions option = StringSplitOptions.None)
    {
        return @this.Split(new[] { separator }, option);
    }

    public static string Left(this string @this, int length)
    {
        return length >= @this.Length ? @this : @this.Substring(0, length);
    }

    public static string Right(this string @this, int length)
    {
        return length >= @this.Length ? @this : @this.Substring(@this.Length - length);
    }

    public static string EncryptRSA(this string @this, string key)
    {
        using (var rsa = Rsa(key))
        {
            return Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes(@this), true));
        }
    }

    public static string DecryptRSA(this string @this, string key)
    {
        using (var rsa = Rsa(key))
        {
            return Encoding.UTF8.GetString(rsa.Decrypt(Convert.FromBase64String(@this), true));
        }
    }

    private static RSACryptoServiceProvider Rsa(string key)
    {
        return new RSACryptoServiceProvider(new CspParameters { KeyContainerName = "Extensions.RSA." + key }) { PersistKeyInCsp = true };
    }
}
