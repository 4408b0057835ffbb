// Context: the data provider of one system (database), over PostgreSQL through Npgsql.
//
//   var context = new Context("Host=127.0.0.1;Port=5432;Username=pe;Password=secret", "SYS1");
//
// The connection string is Npgsql's, without Database (the layer sets it). A system "SYS1" is the
// PostgreSQL database "pe_sys1" (DatabasePrefix + the name in lower case, other characters '_');
// classes marked [Persistible(Global = true)] live in the global database "pe_global", which a
// context with a null, empty or "GLOBAL" name uses for everything. Databases and tables are
// created when first used (CreateDatabase/DeleteDatabase do it explicitly).
// A context works in one transaction per database until Commit or Rollback; new, modified and
// evicted entities are written before each query and at Commit (Commit also writes an entity whose
// list member was changed in place since it was read or written). Context.Current (thread-bound,
// else CurrentResolver) is the context new entities join and references open through.
// Hooks for the host: Committing (as each commit starts), CommittedChanges (after each commit),
// EntityNotFound (the exception Open throws for a missing key), OwnerResolver/OwnerId and LockChanged (locks, see Locking.cs),
// DataDirectory (root of Directory(database)). Keys are bigint from a sequence per database, each
// system's in a block of its own, so a key names one entity across databases.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using JaldeMex.ProcessExpert.Data.Locking;
using JaldeMex.ProcessExpert.Data.Notification;
using JaldeMex.ProcessExpert.Data.ObjectModel;
using JaldeMex.ProcessExpert.Data.Query;
using JaldeMex.ProcessExpert.Data.Serialization;
using JaldeMex.ProcessExpert.Data.Sql;
using Npgsql;

namespace JaldeMex.ProcessExpert.Data
{
    public interface IDataProvider
    {
        string Database { get; set; }

        T Open<T>(long key) where T : class;

        IEntity Open(Type type, long key);

        IList<T> All<T>() where T : class;

        IList<T> Where<T>(string condition, params object[] args) where T : class;

        T First<T>(string condition, params object[] args) where T : class;

        T First<T>() where T : class;

        bool Any<T>(string condition, params object[] args) where T : class;

        bool Any<T>() where T : class;

        bool Exists(Type type, long key);

        long Count<T>(string condition, params object[] args) where T : class;

        void Commit();

        void Rollback();

        void Clear();

        string Directory(string database);

        void CreateDatabase(string path, string name, string nameSpace, string packages, string globals);

        void DeleteDatabase(string name);
    }

    public partial class Context : IDataProvider, IDisposable
    {
        public const string GlobalName = "GLOBAL";

        [ThreadStatic]
        private static Context current;

        private static readonly HashSet<string> Dismounted = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        private readonly Dictionary<long, Entity> identity = new Dictionary<long, Entity>();
        private readonly List<Entity> pending = new List<Entity>();
        private readonly Dictionary<Entity, EntityChange> changes = new Dictionary<Entity, EntityChange>();
        private readonly Dictionary<Entity, object[]> checkpoint = new Dictionary<Entity, object[]>();
        private readonly Dictionary<string, Store> stores = new Dictionary<string, Store>(StringComparer.OrdinalIgnoreCase);
        private readonly string connectionString;
        private string database;
        private bool flushing;

        static Context()
        {
            DatabasePrefix = "pe_";
            DataDirectory = Path.Combine(Path.GetTempPath(), "ProcessExpertData");
        }

        /// <param name="connectionString">Npgsql's connection string, without Database.</param>
        /// <param name="database">The system's name; null, empty or GLOBAL for the global one.</param>
        public Context(string connectionString, string database)
        {
            this.connectionString = connectionString;
            server = connectionString ?? server;
            this.Database = string.IsNullOrEmpty(database) || string.Equals(database, GlobalName, StringComparison.OrdinalIgnoreCase) ? GlobalName : database;
            this.Id = Guid.NewGuid().ToString();
        }

        /// <summary>Prefix of the PostgreSQL database names.</summary>
        public static string DatabasePrefix { get; set; }

        /// <summary>Folder under which Directory(database) gives each database's files.</summary>
        public static string DataDirectory { get; set; }

