// Store: one PostgreSQL database of a context, its connection and open transaction, and the
// tables made for the classes it holds.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JaldeMex.ProcessExpert.Data.ObjectModel;
using JaldeMex.ProcessExpert.Data.Serialization;
using Npgsql;

namespace JaldeMex.ProcessExpert.Data
{
    /// <summary>
    /// Store keeps one connection and one transaction, both opened lazily by Command; every Query,
    /// Run, Execute, Insert, Update and Delete then runs inside that transaction until Commit or
    /// Rollback ends it, and the next command begins a fresh one on the same connection.
    /// EnsureDatabase, EnsureTable and NextKey open short connections of their own, so their work
    /// commits apart from that transaction.
    /// </summary>
    internal sealed class Store : IDisposable
    {
        /// <summary>
        /// Keys are drawn from the sequence this many at a time; NextKey serves them from the queue
        /// and goes back to the database only when the queue is empty.
        /// </summary>
        private const int KeyBlock = 32;
        /// <summary>
        /// These caches are process-wide and shared by every Store. An entry means the table or
        /// database was already checked and brought up to date, so later calls skip the catalog
        /// queries. Table keys have the form "server|database|schema.table" (see TableKey) and
        /// database keys "server|database"; only DropDatabase removes entries.
        /// </summary>
        private static readonly ConcurrentDictionary<string, bool> KnownTables = new ConcurrentDictionary<string, bool>();
        private static readonly ConcurrentDictionary<string, bool> KnownDatabases = new ConcurrentDictionary<string, bool>();
        private readonly string connectionString;
        private readonly string serverConnectionString;
        private readonly string database;
        private readonly long keyStart;
        /// <summary>
        /// Sequence values already drawn but not yet handed out by NextKey.
        /// </summary>
        private readonly Queue<long> keys = new Queue<long>();
        /// <summary>
        /// Both stay null until Command first needs them; Commit, Rollback and Dispose set them
        /// back to null.
        /// </summary>
        private NpgsqlConnection connection;
        private NpgsqlTransaction transaction;

        public Store(string serverConnectionString, string database, long keyStart)
        {
            this.serverConnectionString = serverConnectionString;
            this.database = database;
            this.keyStart = keyStart;
            // This is the server string with its database replaced, and it is used for every
            // connection to this store's own database.
            this.connectionString = WithDatabase(serverConnectionString, database);
        }

        public string Name
        {
            get { return this.database; }
        }

        /// <summary>
        /// Returns a copy of the given string pointing at another database; EnsureDatabase and
        /// DropDatabase use it with "postgres" to reach a database that exists before theirs does.
        /// </summary>
        public static string WithDatabase(string connectionString, string database)
        {
            // The layer runs its own transactions: a connection never joins an ambient one.
            var builder = new NpgsqlConnectionStringBuilder(connectionString) { Database = database, Enlist = false };
            return builder.ConnectionString;
        }

