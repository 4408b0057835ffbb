// Small helpers of the data layer, in the namespaces the callers import.
using System;
using System.Linq;
using System.Security;

namespace JaldeMex.ProcessExpert.Data.Helper
{
    public static class StringHelper
    {
        /// <summary>
        /// A read-only SecureString holding the text (empty for null).
        /// </summary>
        public static SecureString StringToSecureString(this string value)
        {
            var secure = new SecureString();
            foreach (char c in value ?? string.Empty)
            {
                secure.AppendChar(c);
            }

            secure.MakeReadOnly();
            return secure;
        }
    }
}

namespace JaldeMex.ProcessExpert.Data.Naming
{
    /// <summary>
    /// How names of the code become PostgreSQL names: classes give "Schema.Table" with '_' for
    /// '.', unquoted names fold to lower case.
    /// </summary>
    public static class SqlNames
    {
        public static string Sanitize(string name)
        {
            return new string(name.Select(c => char.IsLetterOrDigit(c) || c == '_' ? c : '_').ToArray());
        }

        public static string Fold(string name)
        {
            return Sanitize(name).ToLowerInvariant();
        }

        public static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }
    }
}

namespace JaldeMex.ProcessExpert.Data.Exceptions
{
    /// <summary>
    /// The data layer could not do what was asked (a dismounted database, an unknown reference).
    /// </summary>
    [Serializable]
    public class DataLayerException : Exception
    {
        public DataLayerException()
        {
        }

        public DataLayerException(string message)
            : base(message)
        {
        }

        public DataLayerException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected DataLayerException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}

namespace JaldeMex.ProcessExpert.Data.Diagnostics
{
    /// <summary>
    /// Reports each SQL text the layer sends, with its database, to whoever listens.
    /// </summary>
    public static class SqlTrace
    {
        public static event Action<string, string> Statement;

        internal static void Report(string database, string sql)
        {
            var handler = Statement;
            if (handler != null)
            {
                handler(database, sql);
            }
        }
    }
}
