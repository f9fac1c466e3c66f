using System;
using System.Configuration;
using System.Web;
using System.Security.Cryptography;
using System.Text;


namespace Website.MonitorDataService
{
    /// <summary>
    /// Symmetric string encryption using a key fixed in code. Decrypt undoes Encrypt only while
    /// both use the same key text, mode and padding.
    /// </summary>
    public class Encryption
    {
            
            //Key for encryption/decryption
            private const string EncryptionString = "ENCRYPTION_KEY_PLACEHOLDER";

            //Method for encrypting the strings
            public static string Encrypt(string toEncrypt)
            {
                System.Byte[] keyArray;
                System.Byte[] encryptArray = UTF8Encoding.UTF8.GetBytes(toEncrypt);

                AppSettingsReader appSettingsReader = new AppSettingsReader();
                
                string key = EncryptionString;
                
                //if hashing was used get the hash code with regards to your key
                var hashmd5 = new MD5CryptoServiceProvider();
                // The 16-byte MD5 hash of the key text becomes the TripleDES key, which makes it
                // two-key TripleDES.
                keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(key));

                //set the secret key for the tripleDES algorithm
                var tdes = new TripleDESCryptoServiceProvider();
                tdes.Key = keyArray;
                //mode of operation. there are other 4 modes. 
                //We choose ECB(Electronic code Book)
                tdes.Mode = CipherMode.ECB;

                //padding mode(if any extra byte added)
                tdes.Padding = PaddingMode.PKCS7;

                // PKCS7 always adds padding up to the 8-byte block size. For example, 5 bytes
                // become 8 and 8 bytes become 16, and 16 bytes turn into 24 Base64 characters.
                ICryptoTransform cTransform = tdes.CreateEncryptor();
                //transform the specified region of bytes array to resultArray
                var resultArray = cTransform.TransformFinalBlock(encryptArray, 0, encryptArray.Length);

                //return the encrypted data into unreadable string format
                return Convert.ToBase64String(resultArray, 0, resultArray.Length);
            }
            //Method for decrypting the strings
            public static string Decrypt(string toDecrypt)
            {
                System.Byte[] keyArray;
                // Input that is not Base64 throws FormatException here.
                System.Byte[] DecryptArray = Convert.FromBase64String(toDecrypt);

                AppSettingsReader appSettingsReader = new AppSettingsReader();

                string key = EncryptionString;


                //if hashing was used get the hash code with regards to your key
                var hashmd5 = new MD5CryptoServiceProvider();
                keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(key));


                //set the secret key for the tripleDES algorithm
                var tdes = new TripleDESCryptoServiceProvider();
                tdes.Key = keyArray;
                //mode of operation. there are other 4 modes.
                //We choose ECB(Electronic code Book)

                tdes.Mode = CipherMode.ECB;
                //padding mode(if any extra byte added)
                tdes.Padding = PaddingMode.PKCS7;


                ICryptoTransform cTransform = tdes.CreateDecryptor();
                // A different key or altered data usually fails the padding check and throws
                // CryptographicException.
                byte[] resultArray = cTransform.TransformFinalBlock(DecryptArray, 0, DecryptArray.Length);
                //return the Clear decrypted TEXT
                return UTF8Encoding.UTF8.GetString(resultArray);
        }
    }
}
