// Stored routines of a database: a class's method ("System.ImportHardwareMappingCsv", "ImportCSV")
// is the PostgreSQL function system_importhardwaremappingcsv.importcsv of the current database.
using System;
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.Data.Naming;

namespace JaldeMex.ProcessExpert.Data
{
    public partial class Context
    {
        /// <summary>
        /// Calls the stored routine <paramref name="method"/> of <paramref name="className"/> with the
        /// arguments as parameters; its answer as T (default(T) for none). A routine the database
        /// lacks throws.
        /// </summary>
        public T Call<T>(string className, string method, params object[] args)
        {
            args = args ?? new object[0];
            this.Flush();
            string sql = "SELECT " + SqlNames.Fold(className) + "." + SqlNames.Fold(method) + "(" + string.Join(", ", args.Select((a, i) => "@p" + i.ToString(CultureInfo.InvariantCulture))) + ")";
            var rows = this.StoreFor(this.Database).Query(sql, args);
            if (rows.Count == 0 || rows[0][0] == null || rows[0][0] is DBNull)
            {
                return default(T);
            }

            return (T)Convert.ChangeType(rows[0][0], typeof(T), CultureInfo.InvariantCulture);
        }
    }
}
