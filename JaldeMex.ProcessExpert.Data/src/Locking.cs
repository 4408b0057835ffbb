// Locks on entities and other resources, kept in the global database's table
// JaldeMex_ProcessExpert_Data.Lock and written at once (outside any transaction) so that every
// session sees them. Locks of scope Database belong to the context's transaction and go at its
// Commit or Rollback; the others stay until Unlock. Context implements ILockProvider.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Locking;
using JaldeMex.ProcessExpert.Data.Serialization;

namespace JaldeMex.ProcessExpert.Data.Locking
{
    /// <summary>
    /// Database (and Application) locks end with the transaction; the others last until released.
    /// </summary>
    public enum LockScope
    {
        /// <summary>
        /// Database and Application are the scopes whose owner defaults to the context's Id, and
        /// the only ones ReleaseTransactionLocks deletes; a lock of any other scope stays until
        /// Unlock or ReleaseLocks.
        /// </summary>
        Database,
        Application,
        Frame,
        Entity,
        All,
        Session,
        Root,
        Branch,
        Deep,
        Blanket,
        Explicit,
        Independent,
        Local,
        Lock,
        Que,
        Shared
    }

    /// <summary>
    /// View modes never conflict; Read conflicts with writes; writes conflict with each other;
    /// All and Structural conflict with everything. Any matches every mode when releasing.
    /// </summary>
    public enum LockMode
    {
        View,
        Viewing,
        ForViewing,
        ViewLock,
        Read,
        /// <summary>
        /// Shared, Session and the View modes are not writes, so they conflict with nothing but All
        /// or Structural.
        /// </summary>
        Shared,
        Write,
        ExclusiveWrite,
        Exclusive,
        Explicit,
        Session,
        /// <summary>
        /// All and Structural conflict with every held or wanted mode, the View modes included.
        /// </summary>
        All,
        /// <summary>
        /// Any is a wildcard only where Unlock and GetLockData filter by mode; Conflicts treats a
        /// held or wanted Any like a view mode.
        /// </summary>
        Any,
        Structural
    }

    public enum LockType
    {
        Shared,
        Exclusive,
        /// <summary>
        /// Blocking is the only type that makes Lock retry; every other type answers false at the
        /// first conflict.
        /// </summary>
        Blocking,
        System,
        Session,
        Check
    }

    public interface ILock
    {
        string Owner { get; }

        string Resource { get; }

        LockScope Scope { get; }

        LockMode Mode { get; }

        LockType Type { get; }

        string Remarks { get; }
    }

    public interface ILockProvider
    {
        bool Lock(object target, LockScope scope, LockMode mode, LockType type, string remarks, bool notifyClient = false);

        void Unlock(object target, LockScope scope, LockMode mode);

        IEnumerable<ILock> GetLocks(object target);

        IEnumerable<ILock> GetLocks(object target, LockScope scope);

        ILock GetLockData(object target);

        ILock GetLockData(object target, LockScope scope, LockMode mode);

        bool IsLock(object target, LockMode mode, LockType type);
    }

    public class LockChangedEventArgs : EventArgs
    {
        public LockChangedEventArgs(ILock lockData, bool locked)
        {
            this.Lock = lockData;
            this.Locked = locked;
        }

        public ILock Lock { get; private set; }

        public bool Locked { get; private set; }
    }
}

namespace JaldeMex.ProcessExpert.Data
{
    /// <summary>
    /// One row per held lock. LockStore always opens the global database for this table, so the
    /// contexts of every database share these rows.
    /// </summary>
    [Persistible(Global = true)]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Data")]
    public class Lock : Entity, ILock
    {
        [Persistent]
        private string owner;

        [Persistent]
        private string resource;

        [Persistent]
        private LockScope scope;

        [Persistent]
        private LockMode mode;

        [Persistent]
        private LockType type;

        [Persistent]
        private string remarks;

        /// <summary>
        /// UTC time at which Lock inserted the row.
        /// </summary>
        [Persistent]
        private DateTime created;

        /// <summary>
        /// ReadLocks builds its instances with GetUninitializedObject, so no constructor runs for
        /// locks read back.
        /// </summary>
        protected Lock()
            : base(false)
        {
        }

