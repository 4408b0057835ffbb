using System;
using System.Security.Cryptography;
using System.Text;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    /// <summary>
    /// Hashes of pass phrases, kept instead of the phrases themselves.
    /// </summary>
    public static partial class SecurityHelper
    {
        /// <summary>
        /// The SHA-256 hash of the text (UTF-8), in Base64; null for null.
        /// </summary>
        public static string ComputeHash(string value)
        {
            if (value == null)
            {
                return null;
            }

            using (var sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(value)));
            }
        }
    }
}
