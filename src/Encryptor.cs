/*
 * Turns strings into Base64 DES ciphertext and back, using the secret of whichever Encryptor ran
 * Awake last. When encrypt is off, both methods return their input unchanged.
 */
using System.Security.Cryptography;
using System;
using System.Text;
using UnityEngine;

/// <summary>
/// 加密器
/// </summary>
public class Encryptor : MonoBehaviour
{
    /// <summary>
    /// Awake sets this field, and Encrypt and Decrypt read it, so an Encryptor must have woken
    /// before either is called.
    /// </summary>
    private static Encryptor instance;
    public bool encrypt;

    // must be 8 bytes
    public string secret = "CHANGEME";

    private void Awake()
    {
        instance = this;
    }

    public static Encryptor GetInstance()
    {
        return instance;
    }

    public static string Encrypt(string toEncrypt)
    {
        if (instance.encrypt == false)
        {
            return toEncrypt;
        }

        // add device id to prevent hackers from 
        // replacing the file with one with the
        // same string and geting an easy 10M coins
        toEncrypt += SystemInfo.deviceUniqueIdentifier;

        // DES takes an 8-byte key, so secret must encode to exactly 8 UTF-8 bytes, and any
        // non-ASCII character uses more than one.
        byte[] keyArray = Encoding.UTF8.GetBytes(instance.secret);
        byte[] toEncryptArray = Encoding.UTF8.GetBytes(toEncrypt);
        byte[] resultArray = null;

        var des = new DESCryptoServiceProvider();
        des.Key = keyArray;
        // Mode and padding must match Decrypt's, or decryption fails.
        des.Mode = CipherMode.ECB;
        des.Padding = PaddingMode.PKCS7;

        var cTransform = des.CreateEncryptor();
        resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }

    public static string Decrypt(string toDecrypt)
    {
        if (instance.encrypt == false)
        {
            return toDecrypt;
        }

        byte[] keyArray = Encoding.UTF8.GetBytes(instance.secret);
        byte[] toEncryptArray = Convert.FromBase64String(toDecrypt);
        byte[] resultArray = null;

        var des = new DESCryptoServiceProvider();
        des.Key = keyArray;
        des.Mode = CipherMode.ECB;
        des.Padding = PaddingMode.PKCS7;

        var cTransform = des.CreateDecryptor();
        resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

        // Replace removes every occurrence of the device id, including one that was already part
        // of the original text.
        string decryptedString = Encoding.UTF8.GetString(resultArray, 0, resultArray.Length);

        // remove the device id
        return (decryptedString.Replace(SystemInfo.deviceUniqueIdentifier, string.Empty));
    }
}
