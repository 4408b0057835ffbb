// The values a database keeps under a global's name ("^Version": the version of the software that last wrote it).
using System;
using System.Globalization;

namespace JaldeMex.ProcessExpert.Data
{
    public partial class Context
    {
        /// <summary>
        /// Reads the value kept under the global's name (with or without its "^") in the current
        /// database: default(T) when none is kept; a database that can't be opened throws.
        /// </summary>
        public T Evaluate<T>(string global)
        {
            string name = (global ?? string.Empty).TrimStart('^');
            var rows = this.StoreFor(this.Database).Query("SELECT value FROM jaldemex_processexpert_data.settings WHERE name = @p0", new object[] { name });
            if (rows.Count == 0 || rows[0][0] == null)
            {
                return default(T);
            }

            return (T)Convert.ChangeType(rows[0][0], typeof(T), CultureInfo.InvariantCulture);
        }
    }
}