        /// <summary>
        /// Used by Context.Lock to build the row it inserts; the key is set afterwards from the
        /// store.
        /// </summary>
        internal Lock(string owner, string resource, LockScope scope, LockMode mode, LockType type, string remarks, DateTime created)
            : base(false)
        {
            this.owner = owner;
            this.resource = resource;
            this.scope = scope;
            this.mode = mode;
            this.type = type;
            this.remarks = remarks;
            this.created = created;
        }

        [DataMember]
        [Persistent]
        public string Owner
        {
            get { return this.owner; }
            private set { this.owner = value; }
        }

        [DataMember]
        [Persistent]
        public string Resource
        {
            get { return this.resource; }
            private set { this.resource = value; }
        }

        [DataMember]
        [Persistent]
        public LockScope Scope
        {
            get { return this.scope; }
            private set { this.scope = value; }
        }

        [DataMember]
        [Persistent]
        public LockMode Mode
        {
            get { return this.mode; }
            private set { this.mode = value; }
        }

        [DataMember]
        [Persistent]
        public LockType Type
        {
            get { return this.type; }
            private set { this.type = value; }
        }

        [DataMember]
        [Persistent]
        public string Remarks
        {
            get { return this.remarks; }
            private set { this.remarks = value; }
        }

        [DataMember]
        [Persistent]
        public DateTime Created
        {
            get { return this.created; }
            private set { this.created = value; }
        }
    }

    public partial class Context : ILockProvider
    {
        /// <summary>
        /// Total time a Blocking request keeps retrying, with 200 ms between attempts, which allows
        /// at most about 150 attempts.
        /// </summary>
        private static readonly TimeSpan BlockingWait = TimeSpan.FromSeconds(30);

        /// <summary>
        /// Gives the owner of a lock of a scope; by default the context's Id for Database and
        /// Application scope locks (released at Commit/Rollback), and OwnerId (else the Id) for
        /// the others.
        /// </summary>
        public static Func<Context, LockScope, string> OwnerResolver { get; set; }

        /// <summary>Raised when a lock asking to notify the clients is taken or released.</summary>
        public static event EventHandler<LockChangedEventArgs> LockChanged;

        /// <summary>The frame or session this context works for, owner of its lasting locks.</summary>
        public string OwnerId { get; set; }

        /// <summary>
        /// Each attempt runs in a fresh store transaction. It takes the advisory lock, reads the
        /// resource's rows, and answers true if the same owner, scope, mode and type is already
        /// held; otherwise it inserts a row when no other owner's lock conflicts. The commit on
        /// every path frees the advisory lock before any sleep.
        /// </summary>
        public bool Lock(object target, LockScope scope, LockMode mode, LockType type, string remarks, bool notifyClient = false)
        {
            var resource = this.ResourceOf(target);
            var owner = this.OwnerOf(scope);
            // The deadline is fixed once, so the time spent inside attempts counts against the 30
            // seconds too.
            var deadline = DateTime.UtcNow + BlockingWait;
            while (true)
            {
                var store = this.LockStore();
                try
                {
                    // The transaction-scoped advisory lock makes read, check and insert one step
                    // across sessions; without it, two sessions could both find no conflict and
                    // both insert a write lock.
                    store.Execute("SELECT pg_advisory_xact_lock(7742002)", new object[0]);
                    var held = this.ReadLocks(store, resource);
                    // A repeated request adds no second row and raises no LockChanged, even with
                    // notifyClient set.
                    if (held.Any(l => l.Owner == owner && l.Scope == scope && l.Mode == mode && l.Type == type))
                    {
                        store.Commit();
                        return true;
                    }

                    // The caller's own locks (its transaction's and its frame's) never keep it out.
                    var mine = new[] { owner, this.OwnerOf(LockScope.Database), this.OwnerOf(LockScope.Frame) };
                    // Example: another owner holds Read and this call wants Write, so Conflicts is
                    // true and nothing is inserted; had the other owner held View, the Write lock
                    // would be inserted beside it.
                    if (!held.Any(l => !mine.Contains(l.Owner) && Conflicts(l.Mode, mode)))
                    {
                        var map = Registry.Map(typeof(Lock));
                        var created = new Lock(owner, resource, scope, mode, type, remarks, DateTime.UtcNow);
                        // The key the row is inserted with is the one Unlock later deletes by.
                        created.Key = store.NextKey();
                        store.Insert(map, created, this);
                        store.Commit();
                        // Notification comes after Commit, so handlers see a lock that other
                        // sessions can already read.
                        if (notifyClient)
                        {
                            this.RaiseLockChanged(created, true);
                        }

                        return true;
                    }

                    // Commit even when refused, to end the transaction and free the advisory lock
                    // for other sessions before waiting.
                    store.Commit();
                }
                finally
                {
                    store.Dispose();
                }

                // A non-Blocking request fails at its first conflict; a Blocking one retries, and
                // the deadline is checked only after a failed attempt.
                if (type != LockType.Blocking || DateTime.UtcNow > deadline)
                {
                    return false;
                }

                // The sleep holds no transaction and no advisory lock, so other sessions can take
                // and free locks meanwhile.
                Thread.Sleep(200);
            }
        }