        /// <summary>
        /// Creates the database when missing, with the key sequence and the root table.
        /// </summary>
        public static void EnsureDatabase(string serverConnectionString, string database, long keyStart)
        {
            // A hit means this process already ran the whole setup below, so no connection is
            // opened.
            if (KnownDatabases.ContainsKey(serverConnectionString + "|" + database))
            {
                return;
            }

            // The target database may not exist yet, so the check and the CREATE DATABASE go
            // through the "postgres" database.
            using (var admin = new NpgsqlConnection(WithDatabase(serverConnectionString, "postgres")))
            {
                admin.Open();
                bool exists;
                using (var command = new NpgsqlCommand("SELECT 1 FROM pg_database WHERE datname = @p0", admin))
                {
                    command.Parameters.AddWithValue("p0", database);
                    // ExecuteScalar yields null when no row matches, so a non-null result means
                    // the database is there.
                    exists = command.ExecuteScalar() != null;
                }

                if (!exists)
                {
                    // Another process may create the same database between the check and this
                    // statement. Its duplicate-database (42P04) or unique-violation (23505) error
                    // is caught and ignored, which leaves the same result as if this call had
                    // created the database.
                    try
                    {
                        using (var command = new NpgsqlCommand("CREATE DATABASE \"" + database + "\"", admin))
                        {
                            command.ExecuteNonQuery();
                        }
                    }
                    catch (PostgresException e) when (e.SqlState == "42P04" || e.SqlState == "23505")
                    {
                    }
                }
            }

            using (var connection = new NpgsqlConnection(WithDatabase(serverConnectionString, database)))
            {
                connection.Open();
                // Every statement uses IF NOT EXISTS, so running this on each process's first use
                // is harmless. The sequence's START applies only when the sequence is first made,
                // so keyStart does not change an existing database. The entity table is the root
                // that class tables inherit from, directly or through their parents.
                Ddl(
                    connection,
                    "CREATE EXTENSION IF NOT EXISTS citext;" +
                    "CREATE SCHEMA IF NOT EXISTS jaldemex_processexpert_data;" +
                    "CREATE SEQUENCE IF NOT EXISTS jaldemex_processexpert_data.keys START " + keyStart + " MINVALUE 1;" +
                    "CREATE TABLE IF NOT EXISTS jaldemex_processexpert_data.entity (id bigint PRIMARY KEY, class text NOT NULL);" +
                    "CREATE TABLE IF NOT EXISTS jaldemex_processexpert_data.settings (name text PRIMARY KEY, value text);");
                // This batch runs in its own Ddl transaction, after the schema, sequence and
                // tables exist, and under the same advisory lock.
                Ddl(connection, ImportRoutines.Sql);

                // Connections opened before citext existed would not know it.
                connection.ReloadTypes();
            }

            // The database is recorded only after every step above has succeeded; if any step
            // throws, the next call repeats the whole setup.
            KnownDatabases[serverConnectionString + "|" + database] = true;
        }

        public static void DropDatabase(string serverConnectionString, string database)
        {
            // Pooled idle connections of this process would keep the database in use, so the pools
            // are cleared before the drop.
            NpgsqlConnection.ClearAllPools();
            using (var admin = new NpgsqlConnection(WithDatabase(serverConnectionString, "postgres")))
            {
                admin.Open();
                // The role's own connections only: DROP DATABASE ends the autovacuum workers itself, and a non-superuser may not.
                using (var command = new NpgsqlCommand("SELECT pg_terminate_backend(pid) FROM pg_stat_activity WHERE datname = @p0 AND pid <> pg_backend_pid() AND usename = current_user", admin))
                {
                    command.Parameters.AddWithValue("p0", database);
                    command.ExecuteNonQuery();
                }

                using (var command = new NpgsqlCommand("DROP DATABASE IF EXISTS \"" + database + "\"", admin))
                {
                    command.ExecuteNonQuery();
                }
            }

            bool ignored;
            KnownDatabases.TryRemove(serverConnectionString + "|" + database, out ignored);
            // The trailing "|" keeps a database whose name merely starts with this one (for
            // example "db2" when dropping "db") from losing its cached tables. Forgetting these
            // entries makes a later EnsureDatabase or EnsureTable build everything again.
            foreach (var key in KnownTables.Keys.Where(k => k.StartsWith(serverConnectionString + "|" + database + "|", StringComparison.Ordinal)).ToList())
            {
                KnownTables.TryRemove(key, out ignored);
            }
        }

        /// <summary>
        /// When the queue is empty, NextKey makes sure the database exists and draws KeyBlock
        /// values with a single SELECT on a separate connection, outside the store's transaction.
        /// For example, on a fresh sequence started at 1000, with no other session drawing, the
        /// first call queues 1000 to 1031 and returns 1000, and the next 31 calls touch no
        /// database.
        /// </summary>
        public long NextKey()
        {
            if (this.keys.Count == 0)
            {
                EnsureDatabase(this.serverConnectionString, this.database, this.keyStart);
                using (var connection = new NpgsqlConnection(this.connectionString))
                {
                    connection.Open();
                    using (var command = new NpgsqlCommand("SELECT nextval('jaldemex_processexpert_data.keys') FROM generate_series(1, " + KeyBlock + ")", connection))
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            this.keys.Enqueue(reader.GetInt64(0));
                        }
                    }
                }
            }