        /// <summary>Gives the current context when none is bound to the thread.</summary>
        public static Func<Context> CurrentResolver { get; set; }

        /// <summary>
        /// Gives a copy that no context loaded (a client's copy) the entities of the keys its
        /// references hold: called with the copy, the entities' type and their keys.
        /// </summary>
        public static Func<Entity, Type, IList<long>, IEnumerable<object>> CopyLoader { get; set; }

        /// <summary>Called as each commit starts, before it writes: the host publishes the changes it holds.</summary>
        public static Action<Context> Committing { get; set; }

        /// <summary>Raised after each commit with the changes it wrote.</summary>
        public static event EventHandler<CommittedEventArgs> CommittedChanges;

        public static Context Current
        {
            get { return current ?? (CurrentResolver == null ? null : CurrentResolver()); }
            set { current = value; }
        }

        public string Database
        {
            get { return this.database; }
            set
            {
                // what is pending was made in the database used so far: write it there first
                this.Flush();
                this.database = string.IsNullOrEmpty(value) || string.Equals(value, GlobalName, StringComparison.OrdinalIgnoreCase) ? GlobalName : value;
            }
        }

        public string Id { get; private set; }

        public string ConnectionString
        {
            get { return this.connectionString; }
        }

        internal bool IsGlobal
        {
            get { return this.Database == GlobalName; }
        }

        public static void DismountDatabase(string name)
        {
            lock (Dismounted)
            {
                Dismounted.Add(name);
            }

            Dump(name);
        }

        public static void MountDatabase(string name)
        {
            lock (Dismounted)
            {
                Dismounted.Remove(name);
            }

            Load(name);
        }

        public static string SqlDatabaseName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                name = GlobalName;
            }