        /// <summary>
        /// Deletes only rows whose owner is OwnerOf(scope), so a lock must be released with the
        /// scope it was taken in, and Any removes every mode. LockChanged is raised for each
        /// removed row after Commit, whatever notifyClient was when the lock was taken.
        /// </summary>
        public void Unlock(object target, LockScope scope, LockMode mode)
        {
            var resource = this.ResourceOf(target);
            var owner = this.OwnerOf(scope);
            using (var store = this.LockStore())
            {
                var removed = this.ReadLocks(store, resource).Where(l => l.Owner == owner && l.Scope == scope && (mode == LockMode.Any || l.Mode == mode)).ToList();
                foreach (var item in removed)
                {
                    store.Execute("DELETE FROM " + Registry.Map(typeof(Lock)).QualifiedName + " WHERE id = @p0", new object[] { ((Lock)item).Key });
                }

                store.Commit();
                foreach (var item in removed)
                {
                    this.RaiseLockChanged(item, false);
                }
            }
        }

        /// <summary>
        /// Returns every owner's locks on the resource, oldest key first; the list is built before
        /// the store is disposed, so it stays usable.
        /// </summary>
        public IEnumerable<ILock> GetLocks(object target)
        {
            using (var store = this.LockStore())
            {
                var result = this.ReadLocks(store, this.ResourceOf(target));
                store.Commit();
                return result;
            }
        }

        /// <summary>
        /// The locks of a scope on the target; of the blanket scope (a template held by an editor),
        /// only those of other owners: the editor's own blanket lock never keeps it out.
        /// </summary>
        public IEnumerable<ILock> GetLocks(object target, LockScope scope)
        {
            return this.GetLocks(target).Where(l => l.Scope == scope && (scope != LockScope.Blanket || l.Owner != this.OwnerOf(scope))).ToList();
        }

        /// <summary>
        /// The lock another owner holds on the target, else any lock on it, else null.
        /// </summary>
        public ILock GetLockData(object target)
        {
            var locks = this.GetLocks(target).ToList();
            // Locks of this transaction and of its frame count as the caller's own, so another
            // owner's lock is preferred as the answer.
            var mine = new[] { this.OwnerOf(LockScope.Database), this.OwnerOf(LockScope.Frame) };
            return locks.FirstOrDefault(l => !mine.Contains(l.Owner)) ?? locks.FirstOrDefault();
        }

        /// <summary>
        /// The lock of a scope and mode (Any: every mode) on the target, another owner's first.
        /// </summary>
        public ILock GetLockData(object target, LockScope scope, LockMode mode)
        {
            var locks = this.GetLocks(target).Where(l => l.Scope == scope && (mode == LockMode.Any || l.Mode == mode)).ToList();
            // Here the caller's own owner is taken for the asked scope rather than always the
            // frame.
            var mine = new[] { this.OwnerOf(LockScope.Database), this.OwnerOf(scope) };
            return locks.FirstOrDefault(l => !mine.Contains(l.Owner)) ?? locks.FirstOrDefault();
        }

        public bool IsLock(object target, LockMode mode, LockType type)
        {
            // Counts the caller's own locks and locks of every scope, unlike the owner filters
            // above.
            return this.GetLocks(target).Any(l => l.Mode == mode && l.Type == type);
        }

        /// <summary>Removes every lock an owner holds (a closed frame or session).</summary>
        public void ReleaseLocks(string owner)
        {
            using (var store = this.LockStore())
            {
                // Deletes every scope and mode of the owner at once and raises no LockChanged.
                store.Execute("DELETE FROM " + Registry.Map(typeof(Lock)).QualifiedName + " WHERE owner = @p0", new object[] { owner });
                store.Commit();
            }
        }

