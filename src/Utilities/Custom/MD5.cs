namespace Utilities.Custom
{
    public static class MD5
    {
        /// <summary>
        /// The MD5 hash of the text as 32 lowercase hex characters.
        /// </summary>
        public static string GetMd5String(string input)
        {
            return global::Utilities.Utils.Crypto.MD5Hash(input);
        }
    }
}