            return this.keys.Dequeue();
        }

        /// <summary>
        /// A cache hit answers at once. Otherwise the catalog is read through Query, which opens
        /// the store's connection and transaction. A missing table gives false and nothing is
        /// created; an existing one goes through EnsureTable, which adds missing columns and
        /// indexes and caches the table.
        /// </summary>
        public bool HasTable(ClassMap map)
        {
            if (KnownTables.ContainsKey(this.TableKey(map)))
            {
                return true;
            }

            var rows = this.Query(
                "SELECT 1 FROM information_schema.tables WHERE table_schema = @p0 AND table_name = @p1",
                new object[] { map.Schema, map.Table });
            if (rows.Count == 0)
            {
                return false;
            }

            this.EnsureTable(map);
            return true;
        }

        /// <summary>
        /// Creates the class's table (and its ancestors') when missing, and adds missing columns.
        /// </summary>
        public void EnsureTable(ClassMap map)
        {
            if (KnownTables.ContainsKey(this.TableKey(map)))
            {
                return;
            }

            EnsureDatabase(this.serverConnectionString, this.database, this.keyStart);
            // A map without a parent gets no DDL here and is only recorded as known.
            if (map.Parent != null)
            {
                // The parent goes first so that the table named in INHERITS exists and already
                // holds its own columns.
                this.EnsureTable(map.Parent);

                // Only what is missing is changed: DDL on a table that an open transaction of this
                // process has read would wait for it.
                using (var connection = new NpgsqlConnection(this.connectionString))
                {
                    // This connection is separate from this.connection, so the DDL below commits
                    // at once and never rolls back with the store's transaction.
                    connection.Open();
                    var columns = new HashSet<string>();
                    var indexes = new HashSet<string>();
                    // Both catalog queries go in one round trip; NextResult moves the reader from
                    // the column names to the index names.
                    using (var command = new NpgsqlCommand(
                        "SELECT column_name FROM information_schema.columns WHERE table_schema = @s AND table_name = @t;" +
                        "SELECT indexname FROM pg_indexes WHERE schemaname = @s AND tablename = @t;",
                        connection))
                    {
                        command.Parameters.AddWithValue("s", map.Schema);
                        command.Parameters.AddWithValue("t", map.Table);
                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                columns.Add(reader.GetString(0));
                            }

                            reader.NextResult();
                            while (reader.Read())
                            {
                                indexes.Add(reader.GetString(0));
                            }
                        }
                    }

                    var sql = new StringBuilder();
                    // A table created through INHERITS always has at least the parent's columns,
                    // so an empty column set means the table does not exist yet.
                    if (columns.Count == 0)
                    {
                        sql.Append("CREATE SCHEMA IF NOT EXISTS \"").Append(map.Schema).Append("\";");
                        // PostgreSQL does not pass a primary key on to child tables, so it is
                        // declared again here; the id column itself comes from the parent.
                        sql.Append("CREATE TABLE IF NOT EXISTS ").Append(map.QualifiedName).Append(" (PRIMARY KEY (id)) INHERITS (").Append(map.Parent.QualifiedName).Append(");");
                    }

                    // Only own columns that the parent does not already define under the same
                    // SqlName, and that the table lacks, are added; inherited columns arrive
                    // through INHERITS.
                    foreach (var column in map.OwnColumns.Where(c => map.Parent.Columns.All(p => p.SqlName != c.SqlName) && !columns.Contains(c.SqlName)))
                    {
                        sql.Append("ALTER TABLE ").Append(map.QualifiedName).Append(" ADD COLUMN IF NOT EXISTS \"").Append(column.SqlName).Append("\" ").Append(column.SqlType).Append(";");
                    }

                    // Indexes are not inherited: each table indexes the columns marked Indexed it holds.
                    foreach (var column in map.Columns.Where(c => c.Indexed))
                    {
                        // This folded name is what the pg_indexes check compares against, so it
                        // has to match the name PostgreSQL stores.
                        var index = Naming.SqlNames.Fold(map.Table + "_" + column.SqlName + "_ix");
                        if (!indexes.Contains(index))
                        {
                            sql.Append("CREATE INDEX IF NOT EXISTS \"").Append(index).Append("\" ON ")
                                .Append(map.QualifiedName).Append(" (\"").Append(column.SqlName).Append("\");");
                        }
                    }

                    // When nothing is missing, no DDL runs and no advisory lock is taken.
                    if (sql.Length > 0)
                    {
                        Ddl(connection, sql.ToString());
                    }
                }
            }

            KnownTables[this.TableKey(map)] = true;
        }

        /// <summary>
        /// Query reads every result set of a possibly multi-statement command into one list, turns
        /// DBNull into null and drops the column names. It runs in the store's transaction.
        /// </summary>
        public IList<object[]> Query(string sql, object[] parameters)
        {
            var result = new List<object[]>();
            using (var command = this.Command(sql, parameters))
            using (var reader = command.ExecuteReader())
            {
                do
                {
                    while (reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        for (int i = 0; i < row.Length; i++)
                        {
                            if (row[i] is DBNull)
                            {
                                row[i] = null;
                            }
                        }

                        result.Add(row);
                    }
                }
                while (reader.NextResult());
            }

            return result;
        }

        /// <summary>
        /// Run reads only the first result set and keeps the column names. Affected is read after
        /// all rows have been consumed.
        /// </summary>
        public QueryResult Run(string sql, object[] parameters)
        {
            var result = new QueryResult();
            using (var command = this.Command(sql, parameters))
            using (var reader = command.ExecuteReader())
            {
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    result.Names.Add(reader.GetName(i));
                }

                while (reader.Read())
                {
                    var row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    result.Rows.Add(row.Select(v => v is DBNull ? null : v).ToArray());
                }

                result.Affected = reader.RecordsAffected;
            }

            return result;
        }

        /// <returns>The column values written.</returns>
        public object[] Insert(ClassMap map, Entity entity, Context context)
        {
            // The parameters are @p0 for the key, @p1 for the CLR full type name stored in the
            // class column, then @p2 onward in map.Columns order; three columns give @p0 to @p4.
            // The returned array drops the first two values so that it lines up with map.Columns.
            this.EnsureTable(map);
            var columns = map.Columns;
            var sql = "INSERT INTO " + map.QualifiedName + " (id, class" + string.Concat(columns.Select(c => ", \"" + c.SqlName + "\"")) +
                ") VALUES (@p0, @p1" + string.Concat(columns.Select((c, i) => ", @p" + (i + 2))) + ")";
            var values = new List<object> { entity.Key, entity.GetType().FullName };
            values.AddRange(columns.Select(c => Values.ToDb(c, c.Field.GetValue(entity))));
            this.Execute(sql, values.ToArray());
            return values.Skip(2).ToArray();
        }

        /// <returns>The column values written.</returns>
        public object[] Update(ClassMap map, Entity entity, Context context)
        {
            // ONLY limits the UPDATE to the row in this map's own table, leaving child tables
            // alone. The key is @p0 and the columns start at @p1. With no columns, no statement
            // runs.
            this.EnsureTable(map);
            var columns = map.Columns;
            if (columns.Count == 0)
            {
                return new object[0];
            }

            var sql = "UPDATE ONLY " + map.QualifiedName + " SET " +
                string.Join(", ", columns.Select((c, i) => "\"" + c.SqlName + "\" = @p" + (i + 1))) + " WHERE id = @p0";
            var values = new List<object> { entity.Key };
            values.AddRange(columns.Select(c => Values.ToDb(c, c.Field.GetValue(entity))));
            this.Execute(sql, values.ToArray());
            return values.Skip(1).ToArray();
        }

        public void Delete(ClassMap map, long key)
        {
            // There is no ONLY here, so PostgreSQL also deletes rows with this id in tables that
            // inherit from this one.
            this.EnsureTable(map);
            this.Execute("DELETE FROM " + map.QualifiedName + " WHERE id = @p0", new object[] { key });
        }

        /// <summary>
        /// Returns the number of rows affected, counted inside the store's open transaction.
        /// </summary>
        public int Execute(string sql, object[] parameters)
        {
            using (var command = this.Command(sql, parameters))
            {
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Commit does nothing when no command has run since the last Commit or Rollback.
        /// </summary>
        public void Commit()
        {
            if (this.transaction != null)
            {
                this.transaction.Commit();
                this.transaction.Dispose();
                this.transaction = null;
            }
        }

        /// <summary>
        /// Any error from Rollback, for example on a broken connection, is swallowed so that the
        /// transaction is always disposed and cleared.
        /// </summary>
        public void Rollback()
        {
            if (this.transaction != null)
            {
                try
                {
                    this.transaction.Rollback();
                }
                catch (Exception)
                {
                }

                this.transaction.Dispose();
                this.transaction = null;
            }
        }

        public void Dispose()
        {
            // Uncommitted work is rolled back before the connection closes. A second Dispose does
            // nothing because both fields are already null.
            this.Rollback();
            if (this.connection != null)
            {
                this.connection.Dispose();
                this.connection = null;
            }
        }

        /// <summary>
        /// Each batch runs in its own transaction. SET LOCAL caps lock waits at 30 seconds for that
        /// transaction only, and the transaction-scoped advisory lock with a fixed key makes DDL
        /// batches from every process on this database run one at a time; the lock is released at
        /// commit.
        /// </summary>
        private static void Ddl(NpgsqlConnection connection, string sql)
        {
            using (var transaction = connection.BeginTransaction())
            {
                using (var command = new NpgsqlCommand("SET LOCAL lock_timeout = '30s'; SELECT pg_advisory_xact_lock(7742001);" + sql, connection, transaction))
                {
                    command.ExecuteNonQuery();
                }

                transaction.Commit();
            }
        }

        private string TableKey(ClassMap map)
        {
            // The result has the same "server|database|" prefix that DropDatabase uses to find
            // this database's tables.
            return this.serverConnectionString + "|" + this.database + "|" + map.Schema + "." + map.Table;
        }

        private NpgsqlCommand Command(string sql, object[] parameters)
        {
            // On first use the database is ensured before the connection opens, so a store can be
            // created before its database exists.
            if (this.connection == null)
            {
                EnsureDatabase(this.serverConnectionString, this.database, this.keyStart);
                this.connection = new NpgsqlConnection(this.connectionString);
                this.connection.Open();
            }

            if (this.transaction == null)
            {
                this.transaction = this.connection.BeginTransaction();
            }

            Diagnostics.SqlTrace.Report(this.database, sql);
            var command = new NpgsqlCommand(sql, this.connection, this.transaction);
            // Parameters are named p0, p1 and so on by position, so the SQL must refer to them as
            // @p0, @p1 and so on in array order; a null becomes DBNull.
            for (int i = 0; i < parameters.Length; i++)
            {
                // Text goes untyped so that it takes the type of what it meets (citext columns).
                var parameter = parameters[i] is string
                    ? new NpgsqlParameter("p" + i, NpgsqlTypes.NpgsqlDbType.Unknown) { Value = parameters[i] }
                    : new NpgsqlParameter("p" + i, parameters[i] ?? DBNull.Value);
                command.Parameters.Add(parameter);
            }

            return command;
        }
    }

    /// <summary>
    /// Run fills this: Names has one entry per column, Rows holds values with DBNull turned into
    /// null, and Affected is the reader's affected-row count.
    /// </summary>
    internal sealed class QueryResult
    {
        public readonly List<string> Names = new List<string>();
        public readonly List<object[]> Rows = new List<object[]>();
        public int Affected;
    }
}