        private static bool Conflicts(LockMode held, LockMode wanted)
        {
            // The test is symmetric: swapping held and wanted gives the same answer. Example: held
            // Write and wanted Read gives true, held Read and wanted Read gives false, held Shared
            // and wanted Exclusive gives false.
            if (held == LockMode.All || wanted == LockMode.All || held == LockMode.Structural || wanted == LockMode.Structural)
            {
                return true;
            }

            return (IsWrite(held) && (IsWrite(wanted) || wanted == LockMode.Read)) || (held == LockMode.Read && IsWrite(wanted));
        }

        private static bool IsWrite(LockMode mode)
        {
            // Explicit counts as a write here, as does Exclusive.
            return mode == LockMode.Write || mode == LockMode.ExclusiveWrite || mode == LockMode.Exclusive || mode == LockMode.Explicit;
        }

        private void ReleaseTransactionLocks()
        {
            // Without a connection string, or when detached, there is no lock table to clear, so
            // Commit or Rollback of such a context deletes nothing.
            if (this.connectionString == null || this.detached)
            {
                return;
            }

            var map = Registry.Map(typeof(Lock));
            using (var store = this.LockStore())
            {
                if (store.HasTable(map))
                {
                    // Deletes by this.Id, with the scope values passed as integers, the column
                    // type ClassMap gives enums.
                    store.Execute(
                        "DELETE FROM " + map.QualifiedName + " WHERE owner = @p0 AND (scope = @p1 OR scope = @p2)",
                        new object[] { this.Id, (int)LockScope.Database, (int)LockScope.Application });
                }

                store.Commit();
            }
        }

        private void RaiseLockChanged(ILock item, bool locked)
        {
            // Copying the static event to a local keeps a handler removed on another thread from
            // leaving a null to call.
            var handler = LockChanged;
            if (handler != null)
            {
                handler(this, new LockChangedEventArgs(item, locked));
            }
        }

        private Store LockStore()
        {
            // Every call opens a new store on the global database and makes sure the lock table
            // exists; the caller owns the store and must commit and dispose it.
            var store = new Store(this.connectionString, SqlDatabaseName(GlobalName), KeyStart(GlobalName));
            store.EnsureTable(Registry.Map(typeof(Lock)));
            return store;
        }

        private List<ILock> ReadLocks(Store store, string resource)
        {
            var map = Registry.Map(typeof(Lock));
            var columns = map.Columns;
            // Selects id, then the mapped columns in map order, so row[0] is the key and row[i +
            // 1] belongs to columns[i].
            var rows = store.Query(
                "SELECT id" + string.Concat(columns.Select(c => ", \"" + c.SqlName + "\"")) + " FROM " + map.QualifiedName + " WHERE resource = @p0 ORDER BY id",
                new object[] { resource });
            var result = new List<ILock>();
            foreach (var row in rows)
            {
                // GetUninitializedObject skips the constructors, so each field is set only from
                // the row.
                var item = (Lock)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(Lock));
                item.Key = (long)row[0];
                for (int i = 0; i < columns.Count; i++)
                {
                    // Each stored value is converted to the field's own type before it is set.
                    columns[i].Field.SetValue(item, Values.Convert(row[i + 1], columns[i].Field.FieldType));
                }

                result.Add(item);
            }

            return result;
        }

        private string OwnerOf(LockScope scope)
        {
            if (OwnerResolver != null)
            {
                return OwnerResolver(this, scope);
            }

            // Example: with Id "C1" and OwnerId "F1", Database gives "C1" and Frame gives "F1";
            // with OwnerId null, every scope gives "C1". A set OwnerResolver replaces all of this.
            return scope == LockScope.Database || scope == LockScope.Application || this.OwnerId == null ? this.Id : this.OwnerId;
        }

        /// <summary>
        /// "key@database" for an entity, the text itself for a string, else the object's text.
        /// </summary>
        private string ResourceOf(object target)
        {
            // Example: an entity with Key 42 in database Plant gives "42@Plant", written with the
            // invariant culture so the text is the same on every machine. A null target maps to
            // the empty string, so all null targets share one resource.
            var entity = target as IEntity;
            if (entity != null)
            {
                var owned = entity as Entity;
                // The entity's own Database wins; otherwise the database its type belongs to is
                // used.
                var database = owned != null && owned.Database != null ? owned.Database : this.DatabaseOf(entity.GetType());
                return entity.Key.ToString(System.Globalization.CultureInfo.InvariantCulture) + "@" + database;
            }

            return target == null ? string.Empty : target.ToString();
        }
    }
}
