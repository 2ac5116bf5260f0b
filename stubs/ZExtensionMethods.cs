/*
 * Stand-in for Z.ExtensionMethods (not served): the string extensions the plug-in calls, in the global
 * class Extensions.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

public static class Extensions
{
    /// <summary>The digits of the text.</summary>
    public static string ExtractNumber(this string @this) => new string(@this.Where(char.IsDigit).ToArray());

    public static string ReplaceByEmpty(this string @this, params string[] values)
    {
        foreach (string value in values) @this = @this.Replace(value, "");
        return @this;
    }

    public static string[] Split(this string @this, string separator, StringSplitOptions option) => @this.Split(new[] { separator }, option);

    /// <summary>
    /// Decrypts base-64 text with the RSA key held in the key container of that name; with no name,
    /// in the user's default key container.
    /// </summary>
    public static string DecryptRSA(this string @this, string keyContainerName)
    {
        var flags = string.IsNullOrEmpty(keyContainerName) ? CspProviderFlags.UseDefaultKeyContainer : CspProviderFlags.NoFlags;
        using (var rsa = new RSACryptoServiceProvider(new CspParameters { KeyContainerName = keyContainerName, Flags = flags }))
            return Encoding.UTF8.GetString(rsa.Decrypt(Convert.FromBase64String(@this), false));
    }
}
