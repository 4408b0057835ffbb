using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.BusyCursorSync
{
    using JaldeMex.ProcessExpert.CommonResources;
    // using JaldeMex.ProcessExpert.UtilitiesEssentials; (no such namespace; nothing of it is used)
    using CE = JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    /// <summary>
    /// The busy cursor synchronizer manager.
    /// </summary>
    public class BusyCursorsSyncManager
    {
        #region Singleton Definition and Constructors

        /// <summary>
        /// The lazy singleton instance.
        /// </summary>
        private static readonly Lazy<BusyCursorsSyncManager> LazyInstance = new Lazy<BusyCursorsSyncManager>(() => new BusyCursorsSyncManager());

        /// <summary>
        /// The syncs.
        /// </summary>
        private IList<IBusyCursorSynchronizer> Syncables { get; set; }

        /// <summary>
        /// The lock instance.
        /// </summary>
        private readonly object lockInstance = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="BusyCursorsSyncManager"/> class.
        /// </summary>
        private BusyCursorsSyncManager()
        {
            // The constructor is private, so all registration goes through the single shared
            // instance.
            this.Syncables = new List<IBusyCursorSynchronizer>();
        }

        /// <summary>
        /// Gets the singleton instance of the <see cref="BusyCursorsSyncManager"/> class.
        /// </summary>
        public static BusyCursorsSyncManager Instance
        {
            get { return BusyCursorsSyncManager.LazyInstance.Value; }
        }
        #endregion

        /// <summary>
        /// Adds the synchronizer.
        /// </summary>
        /// <param name="invocationId">The invocation id.</param>
        public void AddSyncable(Guid invocationId)
        {
            // The trace is logged before the synchronizer is added, so it appears even if adding
            // fails.
            CE.ClientContext.Instance.Logger.Trace(CultureInfo.InvariantCulture, "Busy Cursor Synchronize CREATE for operation Id: {0}", invocationId);

            // Duplicate invocation IDs are not rejected. Lookups return only the first match.
            var syncable = new TaskProgressSynchronizer(invocationId);
            lock (this.lockInstance)
            {
                this.Syncables.Add(syncable);
            }
        }

        /// <summary>
        /// Removes the synchronizer.
        /// </summary>
        /// <param name="invocationId">The invocation id.</param>
        public void RemoveSyncable(Guid invocationId)
        {
            lock (this.lockInstance)
            {
                // The lock is re-entered on the same thread, which C# locks allow. A missing ID
                // gives null, and Remove of null removes nothing.
                var syncable = this.GetSyncable(invocationId);
                this.Syncables.Remove(syncable);
                // Setting the local to null has no effect on the removed synchronizer, which is
                // not disposed.
                syncable = null;
            }
        }

        /// <summary>
        /// Gets the Syncable.
        /// </summary>
        /// <param name="invocationId">The invocation id.</param>
        /// <returns>
        /// The synchronizer
        /// </returns>
        public IBusyCursorSynchronizer GetSyncable(Guid invocationId)
        {
            lock (this.lockInstance)
            {
                // Returns null when no synchronizer has this invocation ID.
                return this.Syncables.FirstOrDefault(x => x.InvocationId == invocationId);
            }
        }
    }
}
