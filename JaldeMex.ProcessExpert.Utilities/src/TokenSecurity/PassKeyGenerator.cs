// Keeps what the console stores about its logged-on user (token, user details) encrypted, each
// value with a pass key of its own held in the user's credential store under the value's name.
using System;
using System.Security.Cryptography;
using CredentialManagement;

namespace JaldeMex.ProcessExpert.Utilities.TokenSecurity
{
    public static class PassKeyGenerator
    {
        /// <summary>
        /// The pass key stored under the name; a new random one is stored when there is none.
        /// </summary>
        public static string GetPassKey(string name)
        {
            var credential = new Credential { Target = name, PersistanceType = PersistanceType.LocalComputer };
            if (credential.Load() && !string.IsNullOrEmpty(credential.Password))
            {
                return credential.Password;
            }

            var bytes = new byte[32];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(bytes);
            }

            credential.Username = name;
            credential.Password = Convert.ToBase64String(bytes);
            credential.Save();
            return credential.Password;
        }

        public static void DeleteCredentials(string name)
        {
            new Credential { Target = name }.Delete();
        }
    }

    public static class Crypto
    {
        public static string Encrypt(string plaintext, string keyName)
        {
            return FoundationUtils.Crypto.Encrypt(plaintext ?? string.Empty, PassKeyGenerator.GetPassKey(keyName), true);
        }

        /// <summary>
        /// The plain text, or null when it can't be decrypted (its key is gone, say).
        /// </summary>
        public static string Decrypt(string cipherText, string keyName)
        {
            try
            {
                return FoundationUtils.Crypto.Decrypt(cipherText, PassKeyGenerator.GetPassKey(keyName), true);
            }
            catch (Exception ex) when (ex is CryptographicException || ex is FormatException)
            {
                return null;
            }
        }
    }
}
