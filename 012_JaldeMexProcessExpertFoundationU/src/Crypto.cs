/*
 * Encrypts and decrypts strings with Rijndael in CBC mode, producing and accepting Base64 text.
 * The key is derived from a caller passphrase and a salt through Rfc2898DeriveBytes, and the
 * initialization vector is the fixed InitVector constant. The three-argument overloads choose the
 * salt: either the SaltValue constant, or a random value kept in the Windows credential store
 * under CredentialsTargetName. The first dynamic-salt Encrypt creates that stored value, and
 * Decrypt only reads it. Both paths delegate to the six-argument overloads, so these constants fix
 * the ciphertext format and must be the same on both sides.
 */
using CredentialManagement;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    /// <summary>
    /// Provides encryption and decryption capability
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed. Suppression is OK here.")]
    public static class Crypto
    {
        /// <summary>
        /// Both directions convert this to ASCII bytes and use it as the CBC initialization vector.
        /// With Rijndael's default 128-bit block it must yield exactly 16 bytes, or CreateEncryptor
        /// and CreateDecryptor reject it.
        /// </summary>
        private const string InitVector = "@1B2c3D4e5F6g7H8";
        /// <summary>
        /// Salt for the static path. Rfc2898DeriveBytes requires at least 8 salt bytes. Changing
        /// this value changes every derived key, so text encrypted before the change no longer
        /// decrypts.
        /// </summary>
        private const string SaltValue = "SALT_VALUE_PLACEHOLDER";

        /// <summary>
        /// Defines the number of iterations used to generate the password. One or two iterations should be enough.
        /// </summary>
        public const int PasswordIterations = 2;

        /// <summary>
        /// Defines the key size used to identify the encryption strength (256 bit uses the strongest of three standard values)
        /// </summary>
        public const int KeySize = 256;
        /// <summary>
        /// Credential target under which the dynamic salt is stored and looked up. Encrypt and
        /// Decrypt must use the same target. Under a new name no salt would be found, Encrypt would
        /// generate a fresh one, and earlier dynamic-salt ciphertext would no longer decrypt.
        /// </summary>
        private const string CredentialsTargetName = "HDCS_Salt";

        /// <summary>
        /// Generates the random string.
        /// It is an internal method for GenerateSalt function. It converts a random file name into an alphanumeric format string.
        /// </summary>
        /// <returns>Returns random alphanumeric string.</returns>
        private static string GetRandomString()
        {
            // GetRandomFileName yields a random name in 8.3 form: eight characters, a dot and
            // three more. Removing the dot leaves 11 lowercase letters and digits, which encode to
            // 11 ASCII salt bytes, above the 8-byte minimum.
            string path = System.IO.Path.GetRandomFileName();
            path = path.Replace(".", "");
            return path;
        }

        /// <summary>
        /// Gets the SaltValue by Target Name.
        /// </summary>
        /// <param name="target">The target name.</param>
        /// <returns>SaltValue string.</returns>
        private static string GetSaltbyTargetName(string target)
        {
            // Load reads the stored credential for the target. When none exists the method returns
            // null; Encrypt takes that as the signal to create a salt, and Decrypt passes it on
            // unchanged.
            var cred = new Credential { Target = target };
            bool exists = cred.Load();
            if (exists) return cred.Password;
            return null;
        }

        /// <summary>
        /// Creates the credentials required for generating random salt.
        /// </summary>
        /// <param name="target">The target name.</param>
        /// <param name="username">Username of the current session.</param>
        /// <param name="password">Password to be set.</param>
        private static void CreateCredentials(string target, string username, string password)
        {
            // The salt is stored as the credential's password. LocalComputer persistence keeps it
            // for this user across logon sessions on this machine, so ciphertext made with the
            // dynamic salt decrypts only where this credential exists.
            var cred = new Credential
            {
                Target = target,
                PersistanceType = PersistanceType.LocalComputer,
                Username = username,
                Password = password,
            };
            cred.Save();
        }

        /// <summary>
        /// Encrypts the given plaintext using Rijndeal symmetric key algorithm.
        /// </summary>
        /// <param name="plaintext">Specifies the text to be encrypted.</param>
        /// <param name="passphrase">Specifies the key for encryption.</param>
        /// <param name="useDynamicSalt">Specifies whether to use random salt or static salt for encryption.</param>
        /// <returns>Returns the encrypted text.</returns>
        public static string Encrypt(string plaintext, string passphrase, bool useDynamicSalt = false)
        {
            string cryptText = string.Empty;
            // Dynamic path: read the stored salt, or generate and save a random one on first use,
            // so later calls for this user on this machine reuse the same value.
            if (useDynamicSalt)
            {
                var target = CredentialsTargetName; // Target is name of the credential and is local to the users.
                var saltValue = GetSaltbyTargetName(target);

                // Null means no credential was found. The new salt must be saved before
                // encrypting, because Decrypt can only recover it from the store.
                if (saltValue == null)
                {
                    saltValue = GetRandomString();
                    // The username only labels the credential; the salt itself is held in the
                    // password field.
                    string username = "PES_USER_" + Environment.UserName;
                    CreateCredentials(target, username, saltValue);
                }

                // This call should be made only after generating new salt and creating credentials.
                cryptText = Encrypt(plaintext, passphrase, saltValue, PasswordIterations, InitVector, KeySize);
            }
            else
            {
                // Static path: every caller shares the SaltValue constant, so the same passphrase
                // always derives the same key.
                cryptText = Encrypt(plaintext, passphrase, SaltValue, PasswordIterations, InitVector, KeySize);
            }

            return cryptText;
        }

        /// <summary>
        /// Encrypts the given plaintext using Rijndeal symmetric key algorithm.
        /// </summary>
        /// <param name="plaintext">Specifies the text to be encrypted.</param>
        /// <param name="passphrase">Specifies the key for encryption.</param>
        /// <param name="saltValue">Specifies the salt to be used.</param>
        /// <param name="passwordIterations">Specifies the number of iterations.</param>
        /// <param name="initVector">Specifies the initial vector.</param>
        /// <param name="keySize">Specifies the key-strength.</param>
        /// <returns>Returns the encrypted text.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("PESRules.PESStyleRules", "SE4000:MaxMethodParameters", Justification = "Reviewed. Suppression is OK here.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed. Suppression is OK here.")]
        public static string Encrypt(string plaintext, string passphrase, string saltValue, int passwordIterations, string initVector, int keySize)
        {
            // Convert strings into byte arrays.
            // Let us assume that strings only contain ASCII codes.
            // If strings include Unicode characters, use Unicode, UTF7, or UTF8 encoding.
            byte[] initVectorBytes = Encoding.ASCII.GetBytes(initVector);
            // Encoding.ASCII turns each non-ASCII character into a question mark, so two salts
            // that differ only there derive the same key. Rfc2898DeriveBytes throws
            // ArgumentException for a salt shorter than 8 bytes. The key is keySize / 8 bytes,
            // which is 32 for the default 256. PKCS7 padding, the RijndaelManaged default, rounds
            // the plaintext up to whole 16-byte blocks and always adds at least one byte. So 5
            // UTF-8 bytes become 16 cipher bytes and 24 Base64 characters, while 16 bytes become
            // 32 and 44. FlushFinalBlock writes that padded last block before ToArray reads the
            // stream.
            byte[] saltValueBytes = Encoding.ASCII.GetBytes(saltValue);

            // Convert our plaintext into a byte array.
            // Let us assume that plaintext contains UTF8-encoded characters.
            byte[] plainTextBytes = Encoding.UTF8.GetBytes(plaintext);

            // First, we must create a password, from which the key will be derived.
            // This password will be generated from the specified passphrase and salt value.
            Rfc2898DeriveBytes password = new Rfc2898DeriveBytes(passphrase, saltValueBytes, passwordIterations);

            // Use the password to generate pseudo-random bytes for the encryption key.
            var keyBytes = password.GetBytes(  keySize / 8);

            // Create uninitialized Rijdael encryption object.
            RijndaelManaged symmetricKey = new RijndaelManaged { Mode = CipherMode.CBC };

            // Generate encryptor from the existing key bytes and initialization vector.
            // Key size will be defined based on the number of the key bytes.
            ICryptoTransform encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes);

            // Cipher text will be outputted as a string.
            string cipherText = string.Empty;

            // Define memory stream which will be used to hold encrypted data.
            using (MemoryStream memoryStream = new MemoryStream())
            {
                // Define cryptographic stream used for encryption.
                using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                {
                    // Start encrypting data.
                    cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);

                    // Finish encrypting.
                    cryptoStream.FlushFinalBlock();

                    // Convert our encrypted data from a memory stream into a byte array.
                    byte[] cipherTextBytes = memoryStream.ToArray();

                    // Convert encrypted data into a base64-encoded string.
                    cipherText = Convert.ToBase64String(cipherTextBytes);
                }
            }

            // Return encrypted string.
            return cipherText;
        }

        /// <summary>
        /// Decrypts specified ciphertext using Rijndeal symmetric key algorithm.
        /// </summary>
        /// <param name="cipherText">The encrypted string.</param>
        /// <param name="passphrase">Specifies the key for decryption.</param>
        /// <param name="useDynamicSalt">Specifies if random salt should be used for decryption.</param>        
        /// <returns>Returns the decrypted text.</returns>
        public static string Decrypt(string cipherText, string passphrase, bool useDynamicSalt = false)
        {
            string plainText = null;

            // The dynamic salt is only read here, never created. This path works only after a
            // dynamic-salt Encrypt has stored the credential for this user on this machine. With
            // no credential the salt is null, and converting it to bytes throws
            // ArgumentNullException.
            if (useDynamicSalt)
            {
                var target = CredentialsTargetName; // Target is name of the credential and is local to the users.
                var saltValue = GetSaltbyTargetName(target);

                plainText = Decrypt(cipherText, passphrase, saltValue, PasswordIterations, InitVector, KeySize);
            }
            else
            {
                // Static path: the ciphertext must also have been made on the static path, since
                // each salt derives a different key.
                plainText = Decrypt(cipherText, passphrase, SaltValue, PasswordIterations, InitVector, KeySize);
            }

            return plainText;
        }

        /// <summary>
        /// Decrypts specified ciphertext using Rijndeal symmetric key algorithm.
        /// </summary>
        /// <param name="cipherText">The encrypted string.</param>
        /// <param name="passphrase">Specifies the key for decryption.</param>
        /// <param name="saltValue">Specifies the salt to be used.</param>
        /// <param name="passwordIterations">Specifies the number of iterations.</param>
        /// <param name="initVector">Specifies the initial vector.</param>
        /// <param name="keySize">Specifies the key-strength.</param>
        /// <returns>Returns the decrypted text.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("PESRules.PESStyleRules", "SE4000:MaxMethodParameters", Justification = "Reviewed. Suppression is OK here.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed. Suppression is OK here.")]
        public static string Decrypt(string cipherText, string passphrase, string saltValue, int passwordIterations, string initVector, int keySize)
        {
            // Convert strings defining encryption key characteristics into byte arrays.
            // Let us assume that strings only contain ASCII codes.
            // If strings include Unicode characters, use Unicode, UTF7, or UTF8 encoding.
            byte[] initVectorBytes = Encoding.ASCII.GetBytes(initVector);
            // The key is rebuilt rather than stored, so the passphrase, salt, iterations, IV and
            // key size must all equal what Encrypt used. FromBase64String throws FormatException
            // for text that is not Base64.
            byte[] saltValueBytes = Encoding.ASCII.GetBytes(saltValue);

            // Convert our ciphertext into a byte array.
            byte[] cipherTextBytes = Convert.FromBase64String(cipherText);

            // First, we must create a password, from which the key will be derived.
            // This password will be generated from the specified passphrase and salt value.
            Rfc2898DeriveBytes password = new Rfc2898DeriveBytes(passphrase, saltValueBytes, passwordIterations);

            // Use the password to generate pseudo-random bytes for the encryption key.
            var keyBytes = password.GetBytes(  keySize / 8);

            // Create uninitialized Rijndael encryption object.
            RijndaelManaged symmetricKey = new RijndaelManaged();

            // It is reasonable to set encryption mode to Cipher Block Chaining
            // (CBC). Use default options for other symmetric key parameters.
            symmetricKey.Mode = CipherMode.CBC;

            // Generate decryptor from the existing key bytes and initialization
            // vector. Key size will be defined based on the number of the key
            // bytes.
            ICryptoTransform decryptor = symmetricKey.CreateDecryptor(keyBytes, initVectorBytes);

            // Define memory stream which will be used to hold encrypted data.
            string plainText = null;
            // With a mismatched key, the padding check on the last block normally fails and
            // CryptographicException is thrown. Occasionally the wrong padding still looks valid
            // and garbled text comes back. The UTF-8 decoding matches the encoding Encrypt applied
            // to the plaintext.
            using (MemoryStream memoryStream = new MemoryStream(cipherTextBytes))
            {
                // Define cryptographic stream used for decryption.
                using (CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                {
                    // Since at this point we don't know what the size of decrypted
                    // data will be,
                    // allocate the buffer long enough to hold ciphertext; plaintext
                    // is never
                    // longer than ciphertext.
                    byte[] plainTextBytes = new byte[cipherTextBytes.Length];

                    // Start decrypting.
                    int decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);

                    // Convert decrypted data into a string.
                    // Let us assume that the original plaintext string was UTF8-encoded.
                    plainText = Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
                }
            }

            // Return decrypted string.
            return plainText;
        }
    }
}
