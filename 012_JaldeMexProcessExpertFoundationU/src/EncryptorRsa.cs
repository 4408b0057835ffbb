using System;
using System.Runtime.InteropServices;
using System.Security;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    /// <summary>
    /// Moves passwords between plain strings and SecureStrings (kept encrypted in memory), as the
    /// session password stores and the password dialogs hold them.
    /// </summary>
    public static class EncryptorRsa
    {
        public static SecureString StringToSecureString(string value)
        {
            var secure = new SecureString();
            foreach (char c in value ?? string.Empty)
            {
                secure.AppendChar(c);
            }

            secure.MakeReadOnly();
            return secure;
        }

        public static string SecureStringToString(SecureString value)
        {
            if (value == null)
            {
                return null;
            }

            IntPtr pointer = Marshal.SecureStringToGlobalAllocUnicode(value);
            try
            {
                return Marshal.PtrToStringUni(pointer);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(pointer);
            }
        }
    }
}
