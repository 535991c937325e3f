/*
 * Computes the MD5 digest of a string's UTF-8 bytes and returns it as lowercase hexadecimal text.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace Utilities
{
    public class Utils
    {
        public class Crypto
        {
            public static readonly string TAG = "Utils.Crypto";

            public static string MD5Hash(string input)
            {
                string hash = String.Empty;
                using (MD5 md5 = MD5.Create())
                {
                    byte[] hashBytes = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < hashBytes.Length; ++i)
                    {
                        // "x2" gives two lowercase hex digits per byte, so 10 becomes "0a" and the
                        // 16-byte digest yields 32 characters.
                        sb.Append(hashBytes[i].ToString("x2"));
                    }
                    hash = sb.ToString();
                }

                return hash;
            }
        }
    }
}