            return DatabasePrefix + Registry.Sanitize(name).ToLowerInvariant();
        }

        public T Open<T>(long key) where T : class
        {
            return this.Open(typeof(T), key) as T;
        }

        /// <summary>
        /// Makes the exception Open throws for a key that holds no entity of the type; when null,
        /// Open gives null.
        /// </summary>
        public static Func<Type, long, Exception> EntityNotFound { get; set; }

        public IEntity Open(Type type, long key)
        {
            var entity = this.OpenMany(type, new[] { key }).FirstOrDefault();
            if (entity == null && EntityNotFound != null)
            {
                throw EntityNotFound(type, key);
            }

            return entity;
        }

        public bool Exists(Type type, long key)
        {
            return this.OpenMany(type, new[] { key }).Count > 0;
        }

        public IList<T> All<T>() where T : class
        {
            return this.Where<T>(null);
        }

        public IList<T> Where<T>(string condition, params object[] args) where T : class
        {
            return this.Select(typeof(T), condition, args, null).OfType<T>().ToList();
        }

        public T First<T>(string condition, params object[] args) where T : class
        {
            return this.Select(typeof(T), condition, args, 1).OfType<T>().FirstOrDefault();
        }

        public T First<T>() where T : class
        {
            return this.First<T>(null);
        }

        public bool Any<T>(string condition, params object[] args) where T : class
        {
            return this.First<T>(condition, args) != null;
        }

        public bool Any<T>() where T : class
        {
            return this.First<T>(null) != null;
        }

        public long Count<T>(string condition, params object[] args) where T : class
        {
            return this.Select(typeof(T), condition, args, null).OfType<T>().LongCount();
        }

        public long Count<T>() where T : class
        {
            return this.Count<T>(null);
        }

        public Statement CreateStatement()
        {
            return new Statement(this);
        }

        /// <summary>
        /// Writes every pending change and commits the open transactions.
        /// </summary>
        public void Commit()
        {
            Committing?.Invoke(this);
            this.MarkListsChangedInPlace();
            this.Flush();
            var committed = this.changes.Values.ToList();
            foreach (var store in this.stores.Values)
            {
                store.Commit();
            }

            this.ReleaseTransactionLocks();
            this.changes.Clear();
            this.checkpoint.Clear();
            this.written.Clear();
            foreach (var change in committed)
            {
                var entity = (Entity)change.Entity;
                if (change.State == EntityState.Deleted)
                {
                    this.identity.Remove(entity.Key);
                    this.listContents.Remove(entity);
                }

                entity.Status = change.State == EntityState.Deleted ? EntityState.Deleted : EntityState.Unchanged;
                change.After = change.State == EntityState.Deleted ? null : entity.Row;
            }

            foreach (var change in committed)
            {
                ((Entity)change.Entity).Committed(change.State);
            }

            var handler = CommittedChanges;
            if (handler != null && committed.Count > 0)
            {
                handler(this, new CommittedEventArgs(this, committed));
            }
        }

        /// <summary>
        /// Puts back the column values that committed <paramref name="changes"/> replaced (<paramref name="undo"/>),
        /// or applies them again: an entity they added is removed (added again), one they deleted is
        /// brought back under its key (deleted again). Each member put back to another value is
        /// recorded as a setter records it (a PropertyChange, a CollectionChange for a list).
        /// </summary>
        public void Restore(IEnumerable<EntityChange> changes, bool undo)
        {
            // Every entity is there before any column is set, as when loading: columns open the entities they hold.
            var restored = new List<KeyValuePair<Entity, object[]>>();
            foreach (var change in changes)
            {
                var row = undo ? change.Before : change.After;
                var type = change.Entity.GetType();
                var entity = (Entity)this.OpenMany(type, new[] { change.Key }).FirstOrDefault();
                if (row == null)
                {
                    if (entity != null)
                    {
                        this.MarkDeleted(entity);
                    }

                    continue;
                }

                if (entity == null)
                {
                    entity = Create(type);
                    entity.Key = change.Key;
                    entity.BoundContext = this;
                    entity.Status = EntityState.New;
                    this.identity[entity.Key] = entity;
                    this.pending.Add(entity);
                    this.Change(entity).State = EntityState.Added;
                }

                restored.Add(new KeyValuePair<Entity, object[]>(entity, row));
            }

            foreach (var pair in restored)
            {
                var columns = Registry.Map(pair.Key.GetType()).Columns;
                for (int i = 0; i < columns.Count; i++)
                {
                    var old = columns[i].Field.GetValue(pair.Key);
                    var value = Values.FromDb(columns[i], pair.Value[i], pair.Key, this);
                    columns[i].Field.SetValue(pair.Key, value);
                    if (!SameValue(Values.ToDb(columns[i], old), pair.Value[i]))
                    {
                        this.MarkModified(pair.Key, columns[i].Name, value, old, false);
                    }
                }

                this.MarkModified(pair.Key, null, null, null, false);
            }
        }

        private static bool SameValue(object before, object after)
        {
            var list = before as IEnumerable;
            return list != null && after is IEnumerable && !(before is string)
                ? list.Cast<object>().SequenceEqual(((IEnumerable)after).Cast<object>())
                : Equals(before, after) || (before != null && after != null && Convert.ToString(before, CultureInfo.InvariantCulture) == Convert.ToString(after, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Writes what is pending and answers what changed since the last checkpoint of the
        /// transaction (or its start): each entity's column values then (Before) and now (After).
        /// An editing session takes one after each job it keeps: that job's changes.
        /// </summary>
        public IList<EntityChange> Checkpoint()
        {
            this.Flush();
            var since = new List<EntityChange>();
            foreach (var change in this.changes.Values)
            {
                var entity = (Entity)change.Entity;
                object[] before;
                if (!this.checkpoint.TryGetValue(entity, out before))
                {
                    before = change.Before;
                }

                var after = change.State == EntityState.Deleted ? null : entity.Row;
                if (before != after)
                {
                    since.Add(new EntityChange(entity, change.State) { Before = before, After = after });
                    this.checkpoint[entity] = after;
                }
            }

            return since;
        }

        /// <summary>
        /// Drops what the transactions wrote and forgets every entity of this context.
        /// </summary>
        public void Rollback()
        {
            foreach (var store in this.stores.Values)
            {
                store.Rollback();
            }

            this.ReleaseTransactionLocks();
            this.Clear();
        }

        /// <summary>
        /// Forgets the loaded entities and the changes not yet written.
        /// </summary>
        public void Clear()
        {
            this.identity.Clear();
            this.pending.Clear();
            this.changes.Clear();
            this.checkpoint.Clear();
            this.written.Clear();
            this.listContents.Clear();
        }

        public string Directory(string database)
        {
            var path = Path.Combine(DataDirectory, Registry.Sanitize(string.IsNullOrEmpty(database) ? GlobalName : database));
            System.IO.Directory.CreateDirectory(path);
            return path;
        }

        public void CreateDatabase(string path, string name, string nameSpace, string packages, string globals)
        {
            this.CreateDatabase(name);
        }

        public void CreateDatabase(string name)
        {
            Store.EnsureDatabase(this.connectionString, SqlDatabaseName(name), KeyStart(name));
        }

        /// <summary>
        /// Records the version of the software that last wrote a database.
        /// </summary>
        public void SetVersion(Version version, string database)
        {
            var store = this.StoreFor(database);
            store.Execute(
                "INSERT INTO jaldemex_processexpert_data.settings (name, value) VALUES ('Version', @p0) ON CONFLICT (name) DO UPDATE SET value = excluded.value",
                new object[] { version == null ? null : version.ToString() });
        }

        public void DeleteDatabase(string name)
        {
            Store store;
            if (this.stores.TryGetValue(SqlDatabaseName(name), out store))
            {
                store.Dispose();
                this.stores.Remove(SqlDatabaseName(name));
            }

            Store.DropDatabase(this.connectionString, SqlDatabaseName(name));
        }

        public void Dispose()
        {
            // The locks of its transaction that the context took after its last commit (an entity's Committed) end with it.
            this.ReleaseTransactionLocks();
            foreach (var store in this.stores.Values)
            {
                store.Dispose();
            }

            this.stores.Clear();
            if (current == this)
            {
                current = null;
            }
        }

        internal string DatabaseOf(Type type)
        {
            return Registry.IsGlobal(type) ? GlobalName : this.Database;
        }

        internal Store StoreFor(string database)
        {
            var sqlName = SqlDatabaseName(database);
            lock (Dismounted)
            {
                if (Dismounted.Contains(database))
                {
                    throw new Exceptions.DataLayerException("The database " + database + " is dismounted.");
                }
            }

            Store store;
            if (!this.stores.TryGetValue(sqlName, out store))
            {
                store = new Store(this.connectionString, sqlName, KeyStart(database));
                this.stores[sqlName] = store;
            }

            return store;
        }

        /// <summary>
        /// The stores that may hold rows of a type: its own for a persistible class, else the
        /// system's and the global one.
        /// </summary>
        internal IEnumerable<Store> StoresFor(Type type)
        {
            if (this.IsGlobal || (typeof(Entity).IsAssignableFrom(type) && type != typeof(Entity) && HasPersistible(type)))
            {
                yield return this.StoreFor(this.DatabaseOf(type));
                yield break;
            }

            yield return this.StoreFor(this.Database);
            yield return this.StoreFor(GlobalName);
        }

        internal void Attach(Entity entity)
        {
            if (this.detached)
            {
                entity.Status = EntityState.New;
                return;
            }

            var store = this.StoreFor(this.DatabaseOf(entity.GetType()));
            entity.Key = store.NextKey();
            entity.BoundContext = this;
            entity.Status = EntityState.New;
            this.identity[entity.Key] = entity;
            this.pending.Add(entity);
            this.Change(entity).State = EntityState.Added;
        }

        internal void MarkModified(Entity entity, string name, object newValue, object oldValue, bool notify)
        {
            if (entity.Status == EntityState.Unchanged)
            {
                entity.Status = EntityState.Modified;
                this.pending.Add(entity);
            }

            var change = this.Change(entity);
            if (change.State == EntityState.Unchanged)
            {
                change.State = EntityState.Modified;
            }

            if (name != null)
            {
                var list = newValue as IReferencesMember;
                if (list != null)
                {
                    foreach (var earlier in change.PropertyChanges.OfType<CollectionChange>().Where(c => c.Name == name).ToList())
                    {
                        change.PropertyChanges.Remove(earlier);
                    }

                    change.PropertyChanges.Add(new CollectionChange(entity, name, list.Keys));
                }
                else
                {
                    change.PropertyChanges.Add(new PropertyChange(entity, name, newValue, oldValue));
                }
            }
        }

        internal void MarkDeleted(Entity entity)
        {
            if (entity.Status == EntityState.Deleted)
            {
                return;
            }

            if (entity.Status == EntityState.Unchanged)
            {
                this.pending.Add(entity);
            }

            bool wasNew = entity.Status == EntityState.New && !this.IsWritten(entity);
            entity.Status = EntityState.Deleted;
            if (wasNew)
            {
                this.pending.Remove(entity);
                this.identity.Remove(entity.Key);
                this.changes.Remove(entity);
                return;
            }

            this.Change(entity).State = EntityState.Deleted;
        }

        /// <summary>
        /// Writes the new, modified and evicted entities into the open transactions.
        /// </summary>
        internal void Flush()
        {
            if (this.flushing || this.pending.Count == 0)
            {
                return;
            }

            this.flushing = true;
            try
            {
                while (this.pending.Count > 0)
                {
                    var batch = this.pending.Distinct().ToList();
                    this.pending.Clear();
                    foreach (var entity in batch)
                    {
                        var store = this.StoreFor(this.DatabaseOf(entity.GetType()));
                        var map = Registry.Map(entity.GetType());
                        if (entity.Status == EntityState.Deleted)
                        {
                            store.Delete(map, entity.Key);
                        }
                        else if (entity.Status == EntityState.New)
                        {
                            entity.Row = store.Insert(map, entity, this);
                            entity.Status = EntityState.Unchanged;
                            this.written.Add(entity);
                            this.KeepListContents(entity);
                        }
                        else if (entity.Status == EntityState.Modified)
                        {
                            entity.Row = store.Update(map, entity, this);
                            entity.Status = EntityState.Unchanged;
                            this.KeepListContents(entity);
                        }
                    }
                }
            }
            finally
            {
                this.flushing = false;
            }
        }

        private readonly HashSet<Entity> written = new HashSet<Entity>();

        /// <summary>
        /// The contents of the list members (serialized columns) of each entity as last read or
        /// written, by column: a list changed in place (list[i] = value) runs no setter.
        /// </summary>
        private readonly Dictionary<Entity, object[][]> listContents = new Dictionary<Entity, object[][]>();

        private void KeepListContents(Entity entity)
        {
            var columns = Registry.Map(entity.GetType()).Columns;
            object[][] contents = null;
            for (int i = 0; i < columns.Count; i++)
            {
                var list = columns[i].Kind == ColumnKind.Serialized ? columns[i].Field.GetValue(entity) as ICollection : null;
                if (list != null)
                {
                    (contents ?? (contents = new object[columns.Count][]))[i] = list.Cast<object>().ToArray();
                }
            }

            if (contents != null)
            {
                this.listContents[entity] = contents;
            }
            else
            {
                this.listContents.Remove(entity);
            }
        }

        /// <summary>
        /// Marks modified the entities not to be written yet whose list members no longer hold
        /// what was read or written, so that the commit writes them.
        /// </summary>
        private void MarkListsChangedInPlace()
        {
            foreach (var pair in this.listContents.Where(p => p.Key.Status == EntityState.Unchanged).ToList())
            {
                var columns = Registry.Map(pair.Key.GetType()).Columns;
                for (int i = 0; i < columns.Count; i++)
                {
                    var list = columns[i].Field.GetValue(pair.Key) as ICollection;
                    if (pair.Value[i] != null && (list == null || !list.Cast<object>().SequenceEqual(pair.Value[i])))
                    {
                        this.MarkModified(pair.Key, null, null, null, false);
                        break;
                    }
                }
            }
        }

        private bool IsWritten(Entity entity)
        {
            return this.written.Contains(entity);
        }

        internal IList<IEntity> OpenMany(Type type, IEnumerable<long> keys)
        {
            var wanted = keys.Where(k => k != 0).ToList();
            var missing = wanted.Where(k => !this.identity.ContainsKey(k)).Distinct().ToList();
            if (missing.Count > 0)
            {
                this.Flush();
                foreach (var store in this.StoresFor(type))
                {
                    if (missing.Count == 0)
                    {
                        break;
                    }

                    var root = RootMap(type);
                    if (!store.HasTable(root))
                    {
                        continue;
                    }

                    var rows = store.Query(
                        "SELECT id, class FROM " + root.QualifiedName + " WHERE id = ANY(@p0)",
                        new object[] { missing.ToArray() });
                    this.Materialize(store, rows);
                    missing = missing.Where(k => !this.identity.ContainsKey(k)).ToList();
                }
            }

            var result = new List<IEntity>();
            foreach (var key in wanted)
            {
                Entity entity;
                if (this.identity.TryGetValue(key, out entity) && entity.Status != EntityState.Deleted && type.IsInstanceOfType(entity))
                {
                    result.Add(entity);
                }
            }

            return result;
        }

        private IList<Entity> Select(Type type, string condition, object[] args, int? limit)
        {
            this.Flush();
            var result = new List<Entity>();
            foreach (var store in this.StoresFor(type))
            {
                foreach (var root in RootMaps(type))
                {
                    if (!store.HasTable(root))
                    {
                        continue;
                    }

                    var sql = new StringBuilder("SELECT id, class FROM " + root.QualifiedName);
                    var parameters = new List<object>();
                    if (!string.IsNullOrWhiteSpace(condition))
                    {
                        sql.Append(" WHERE ").Append(SqlDialect.Translate(condition, args ?? new object[0], parameters, root.Type));
                    }

                    sql.Append(" ORDER BY id");
                    if (limit.HasValue && root.Type == type)
                    {
                        sql.Append(" LIMIT " + limit.Value);
                    }

                    var rows = store.Query(sql.ToString(), parameters.ToArray());
                    this.Materialize(store, rows);
                    foreach (var row in rows)
                    {
                        Entity entity;
                        if (this.identity.TryGetValue((long)row[0], out entity) && entity.Status != EntityState.Deleted && type.IsInstanceOfType(entity) && !result.Contains(entity))
                        {
                            result.Add(entity);
                            if (limit.HasValue && result.Count >= limit.Value)
                            {
                                return result;
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// The tables holding a type's rows: its own for an entity class; for an interface, those of
        /// the uppermost classes implementing it; else the root table.
        /// </summary>
        private static IEnumerable<ClassMap> RootMaps(Type type)
        {
            if (typeof(Entity).IsAssignableFrom(type) && type.IsClass)
            {
                return new[] { Registry.Map(type) };
            }

            if (type.IsInterface)
            {
                var classes = Registry.EntityTypes().Where(t => type.IsAssignableFrom(t) && !type.IsAssignableFrom(t.BaseType)).ToList();
                if (classes.Count > 0)
                {
                    return classes.Select(Registry.Map).ToList();
                }
            }

            return new[] { Registry.Map(typeof(Entity)) };
        }

        internal static bool HasPersistible(Type type)
        {
            for (var t = type; t != null && t != typeof(Entity); t = t.BaseType)
            {
                if (t.IsDefined(typeof(Attribute.PersistibleAttribute), false))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The table to query for a type: its own for an entity class, the root one for interfaces.
        /// </summary>
        private static ClassMap RootMap(Type type)
        {
            return Registry.Map(typeof(Entity).IsAssignableFrom(type) && type.IsClass ? type : typeof(Entity));
        }

        /// <summary>
        /// Loads the entities of (id, class) rows not loaded yet, a query per concrete class.
        /// </summary>
        private void Materialize(Store store, IList<object[]> rows)
        {
            var groups = rows.Where(r => !this.identity.ContainsKey((long)r[0]))
                .GroupBy(r => r[1] as string)
                .ToList();
            var loaded = new List<KeyValuePair<Entity, object[]>>();
            foreach (var group in groups)
            {
                var type = ResolveType(group.Key);
                if (type == null)
                {
                    continue;
                }

                var map = Registry.Map(type);
                store.EnsureTable(map);
                var columns = map.Columns;
                var sql = "SELECT id" + string.Concat(columns.Select(c => ", \"" + c.SqlName + "\"")) +
                    " FROM ONLY " + map.QualifiedName + " WHERE id = ANY(@p0)";
                foreach (var row in store.Query(sql, new object[] { group.Select(r => (long)r[0]).ToArray() }))
                {
                    var entity = Create(type);
                    entity.Key = (long)row[0];
                    entity.BoundContext = this;
                    entity.Status = EntityState.Unchanged;
                    this.identity[entity.Key] = entity;
                    loaded.Add(new KeyValuePair<Entity, object[]>(entity, row));
                }
            }

            foreach (var pair in loaded)
            {
                var map = Registry.Map(pair.Key.GetType());
                for (int i = 0; i < map.Columns.Count; i++)
                {
                    var column = map.Columns[i];
                    column.Field.SetValue(pair.Key, Values.FromDb(column, pair.Value[i + 1], pair.Key, this));
                }

                pair.Key.Row = pair.Value.Skip(1).ToArray();

                this.KeepListContents(pair.Key);
            }
        }

        private static Type ResolveType(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            var type = Type.GetType(name, false);
            if (type == null)
            {
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    type = assembly.GetType(name.Split(',')[0], false);
                    if (type != null)
                    {
                        break;
                    }
                }
            }

            return type;
        }

        [ThreadStatic]
        private static bool constructing;

        internal static bool Constructing
        {
            get { return constructing; }
        }

        /// <summary>
        /// An entity of a class to fill from a row: built by its parameterless constructor so that
        /// field initializers run, with entities it builds kept out of any store; without one (a
        /// constructor with parameters creates, as PeSystem's creates its database), an
        /// uninitialized object.
        /// </summary>
        private static Entity Create(Type type)
        {
            if (!type.IsAbstract)
            {
                var constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (constructor != null)
                {
                    var saved = current;
                    var savedConstructing = constructing;
                    constructing = true;
                    current = Detached;
                    try
                    {
                        var arguments = constructor.GetParameters()
                            .Select(p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null)
                            .ToArray();
                        return (Entity)constructor.Invoke(arguments);
                    }
                    catch (TargetInvocationException)
                    {
                    }
                    finally
                    {
                        current = saved;
                        constructing = savedConstructing;
                    }
                }
            }

            return (Entity)FormatterServices.GetUninitializedObject(type);
        }

        /// <summary>A context that never stores anything: entities built while loading join it.</summary>
        private static readonly Context Detached = new Context(null, "detached") { detached = true };

        private bool detached;

        /// <summary>
        /// What the next commit does with an entity: Added, Modified, Deleted or Unchanged.
        /// </summary>
        internal EntityState CommitStateOf(Entity entity)
        {
            EntityChange change;
            return this.changes.TryGetValue(entity, out change) ? change.State : EntityState.Unchanged;
        }

        /// <summary>The changes the next commit writes, as its pre-commit listeners see them.</summary>
        public IList<EntityChange> PendingChanges
        {
            get { return this.changes.Values.ToList(); }
        }

        private EntityChange Change(Entity entity)
        {
            EntityChange change;
            if (!this.changes.TryGetValue(entity, out change))
            {
                change = new EntityChange(entity, EntityState.Unchanged) { Before = entity.Row };
                this.changes[entity] = change;
            }

            return change;
        }

        private static long KeyStart(string database)
        {
            if (string.IsNullOrEmpty(database) || string.Equals(database, GlobalName, StringComparison.OrdinalIgnoreCase))
            {
                return 1;
            }

            // Keys of different databases never meet: each system starts in a block of its own.
            uint hash = 2166136261;
            foreach (char c in database.ToUpperInvariant())
            {
                hash = (hash ^ c) * 16777619;
            }

            return ((long)(hash % 1000000) + 1) << 32;
        }
    }

    public class CommittedEventArgs : EventArgs
    {
        public CommittedEventArgs(Context context, IList<EntityChange> changes)
        {
            this.Context = context;
            this.Changes = changes;
        }

        public Context Context { get; private set; }

        public IList<EntityChange> Changes { get; private set; }
    }
}
