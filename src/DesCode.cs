using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// DES encryption of the saved values: Base64 text of DES-CBC with PKCS7 padding, the 8-byte key
/// also serving as the IV.
/// </summary>
public static class DesCode
{
    public static string EncryptDES(string encryptString, string encryptKey)
    {
        byte[] key = Encoding.UTF8.GetBytes(encryptKey.Substring(0, 8));
        byte[] input = Encoding.UTF8.GetBytes(encryptString);
        using (DES des = DES.Create())
        {
            return Convert.ToBase64String(des.CreateEncryptor(key, key).TransformFinalBlock(input, 0, input.Length));
        }
    }

    public static string DecryptDES(string decryptString, string decryptKey)
    {
        byte[] key = Encoding.UTF8.GetBytes(decryptKey.Substring(0, 8));
        byte[] input = Convert.FromBase64String(decryptString);
        using (DES des = DES.Create())
        {
            return Encoding.UTF8.GetString(des.CreateDecryptor(key, key).TransformFinalBlock(input, 0, input.Length));
        }
    }
}
