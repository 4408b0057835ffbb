/*
 * Global persistent root group that owns the list of all PeSystem entities and a static
 * namespace-to-identifier map. OnServerStarted drives startup. At PluginsLoaded it resets the map
 * and drops systems whose database fails VerifySystem. At ProductStartingStage2 it ensures a Root
 * exists, rebuilds the map from PeSystem.All and registers GetSystemIdFromNamespace as the service
 * hub's name resolver. SystemCommited keeps the map in step with later adds, updates and removals.
 * Move locks the moved nodes and the target hierarchy, moves the nodes and notifies clients.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;

using FoundationNotificationItems = JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;

using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

using System;

namespace JaldeMex.ProcessExpert.Systems
{
    /// <summary>
    /// Root entity holding all systems.
    /// </summary>
    [Persistible(Global = true)]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems")]
    public class Root : Group
    {
        /// <summary>
        /// Systems identified by namespace.
        /// </summary>
        [DataMember(Name = "Systems")]
        [Persistent]
        private References<PeSystem> systems;

        /// <summary>
        /// Dictionary mapping namespace to identifier.
        /// </summary>
        private static Dictionary<string, string> identifiers;

        /// <summary>
        /// Gets the systems.
        /// </summary>
        [Persistent]
        public IList<PeSystem> Systems
        {
            get
            {
                return this.systems;
            }

            private set
            {
                if (this.systems != value)
                {
                    var old = this.systems;
                    this.systems = new References<PeSystem>(value, this, "Systems");
                    this.OnModified("Systems", value, old, true);
                }
            }
        }

        /// <summary>
        /// Gets the singleton instance of Root.
        /// </summary>
        /// <returns>Singleton instance.</returns>
        public static Root Instance
        {
            get
            {
                // Instance is not cached; each access queries the data provider for the first
                // Root, so AddSystem, RemoveSystem and OnServerStarted each re-query.
                return SvcExecutionContext.Current.DataProvider.First<Root>();
            }
        }

        /// <summary>
        /// Called when server status changed.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="message">The message.</param>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Scope = "member", Justification = "Ok")]
        [Subscribe(Source = typeof(object), Message = typeof(ServerStatusNotification))]
        public static void OnServerStarted(object source, ServerStatusNotification message)
        {
            if (message.Status == ServerStatus.PluginsLoaded)
            {
                // This dictionary uses the default, case-sensitive comparer; lookups stay
                // case-sensitive until the ProductStartingStage2 branch replaces it with a
                // case-insensitive one.
                identifiers = new Dictionary<string, string>();

                // ToList materializes the failing systems before the loop below edits Root.Systems
                // and group children, so enumeration is not disturbed.
                var failed = SvcExecutionContext.Current.DataProvider.All<PeSystem>().Where(s => !VerifySystem(s.Namespace)).ToList();

                // All groups are loaded once and reused for every failed system, since a system
                // may sit in any group's Children.
                var groups = SvcExecutionContext.Current.DataProvider.All<Group>().ToList();
                foreach (var system in failed)
                {
                    Instance.Systems.Remove(system);

                    //// search for it in each sub-table and remove it.
                    foreach (var group in groups)
                    {
                        group.Children.Remove(system);
                    }
                    
                    //// Mark the data to be evicted.
                    system.EvictCorrupted();
                    
                    JaldeMex.ProcessExpert.FoundationEssentials.Services.SvcExecutionContext.Current.ServiceHub.Logger.Warn(
                        "The system {0} is removed from system explorer, because seems to be corrupted", system.Identifier, CultureInfo.InvariantCulture);
                }  

                return;
            }

            // GetSystemIdFromNamespace and SystemCommited lock on identifiers, so one of these
            // branches must have assigned it first; locking a null reference throws
            // ArgumentNullException.
            if (message.Status == ServerStatus.ProductStartingStage2)
            {
                //// necessary in situations when explorer is accessed prior to other System' models
                if (Instance == null)
                {
                    // The created object is not kept; the constructor names it "Root" with a null
                    // parent and starts an empty Systems list.
                    new Root();
                }

                // Keys compare case-insensitively, so two systems whose namespaces differ only in
                // case make ToDictionary throw ArgumentException.
                identifiers = PeSystem.All.ToDictionary(s => s.Namespace, s => s.Identifier, StringComparer.OrdinalIgnoreCase);

                // From here on the service hub resolves system names through
                // GetSystemIdFromNamespace.
                SvcExecutionContext.Current.ServiceHub.SystemNameResolver = new Func<string, string>(GetSystemIdFromNamespace);
            }
        }

        /// <summary>
        /// Root is the top of the tree, hence the null parent; setting Systems goes through the
        /// setter, which wraps the empty list and raises OnModified.
        /// </summary>
        internal Root()
            : base("Root", null)
        {
            this.Systems = new List<PeSystem>();
        }

        internal static void AddSystem(PeSystem system)
        {
            Instance.Systems.Add(system);
        }

        internal static void RemoveSystem(PeSystem system)
        {
            Instance.Systems.Remove(system);
        }

        /// <summary>
        /// Determines whether nodes can be moved to the group.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <param name="nodes">The nodes.</param>
        /// <returns><c>true</c> if nodes can be moved; <c>false</c> otherwise.</returns>
        public static bool CanMove(Group group, IEnumerable<Node> nodes)
        {
            return group.CanMove(nodes);
        }

        /// <summary>
        /// Moves the nodes to the group.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <param name="nodes">The nodes.</param>
        public static void Move(Group group, IEnumerable<Node> nodes)
        {
            var nodeArray = nodes as Node[] ?? nodes.ToArray();
            // The title kind comes from the first node only: for [FolderA, System1] the title is
            // "Move Folder(s)", for [System1, FolderA] it is "Move System(s)", and an empty input
            // also gives "System(s)".
            var type = nodeArray.FirstOrDefault() is Group ? Helper.Folders : Helper.Systems;
            var title = string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Move", type);

            // Remove(0, 1) drops the first character of the target group's path before sending it;
            // an empty Path would throw here.
            Core.NotificationHelper.SendNotification(
                "Move", group.Path.Remove(0, 1), title);

            SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");

            var nodeList = nodeArray.ToList();
            foreach (var item in nodeList)
            {
                var node = item as Group;
                if (node != null)
                {
                    // This calls the private recursive LockHierarchy below, not the extension
                    // method: it verifies locks on every system nested anywhere under the moved
                    // group.
                    LockHierarchy(node);
                }

                var system = item as PeSystem;
                if (system != null)
                {
                    system.VerifyLocks();
                }

                // OuterLock locks the node itself and its current parent, so both the source
                // container and the node are held during the move.
                item.OuterLock();
            }

            // The extension locks the target group, its parent and every nested group found by
            // Collect.
            group.LockHierarchy();

            // The old parent key must be read before MoveNodes re-parents the nodes; it is taken
            // from the first node only, and First throws if nodeList is empty.
            var parentKey = nodeList.First().Parent.Key;
            group.MoveNodes(nodeList);

            SvcExecutionContext.Current.NotifyClient(
                new Core.MovedItems
                {
                    NewParentKey = group.Key,
                    OldParentKey = parentKey,
                    MovedKeys = nodeList.Select(item => item.Key).ToList(),
                    System = SvcExecutionContext.Current.DataProvider.Database
                },
                true);

            SvcExecutionContext.Current.AuditProvider.Progress("Completed");
        }

        /// <summary>
        /// Depth-first walk: systems directly under parent are verified before recursing into each
        /// child group.
        /// </summary>
        private static void LockHierarchy(Group parent)
        {
            foreach (var system in parent.Children.OfType<PeSystem>())
            {
                system.VerifyLocks();
            }

            foreach (var child in parent.Children.OfType<Group>())
            {
                LockHierarchy(child);
            }
        }

        /// <summary>
        /// Gets system identifier by namespace.
        /// </summary>
        /// <param name="ns">The namespace</param>
        /// <returns>An identifier or <paramref name="ns"/>.</returns>
        /// <remarks>It is used when the system identifier is not defined in the naming network.</remarks>
        public static string GetSystemIdFromNamespace(string ns)
        {
            // The dictionary can be replaced or mutated by OnServerStarted and SystemCommited, so
            // reads share the same lock. An unknown namespace falls through and is returned
            // unchanged, e.g. "dbX" with no entry returns "dbX".
            lock (identifiers)
            {
                string value;
                if (identifiers.TryGetValue(ns, out value))
                {
                    return value;
                }
            }

            return ns;
        }

        internal static void SystemCommited(PeSystem system, EntityState state)
        {
            lock (identifiers)
            {
                string value = system.Namespace;
                // Added and Updated both overwrite the entry, so renaming a system updates its
                // identifier; Removed drops it, and any other state leaves the map untouched.
                switch (state)
                {
                    case EntityState.Added:
                    case EntityState.Updated:
                        identifiers[value] = system.Identifier;
                        break;
                    case EntityState.Removed:
                        identifiers.Remove(value);
                        break;
                }
            }
        }

        private static bool VerifySystem(string database)
        {
            try
            {
                // The check runs in a separate execution context scoped to the system's database.
                // Any exception thrown while creating the scope or running the request counts as a
                // corrupted system.
                SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(database, SvcExecutionContext.Current.Info).ExecuteRequest(() =>
                {
                    var p = SvcExecutionContext.Current.DataProvider as JaldeMex.ProcessExpert.Data.Context;
                    if (p != null)
                    {
                        // Only a Data.Context provider is probed; with any other provider type the
                        // request succeeds without evaluating anything.
                        p.Evaluate<string>("^Version");
                    }

                    // DoNotCommit keeps this read-only probe from writing anything back to the
                    // database.
                    SvcExecutionContext.Current.DoNotCommit();
                });
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }
    }
}
