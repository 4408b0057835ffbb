namespace JaldeMex.ProcessExpert.Application
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;

    using System.Linq;
    using System.Text;
    using System.Xml;
    using System.Xml.Linq;

    using FoundationEssentials.Exceptions;
    using FoundationEssentials.Messaging;
    using FoundationEssentials.Services;

    using FoundationEssentials;

    using FoundationUtils;

    using Instantiation;

    using NLog;

    using Systems;

    using Templatization;
    using Folder = JaldeMex.ProcessExpert.Instantiation.Folder;

    /// <summary>
    /// Static registry of one IdentifierPool per database, keyed by the upper-cased database name.
    /// Every read or change of a pool happens under a lock on that pool, and the dictionary itself
    /// is guarded by a lock on IdentifierPools.
    /// </summary>
    internal static class IdentifierManager
    {
        /// <summary>
        /// Represents Identifier Max Length
        /// </summary>
        public const int IdentifierMaxLength = 18;

        /// <summary>
        /// Dictionary to hold the pool corresponding to each system.
        /// </summary>
        private static readonly Dictionary<string, IdentifierPool> IdentifierPools = new Dictionary<string, IdentifierPool>();

        /// <summary>
        /// Variable to track which execution context created the base pool values.
        /// </summary>
        static Guid poolCreationContextGuid;

        /// <summary>
        /// Adds an identifier to the pool of the database corresponding to the parameter
        /// </summary>
        /// <param name="parameter">Parameter</param>
        /// <param name="value">Identifier Value</param>
        public static void AddIdentifier(IdentifierParameter parameter, string value)
        {
            // Blank values are never pooled, so clearing an identifier or setting it to whitespace
            // leaves the pool untouched.
            if (string.IsNullOrWhiteSpace(value))
            {
                return;
            }

            // The pool is fetched or created before locking, because creation loads the initial
            // identifiers under the dictionary lock.
            IdentifierPool pool = GetIdentifierPool(parameter.Database);
            lock (pool)
            {
                // Values are upper-cased here and on every lookup, so identifier uniqueness is
                // case-insensitive.
                pool.AddIdentifier(parameter, value.ToUpperInvariant());
            }
        }

        /// <summary>
        /// Removes an identifier from the pool of the database corresponding to the parameter
        /// </summary>
        /// <param name="parameter">Parameter</param>
        /// <param name="value">Identifier Value</param>
        public static void RemoveIdentifier(IdentifierParameter parameter, string value)
        {
            // A blank old value has nothing to remove, so the call is a no-op.
            if (string.IsNullOrWhiteSpace(value))
            {
                return;
            }

            IdentifierPool pool = GetIdentifierPool(parameter.Database);
            lock (pool)
            {
                pool.RemoveIdentifier(parameter, value.ToUpperInvariant());
            }
        }

        /// <summary>
        /// Used to update the identifier when it is renamed
        /// in the pool of the database corresponding to the parameter
        /// </summary>
        /// <param name="parameter">Parameter</param>
        /// <param name="oldValue">Old Identifier Value</param>
        /// <param name="newValue">New Identifier Value</param>
        public static void RenameIdentifier(IdentifierParameter parameter, string oldValue, string newValue)
        {
            // If either side of the rename is blank, the rename is ignored entirely and neither
            // value is touched.
            if (string.IsNullOrWhiteSpace(oldValue) || string.IsNullOrWhiteSpace(newValue))
            {
                return;
            }

            IdentifierPool pool = GetIdentifierPool(parameter.Database);
            lock (pool)
            {
                // Both values are upper-cased so that the lookup under the old value matches how
                // it was stored.
                pool.RenameIdentifier(parameter, oldValue.ToUpperInvariant(), newValue.ToUpperInvariant());
            }
        }

        /// <summary>
        /// Returns the IdentifiedPool corresponding to the database.
        /// </summary>
        /// <param name="database">Database</param>
        /// <returns>Identifier Pool</returns>
        static IdentifierPool GetIdentifierPool(string database)
        {
            // Database names are compared case-insensitively, so "Plant1" and "PLANT1" share one
            // pool.
            string upperDatabaseString = database.ToUpperInvariant();
            lock (IdentifierPools)
            {
                IdentifierPool pool;
                if (!IdentifierPools.TryGetValue(upperDatabaseString, out pool))
                {
                    // The pool is registered before it is filled, and the fill runs while
                    // IdentifierPools is still locked. Callers for other databases wait until the
                    // load finishes.
                    pool = new IdentifierPool();
                    IdentifierPools.Add(upperDatabaseString, pool);
                    // The load runs in a new execution context for the original database name. Its
                    // invocation id is recorded so that OnServiceExecutionCompleted ignores the
                    // completion of this load request.
                    SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(database).ExecuteRequest(() =>
                    {
                        poolCreationContextGuid = SvcExecutionContext.Current.Info.InvocationInfo.InvocationId;
                        ((IEnumerable<IdentifierParameter>)SvcExecutionContext.Current.DataProvider.All<IdentifierParameter>()).ForEach(pool.AddInitialIdentifier);
                    });
                }

                // A pool that existed before is returned as is; the base load runs only on first
                // creation.
                return pool;
            }
        }

        /// <summary>
        /// Handler to initialize the identifier pools.
        /// Commits the pending base values on Server Startup.
        /// </summary>
        /// <param name="serviceHub">Service Hub</param>
        /// <param name="notification">Status Notification</param>
        [Subscribe(Source = typeof(object), Message = typeof(ServerStatusNotification))]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "serviceHub", Justification = "serviceHub not required but added because of structure of event subscriber")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "notification", Justification = "notification not required but added because of structure of event subscriber")]
        public static void InitializePoolsOnServerStartup(object serviceHub, ServerStatusNotification notification)
        {
            // Other status changes are ignored, so the pools are built only once the server
            // reports Running.
            if (notification.Status == ServerStatus.Running)
            {
                SvcExecutionContext.Current.ServiceHub.Logger.Log(LogLevel.Info, "Initializing Identifier Cache.");
                // This query is lazy, so each pool is created, and its identifiers loaded, as the
                // loop reaches it.
                var pools = from sys in SvcExecutionContext.Current.DataProvider.All<PeSystem>()
                            select GetIdentifierPool(sys.Namespace);

                foreach (var pool in pools)
                {
                    // Guid.Empty makes CommitTransaction fall back to the current context's id.
                    // This commits anything this startup context had pending in the pool.
                    pool.CommitTransaction(Guid.Empty);
                }
            }
        }

        ///<summary>
        /// Writes Backup info in the System's folder.
        ///</summary>
        ///<param name="system">System</param>
        ///<param name="notification">Before System Backup Notification</param>
        [Subscribe(Source = typeof(PeSystem), Message = typeof(BeforeSystemBackup))]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "notification", Justification = "notification not required but added because of structure of event subscriber")]
        public static void HandleSystemBackup(PeSystem system, BeforeSystemBackup notification)
        {
            // The cast requires the data provider to be the concrete Data.Context; any other
            // provider throws InvalidCastException here.
            var context = (JaldeMex.ProcessExpert.Data.Context)SvcExecutionContext.Current.DataProvider;
            string databasename = system.Namespace;
            string systemDirectory = context.Directory(databasename);
            // The catalog is written into the system's own directory, so it is included in the
            // backup that follows this notification.
            string catalog = Path.Combine(systemDirectory, "instancecatalog.xml");

            // The reads run in a scope for the system's database, so context.All is served from
            // that database.
            SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(databasename).ExecuteRequest(() =>
                                                                                               {
                                                                                                   List<long> onlineTemplates = new List<long>();
                                                                                                   XElement rootElement = new XElement("Catalog");
                                                                                                   IEnumerable<BaseTemplate> baseTemplates =
                                                                                                       context.All<InstanceStruct>().Select(i => i.Template).Distinct();
                                                                                                   foreach (BaseTemplate template in baseTemplates)
                                                                                                   {
                                                                                                       XElement outer = new XElement("Template");
                                                                                                       outer.Add(new XAttribute("Id",
                                                                                                                                template.Key));
                                                                                                       outer.Add(new XElement("Signature",
                                                                                                                              template.Signature));
                                                                                                       // Identifier and Version are written only when both
                                                                                                       // are present; a template with just one of them gets
                                                                                                       // only Id and Signature.
                                                                                                       if (template.Identifier != null &&
                                                                                                           template.Version != null)
                                                                                                       {
                                                                                                           outer.Add(new XElement("Identifier",
                                                                                                                                  template.Identifier));
                                                                                                           outer.Add(new XElement("Version",
                                                                                                                                  template.Version));
                                                                                                       }

                                                                                                       // Keys of structural templates are remembered so
                                                                                                       // that a facet with the same key is not written a
                                                                                                       // second time.
                                                                                                       onlineTemplates.Add(template.Key);
                                                                                                       rootElement.Add(outer);
                                                                                                   }

                                                                                                   IEnumerable<Facet> facets =
                                                                                                       context.All<InstanceFacet>().Select(i => i.Template).Distinct();
                                                                                                   foreach (var template in facets)
                                                                                                   {
                                                                                                       XElement outer = new XElement("Template");
                                                                                                       outer.Add(new XAttribute("Id",
                                                                                                                                template.Key));
                                                                                                       outer.Add(new XElement("Signature",
                                                                                                                              template.Signature));
                                                                                                       if (template.Identifier != null &&
                                                                                                           template.Version != null)
                                                                                                       {
                                                                                                           outer.Add(new XElement("Identifier",
                                                                                                                                  template.Identifier));

                                                                                                           outer.Add(new XElement("Version",
                                                                                                                                  template.Version));
                                                                                                       }
                                                                                                       // The element is built before this check but added
                                                                                                       // only if no structural template already used this
                                                                                                       // key.
                                                                                                       if (!onlineTemplates.Contains(template.Key))
                                                                                                       {
                                                                                                           rootElement.Add(outer);
                                                                                                       }
                                                                                                   }

                                                                                                   // The file is overwritten on every backup.
                                                                                                   Save(new XDocument(rootElement), catalog);
                                                                                               });
        }

        ///<summary>
        /// Writes Xml document to the provided path.
        ///</summary>
        ///<param name="document">Xml document</param>
        ///<param name="path">Path to save</param>
        static void Save(XDocument document, string path)
        {
            // FileMode.Create truncates an existing catalog. CloseOutput makes the writer's
            // dispose also close this stream.
            FileStream fileStream = new FileStream(path, FileMode.Create, FileAccess.Write);
            var xmlWriterSettings = new XmlWriterSettings
                                        {
                                                ConformanceLevel = ConformanceLevel.Document,
                                                Encoding = Encoding.UTF8,
                                                OmitXmlDeclaration = false,
                                                Indent = true,
                                                CloseOutput = true
                                        };

            using (XmlWriter xmlWriter = XmlWriter.Create(fileStream, xmlWriterSettings))
            {
                document.Save(xmlWriter);
            }
        }

        /// <summary>
        /// Handler to Rebuild Identifiers in Namespace
        /// Used to initialize pool after a System Restoration
        /// </summary>
        /// <param name="system">Pe System</param>
        /// <param name="notification">After System Backup Notification</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "notification", Justification = "notification not required but added because of structure of event subscriber")]
        [Subscribe(Source = typeof(PeSystem), Message = typeof(AfterSystemRestore))]
        public static void InitializePoolsOnSystemRestore(PeSystem system, AfterSystemRestore notification)
        {
            IdentifierPool pool;
            string upperDatabaseName = system.Namespace.ToUpperInvariant();
            // Only a pool that already exists is rebuilt; a restored database with no pool yet is
            // loaded lazily on first use. This lookup is done under the IdentifierPools lock.
            bool poolExists;
            lock (IdentifierPools)
            {
                poolExists = IdentifierPools.TryGetValue(upperDatabaseName, out pool);
            }

            if (poolExists)
            {
                // The restored identifiers are added with no transaction id, so they count as
                // committed at once. Entries already in the pool are not cleared first.
                SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(system.Namespace).ExecuteRequest(() =>
                {
                    // The load is tagged with this invocation id so that its completion
                    // notification is not applied as a commit or rollback.
                    poolCreationContextGuid = SvcExecutionContext.Current.Info.InvocationInfo.InvocationId;
                    lock (pool)
                    {
                        ((IEnumerable<IdentifierParameter>)SvcExecutionContext.Current.DataProvider.All<IdentifierParameter>()).ForEach(pool.AddInitialIdentifier);
                    }
                });
            }
        }

        /// <summary>
        /// Subscribes to Commit/Rollback Events from Data Layer
        /// to route the changes to the correct pool.
        /// </summary>
        /// <param name="source">Source of event.  Namespace In Our Case</param>
        /// <param name="notification">Service Tree Notification</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "source", Justification = "source not required but added because of structure of event subscriber")]
        [Subscribe(Source = typeof(object), Message = typeof(ServiceExecutionCompletionNotification))]
        public static void OnServiceExecutionCompleted(object source, ServiceExecutionCompletionNotification notification)
        {
            // Completions of the request that loaded base values are skipped, so the initial load
            // is never committed or rolled back as a transaction.
            if (poolCreationContextGuid == SvcExecutionContext.Current.Info.InvocationInfo.InvocationId)
            {
                return;
            }

            string database = SvcExecutionContext.Current.DataProvider.Database;
            // GLOBAL is matched in any case, but %SYS only with an exact, case-sensitive match.
            if (database.Equals("GLOBAL", StringComparison.OrdinalIgnoreCase) || database.Equals("%SYS"))
            { // No Identifiers in these databases
                return;
            }

            // This can create and load a pool for a database that had none, so the first
            // completion there also triggers the initial load.
            IdentifierPool pool = GetIdentifierPool(database);
            lock (pool)
            {
                // Any status other than Commit is treated as a rollback.
                if (notification.TransactionStatus == TransactionStatus.Commit)
                {
                    pool.CommitTransaction(notification.InMemoryLongEditionId);
                }
                else
                {
                    pool.RollbackTransaction(notification.InMemoryLongEditionId);
                }
            }
        }

        /// <summary>
        /// Subscribes to the system deletion event and removes the pool for the system.
        /// </summary>
        /// <param name="system">System being deleted</param>
        /// <param name="notification">Notification object</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "notification", Justification = "notification not required but added because of structure of event subscriber")]
        [Subscribe(Source = typeof(PeSystem), Message = typeof(FoundationEssentials.ClientNotification.SystemDeletionNotification))]
        public static void RemovePoolOnSystemDeletion(PeSystem system, FoundationEssentials.ClientNotification.SystemDeletionNotification notification)
        {
            string systemNamespaceUpper = system.Namespace.ToUpperInvariant();
            lock (IdentifierPools)
            {
                // Remove the pool of the system being deleted.
                if (IdentifierPools.ContainsKey(systemNamespaceUpper))
                {
                    // Later access to this database builds a fresh pool from the stored
                    // parameters, so the in-memory instance counters are reset.
                    IdentifierPools.Remove(systemNamespaceUpper);
                }
            }
        }

        /// <summary>
        /// Gets the unique name of an instance
        /// </summary>
        /// <param name="parent">Parent folder of the instance</param>
        /// <param name="templateIdentifier">Identifier from the template</param>
        /// <param name="isHierarchical">Boolean value indicating whether the system is operating in hierarchical mode.</param>
        /// <returns>Unique instance name</returns>
        public static string GetInstanceUniqueName(Folder parent, string templateIdentifier, bool isHierarchical)
        {
            IdentifierPool pool = GetIdentifierPool(SvcExecutionContext.Current.DataProvider.Database);
            lock (pool)
            {
                // "$" is removed only from the base name; the counter is still stored and looked
                // up under the raw template identifier.
                string originalName = templateIdentifier.Replace("$", string.Empty);
                var initialCounter = pool.GetUniqueNumberFor(templateIdentifier);
                var counter = initialCounter;
                // The lambda writes the last counter it tried back into counter. With a stored
                // value of 3, the candidates are NAME_3, NAME_4 and so on; if NAME_4 is free, 5 is
                // stored next.
                Func<long, string> nameCreatorHandler = (i) => originalName + "_" + (counter = initialCounter + i).ToString();
                // Any pooled parameter with the same identifier counts as a clash, whatever its
                // template.
                Func<ParameterLite, bool> uniquenessHandler = (pl) => false;
                var uniqueName = GetInstanceUniqueNameInternal(pool, parent, isHierarchical, nameCreatorHandler, uniquenessHandler);
                // The counter is advanced even when the name is never committed, so numbers can be
                // skipped but are not reused within this pool's lifetime.
                pool.SetUniqueNumberFor(templateIdentifier, counter + 1);
                return uniqueName.Item1;
            }
        }

        /// <summary>
        /// Gets the unique instance name for pasting instance
        /// </summary>
        /// <param name="parent">Parent folder of the instance </param>
        /// <param name="originalName">Original name of instance</param>
        /// <param name="templateIdentifier">Identifier of the template</param>
        /// <param name="isHierarchical">Boolean value indicating whether the system is operating in hierarchical mode.</param>
        /// <returns>Unique instance name</returns>
        public static string GetInstanceUniqueNameForPaste(Folder parent, string originalName, string templateIdentifier, bool isHierarchical)
        {
            IdentifierPool pool = GetIdentifierPool(SvcExecutionContext.Current.DataProvider.Database);
            lock (pool)
            {
                // The first try is the original name unchanged, then _1, _2 and so on.
                Func<long, string> nameCreatorHandler = (i) => originalName + (i == 0 ? string.Empty : "_" + i.ToString());
                // A clash counts only against parameters of the same template; an identical
                // identifier under another template is allowed.
                Func<ParameterLite, bool> uniquenessHandler = (pl) => pl.TemplateIdentifier != templateIdentifier;
                return GetInstanceUniqueNameInternal(pool, parent, isHierarchical, nameCreatorHandler, uniquenessHandler).Item1;
            }
        }

        /// <summary>
        /// Gets the unique name of the instance, returns the identifier along with the name
        /// </summary>
        /// <param name="parent">Parent folder of the instance</param>
        /// <param name="originalName">Original name of instance</param>
        /// <param name="hierarchical"> Boolean value indicating whether the system is working in hierarchical mode.</param>
        /// <param name="identifier">Returns calculated instance identifier</param>
        /// <returns>Unique instance name</returns>
        public static string GetInstanceUniqueNameForImportConflict(Folder parent, string originalName, bool hierarchical, out string identifier)
        {
            IdentifierPool pool = GetIdentifierPool(SvcExecutionContext.Current.DataProvider.Database);
            lock (pool)
            {
                // Numbering starts at _1, so an import conflict never keeps the original name.
                Func<long, string> nameCreatorHandler = (i) => originalName + "_" + (i + 1);
                Func<ParameterLite, bool> uniquenessHandler = (pl) => false;
                var name = GetInstanceUniqueNameInternal(pool, parent, hierarchical, nameCreatorHandler, uniquenessHandler);
                identifier = name.Item2;
                return name.Item1;
            }
        }
        
        /// <summary>
        /// Gets a unique name of the instance while moving it from one system to another
        /// </summary>
        /// <param name="parent">Parent folder of the instance</param>
        /// <param name="originalName">Name of the instance while exporting to XML</param>
        /// <param name="instanceKey">Key of the parameter </param>
        /// <param name="isHierarchical">Boolean value indicating whether the system is operating in hierarchical mode.</param>
        /// <returns>Unique name of the instance</returns>
        public static string GetInstanceUniqueNameForMove(Folder parent, string originalName, long instanceKey, bool isHierarchical)
        {
            IdentifierPool pool = GetIdentifierPool(SvcExecutionContext.Current.DataProvider.Database);
            lock (pool)
            {
                Func<long, string> nameCreatorHandler = (i) => originalName + (i == 0 ? string.Empty : "_" + i.ToString());
                // Only the moved instance itself may already hold the identifier; any other holder
                // forces a suffix.
                Func<ParameterLite, bool> uniquenessHandler = (pl) => pl.InstanceKey == instanceKey;
                return GetInstanceUniqueNameInternal(pool, parent, isHierarchical, nameCreatorHandler, uniquenessHandler).Item1;
            }
        }

        /// <summary>
        /// Gets the unique name of the instance when the instance name is directly being updated
        /// by the user
        /// </summary>
        /// <param name="pool">Identifier pool</param>
        /// <param name="parent">Parent folder of the instance</param>
        /// <param name="isHierarchical">Boolean value indicating whether the system is working in hierarchical mode.</param>
        /// <param name="nameCreatorHandler">Function which returns a reasonable name based on the parameter received</param>
        /// <param name="uniquenessHandler">Function which checks whether the parameter satisfies the condition for a parameter identifier to be considered unique</param>
        /// <returns>Returns the unique name for the instance to be used along with its corresponding identifier.</returns>
        static Tuple<string, string> GetInstanceUniqueNameInternal(
            IdentifierPool pool,
            Folder parent,
            bool isHierarchical,
            Func<long, string> nameCreatorHandler,
            Func<ParameterLite, bool> uniquenessHandler)
        {
            // The loop has no upper bound and only ends when a candidate passes the uniqueness
            // check, so the name creator must produce a new identifier on each step.
            int i = 0;
            string instanceName;
            string identifier;
            var namingRuleProvider = InstanceIdentifierProvider.Get();
            do
            {
                instanceName = nameCreatorHandler((long)i++);
                identifier = instanceName;
                if (isHierarchical)
                {
                    // In hierarchical mode, uniqueness is checked on the identifier derived from
                    // the parent folder, not on the bare name.
                    identifier = namingRuleProvider.CalculateInstanceIdentifier(parent, instanceName);
                }
            }
            while (!pool.GetParametersByIdentifier(identifier.ToUpperInvariant()).All(uniquenessHandler));

            // Item2 is the identifier that was checked, which is the bare name when not
            // hierarchical.
            return new Tuple<string, string>(instanceName, identifier);
        }

        /// <summary>
        /// Checks whether the instance identifier is unique or not
        /// </summary>
        /// <param name="identifier">Identifier of the instance</param>
        /// <param name="templateIdentifier">Template Identifier of the instance</param>
        /// <param name="instanceKey">Instance Key</param>
        /// <returns>True if it is unique</returns>
        public static bool IsInstanceIdentifierUnique(string identifier, string templateIdentifier, long instanceKey = -1L)
        {
            IdentifierPool pool = GetIdentifierPool(SvcExecutionContext.Current.DataProvider.Database);
            lock (pool)
            {
                // Unique when every holder is either this instance or belongs to another template;
                // an identifier with no holders is unique.
                return
                    pool.GetParametersByIdentifier(identifier.ToUpperInvariant())
                        .All(parameter => parameter.InstanceKey == instanceKey || parameter.TemplateIdentifier != templateIdentifier);
            }
        }

        /// <summary>
        /// Returns a boolean value indicating whether the identifier of the parameter provided is unique or not
        /// Also, returns the conflicting parameter if the identifier is not unique
        /// </summary>
        /// <param name="identifier">Identifier of the parameter</param>
        /// <param name="templateIdentifier">Template Identifier of the instance</param>
        /// <param name="conflictingParameter">Conflicting parameter the identifier value of which matches the provided identifier</param>
        /// <returns>True if it is unique</returns>
        public static bool IsIdentifierParameterUnique(string identifier, string templateIdentifier, out IdentifierParameter conflictingParameter)
        {
            IdentifierPool pool = GetIdentifierPool(SvcExecutionContext.Current.DataProvider.Database);
            lock (pool)
            {
                IEnumerable<ParameterLite> existingParameters = pool.GetParametersByIdentifier(identifier.ToUpperInvariant());
                conflictingParameter = null;
                // Only the first same-template holder is examined; the loop always returns on its
                // first pass.
                foreach (ParameterLite existingParameter in existingParameters.Where(existingParameter => existingParameter.TemplateIdentifier == templateIdentifier))
                {
                    try
                    {
                        // checking whether a parameter from the pool exists online.
                        // if found, fetch that parameter's metadata and return it as the conflicting parameter
                        conflictingParameter = SvcExecutionContext.Current.DataProvider.Open<IdentifierParameter>(existingParameter.Key);
                    }
                    catch (EntityNotFoundException)
                    {
                        // if an identifier parameter is not found, it means that the identifier with that value doesn't exist online.
                        conflictingParameter = null;
                    }

                    // return false if an identifier of this value is found regardless whether the identifier exists online or not.
                    return false;
                }

                // Reached only when no holder of this identifier shares the template.
                return true;
            }
        }
    }
}
