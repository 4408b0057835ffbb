/*
 * Keeps interface links consistent across the solver, the two linked instances and their
 * interfaces, and rewrites stored foreign keys around a system backup and restore. Creating a link
 * locks both instances, creates the solver link when both interfaces are non-null, then attaches
 * one InterfaceLink object to each instance and interface; removing a link undoes these steps for
 * every end that is neither Suppressed nor Evicted. Before a backup, catalogs of ports and local
 * content references are written as XML beside the database, pairing each stored key with a
 * signature or identifier. After a restore, those catalogs are read back, each old key is resolved
 * to the current key by that signature or identifier, and update statements move referencing rows
 * from old keys to new keys in two passes.
 */
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Linq;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Solver;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.DataTypeUtils;

namespace JaldeMex.ProcessExpert.Instantiation
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;

    using JaldeMex.ProcessExpert.Repository;


    public static class Domain
    {
        /// <summary>
        /// Name of the port catalog that HandleSystemBackup writes and FixPortRef reads, both in
        /// the directory the data context reports for the system's namespace.
        /// </summary>
        public const string PortCatalogFileName = "portcatalog.xml";

        public static bool IsInterfaceLinkExist = false;
        /// <summary>
        /// Name of the catalog that FixInstanceFacetRef reads on restore; the handlers here only
        /// read this file.
        /// </summary>
        public const string InstanceCatalogFileName = "instancecatalog.xml";

        /// <summary>
        /// Name of the catalog that CreateLocalContentRefrence writes and FixLocalContentRefrence
        /// reads back.
        /// </summary>
        public const string LocalRefCatalogFileName = "localRefcatalog.xml";

        /// <summary>
        /// Detaching runs before Evict, so RemoveInterfaceLink reads the link's instances,
        /// interfaces and roles before the link is evicted.
        /// </summary>
        public static void DeleteInterfaceLink(InterfaceLink link)
        {
            RemoveInterfaceLink(link);
            link.Evict();
        }

        /// <summary>
        /// An end counts as live when its instance is neither Suppressed nor Evicted. The solver
        /// link is removed when at least one end is live, and each live end drops the link from
        /// both its instance and its interface; for example, with the source Evicted and the
        /// destination live, the solver link and the destination's references are removed while the
        /// source is left untouched.
        /// </summary>
        private static void RemoveInterfaceLink(InterfaceLink link)
        {
            bool shouldRemoveAtSolverLevel =
                link.SourceInstance.EntityState != EntityState.Suppressed && link.SourceInstance.EntityState != EntityState.Evicted;

            shouldRemoveAtSolverLevel = shouldRemoveAtSolverLevel ||
                                        (link.DestinationInstance.EntityState != EntityState.Suppressed && link.DestinationInstance.EntityState != EntityState.Evicted);

            if (shouldRemoveAtSolverLevel)
            {
                Solver.Interface.RemoveLink(link.SourceRole, link.DestinationRole);
            }

            if (link.SourceInstance.EntityState != EntityState.Suppressed && link.SourceInstance.EntityState != EntityState.Evicted)
            {
                link.SourceInstance.RemoveInterfaceLink(link);
                link.SourceInterface.RemoveInterfaceLink(link);
            }

            if (link.DestinationInstance.EntityState != EntityState.Suppressed && link.DestinationInstance.EntityState != EntityState.Evicted)
            {
                link.DestinationInstance.RemoveInterfaceLink(link);
                link.DestinationInterface.RemoveInterfaceLink(link);
            }
        }

        /// <summary>
        /// Re-points an existing link by detaching it, updating its ends and re-creating it with
        /// the same InterfaceLink object, so callers holding that object keep using it. A null link
        /// does nothing.
        /// </summary>
        public static void ModifyInterfaceLinkDestination(InterfaceLink link, Instance destinationInstance, InstanceInterface destinationInterface)
        {
            if (link != null)
            {
                Instance source = null;
                InstanceInterface sourceInterface = null;
                // When the current source is the new destination, the old destination becomes the
                // source, which reverses the link; otherwise the source stays. For example,
                // re-pointing A→B to A gives B→A, while re-pointing it to C gives A→C.
                if (link.SourceInstance.Identifier == destinationInstance.Identifier)
                {
                    source = link.DestinationInstance;
                    sourceInterface = link.DestinationInterface;
                }
                else
                {
                    source = link.SourceInstance;
                    sourceInterface = link.SourceInterface;
                }

                RemoveInterfaceLink(link);
                link.ModifyLinkDestination(destinationInstance, destinationInterface);
                link.ModifyLinkSource(source, sourceInterface);
                // throwException is true here, so a solver refusal raises
                // InterfaceLinkCreationException; by this point the link is already detached from
                // its old ends.
                Domain.CreateInterfaceLink(source, sourceInterface, destinationInstance, destinationInterface, true, link);
            }
        }

        /// <summary>
        /// Checks a prospective link without changing anything; reasonForFailure is empty on
        /// success, and newLink is passed through to the solver check. Null interfaces can be
        /// linked only to each other, and such a pair skips the solver entirely.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.CsParser", "SE4000:SyntaxException", Justification = "contains more than 5 parameters")]
        public static bool CanCreateInterfaceLink(Instance sourceInstance, InstanceInterface sourceInterface, Instance destinationInstance, InstanceInterface destinationInterface, out string reasonForFailure, bool newLink = true)
        {
            reasonForFailure = string.Empty;
            if (sourceInstance == destinationInstance)
            {
                reasonForFailure = "Source and destination instances cannot be same";
                return false;
            }

            if (sourceInterface.IsNull && destinationInterface.IsNull)
            {
                return true;
            }

            if ((sourceInterface.IsNull && !destinationInterface.IsNull) || (!sourceInterface.IsNull && destinationInterface.IsNull))
            {
                reasonForFailure = "Both the source and destination should be of type null interface for null interface link";
                return false;
            }

            // The solver's Role objects are looked up in each instance's solver template by the
            // interface's FullPath, and the solver both decides and fills reasonForFailure.
            var solverLink = sourceInstance.SolverInstance.GetObject<Role>(sourceInterface.FullPath);
            var solverExposed = destinationInstance.SolverInstance.GetObject<Role>(destinationInterface.FullPath);
            return Solver.Interface.CanCreateLink(solverLink, solverExposed, out reasonForFailure, newLink);
        }

        /// <summary>
        /// Shared body of CreateInterfaceLink and TryCreateInterfaceLink, also used by
        /// ModifyInterfaceLinkDestination with an existing link object. With throwException false,
        /// a solver refusal returns null and failures while adding the link to an instance are
        /// swallowed; with true, both propagate.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.CsParser", "SE4000:SyntaxException", Justification = "Contains more than 5 parameters")]
        private static InterfaceLink CreateInterfaceLink(Instance sourceInstance, InstanceInterface sourceInterface, Instance destinationInstance, InstanceInterface destinationInterface, bool throwException, InterfaceLink interfaceLink = null)
        {
            // Both instances are locked for modification before any solver or link state is
            // changed.
            sourceInstance.LockForModification(sourceInstance.Identifier);
            destinationInstance.LockForModification(destinationInstance.Identifier);
            // If either interface is null, no solver link is made and only the object-level link
            // is built below.
            if (!sourceInterface.IsNull && !destinationInterface.IsNull)
            {
                var solverLink = sourceInstance.SolverInstance.GetObject<Role>(sourceInterface.FullPath);
                var solverExposed = destinationInstance.SolverInstance.GetObject<Role>(destinationInterface.FullPath);
                string reasonForFailure;
                if (!Solver.Interface.CreateLink(solverLink, solverExposed, out reasonForFailure))
                {
                    if (!throwException)
                    {
                        return null;
                    }

                    throw new InterfaceLinkCreationException(reasonForFailure, sourceInstance, sourceInterface, destinationInstance, destinationInterface);
                }
            }

            // A supplied link keeps its identity; otherwise a new link is built from the four
            // ends.
            if (interfaceLink == null)
            {
                interfaceLink = new InterfaceLink(sourceInstance, sourceInterface, destinationInstance, destinationInterface);
            }

            AddInterfaceLink(sourceInstance, interfaceLink, throwException);
            // This check keeps one instance from receiving the same link twice when both ends are
            // the same instance.
            if (destinationInstance != sourceInstance)
            {
                AddInterfaceLink(destinationInstance, interfaceLink, throwException);
            }

            // Interfaces are attached last, after both instances, and without the try/catch that
            // guards the instance step.
            sourceInterface.AddInterfaceLink(interfaceLink);
            destinationInterface.AddInterfaceLink(interfaceLink);

            return interfaceLink;
        }

        /// <summary>
        /// Attaches the link to one instance and refreshes that instance's progress; with
        /// throwException false, any exception from either call is caught and dropped, so the
        /// caller continues with the remaining ends.
        /// </summary>
        private static void AddInterfaceLink(Instance instance, InterfaceLink interfaceLink, bool throwException)
        {
            try
            {
                instance.AddInterfaceLink(interfaceLink);
                instance.SyncProgressOnInstanceUpdate();
            }
            catch
            {
                if (throwException)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Throwing variant: a solver refusal raises InterfaceLinkCreationException carrying the
        /// solver's message and all four ends.
        /// </summary>
        public static InterfaceLink CreateInterfaceLink(Instance sourceInstance, InstanceInterface sourceInterface, Instance destinationInstance, InstanceInterface destinationInterface)
        {
            return CreateInterfaceLink(sourceInstance, sourceInterface, destinationInstance, destinationInterface, true);
        }

        /// <summary>
        /// Non-throwing variant: returns null when the solver refuses the link.
        /// </summary>
        public static InterfaceLink TryCreateInterfaceLink(Instance sourceInstance, InstanceInterface sourceInterface, Instance destinationInstance, InstanceInterface destinationInterface)
        {
            return CreateInterfaceLink(sourceInstance, sourceInterface, destinationInstance, destinationInterface, false);
        }

        /// <summary>
        /// Returns a snapshot of the source instance's links whose destination end is
        /// destinationInstance; links stored with the ends the other way round are not included.
        /// </summary>
        public static IList<InterfaceLink> GetInterfaceLinks(Instance sourceInstance, Instance destinationInstance)
        {
            return sourceInstance.InterfaceLinks.Where(link => link.DestinationInstance == destinationInstance).ToList();
        }

        public static void DeleteInterfaceLinks(Instance sourceInstance, Instance destinationInstance)
        {
            // The ToList copy is taken before deleting, because DeleteInterfaceLink removes each
            // link from the source instance's collection that is being filtered.
            foreach (var link in sourceInstance.InterfaceLinks.Where(link => link.DestinationInstance == destinationInstance).ToList())
            {
                DeleteInterfaceLink(link);
            }
        }

        /// <summary>
        /// Event handler that removes every link attached to the instance's disabled exposed
        /// interfaces; the event argument only selects the subscription.
        /// </summary>
        [Subscribe]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "interfaceDisableEvent", Justification = "interfaceDisableEvent not required but added because of structure of event subscriber")]
        public static void OnInstanceCommitted(Instance instance, InterfaceDisableEvent interfaceDisableEvent)
        {
            // Each interface's links are copied with ToList before any of them is deleted, because
            // deletion removes links from that interface's collection.
            var linksToBeRemoved = instance.ExposedInterfaces.Where(@interface => !@interface.IsEnabled).Select(@interface => @interface.InterfaceLinks.ToList()).SelectMany(links => links, (links, link) => link);
            foreach (var linkToBeRemoved in linksToBeRemoved)
            {
                DeleteInterfaceLink(linkToBeRemoved);
            }
        }

        /// <summary>
        /// Normalises a parameter value through CultureSpecificDataConverter with both the source
        /// and target culture set to invariant, passing the parameter's Type and, for enumeration
        /// parameters, its enumeration list.
        /// </summary>
        public static string ConvertFromPlatformToInvariantCultureFormat(InstanceParameter parameter, string value)
        {
            string invariantValue;
            // A null or empty value is returned as it is unless the parameter type is
            // CanonicalType.Null, in which case it still goes through the converter.
            if (string.IsNullOrEmpty(value) && parameter.Type != CanonicalType.Null)
            {
                invariantValue = value;
                return invariantValue;
            }

            // The $Area and $Name parameters are returned unchanged, whatever their content.
            if (parameter.Identifier == "$Area" || parameter.Identifier == "$Name")
            {
                invariantValue = value;
                return invariantValue;
            }

            IList<Enumeration> enumerations = null;

            // Enumerations stay null for every other type.
            if (parameter.Type == CanonicalType.Enumeration)
            {
                enumerations = parameter.Enumerations;
            }

            {
                CultureSpecificDataConverter.ConvertToSpecificCultureFormat(
                    new CultureSpecificConversionDataInfo
                    {
                        SourceDataValue = value,
                        SourceDataType = parameter.Type,
                        CurrentDataCulture = CultureInfo.InvariantCulture,
                        TargetDataCulture = CultureInfo.InvariantCulture
                    },
                    enumerations,
                    out invariantValue);
            }

            return invariantValue;
        }

        /// <summary>
        /// Runs before a system backup. It records each distinct port referenced by any
        /// InstanceInterface, with the port's key, the signature of its interface and its role, and
        /// then records local content references, so that a later restore can find the new keys.
        /// </summary>
        [Subscribe(Source = typeof(PeSystem), Message = typeof(BeforeSystemBackup))]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "notification", Justification = "notification not required but added because of structure of event subscriber")]
        public static void HandleSystemBackup(PeSystem system, BeforeSystemBackup notification)
        {
            // The catalog goes in the directory the data context reports for the system's
            // namespace, which also names the execution scope below.
            var context = (Context)SvcExecutionContext.Current.DataProvider;
            var database = system.Namespace;
            var directory = context.Directory(database);
            var catalog = Path.Combine(directory, PortCatalogFileName);

            SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(database).ExecuteRequest(() =>
            {
                var rootElement = new XElement("Catalog");

                // Distinct collapses interfaces that share one port into one catalog entry;
                // interfaces without a port yield null and are skipped.
                foreach (var port in context.All<InstanceInterface>().Select(i => i.Port).Distinct())
                {
                    if (port != null)
                    {
                        var e = new XElement("Port");
                        e.Add(new XAttribute("Id", port.Key));
                        e.Add(new XElement("Signature", port.Interface.Signature));
                        e.Add(new XElement("Role", port.Role));
                        rootElement.Add(e);
                    }
                }

                Save(new XDocument(rootElement), catalog);
            });

            // Runs after the port catalog has been saved, and opens its own execution scope for
            // the same database.
            CreateLocalContentRefrence(database);
        }

        /// <summary>
        /// Writes one Content element per distinct content object referenced by any
        /// LocalContentReference, with its key as Id plus its signature, version and identifier; on
        /// restore, entries are matched by Identifier alone.
        /// </summary>
        private static void CreateLocalContentRefrence(string database)
        {
            var context = (Context)SvcExecutionContext.Current.DataProvider;
            var directory = context.Directory(database);
            var catalog = Path.Combine(directory, LocalRefCatalogFileName);
            SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(database).ExecuteRequest(() =>
            {
                var rootElement = new XElement("Catalog");

                foreach (var localRef in context.All<LocalContentReference>().Select(l => l.Content).Distinct())
                {
                        var element = new XElement("Content");
                        element.Add(new XAttribute("Id", localRef.Key));
                        element.Add(new XElement("Signature", localRef.Signature));
                        element.Add(new XElement("Version", localRef.Version));
                        element.Add(new XElement("Identifier", localRef.Identifier));
                        rootElement.Add(element);
                }
                Save(new XDocument(rootElement), catalog);
            });
        }

        /// <summary>
        /// Writes the XML as indented UTF-8 with a declaration; FileMode.Create replaces any
        /// existing catalog of the same name.
        /// </summary>
        private static void Save(XDocument document, string path)
        {
            using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                var settings = new XmlWriterSettings
                {
                    ConformanceLevel = ConformanceLevel.Document,
                    Encoding = System.Text.Encoding.UTF8,
                    OmitXmlDeclaration = false,
                    Indent = true,
                    CloseOutput = true
                };

                using (XmlWriter writer = XmlWriter.Create(stream, settings))
                {
                    document.Save(writer);
                }
            }
        }

        /// <summary>
        /// Reads a catalog with DTD processing prohibited and no resolver, so a file containing a
        /// DTD fails to load with an XmlException instead of being expanded.
        /// </summary>
        private static XDocument LoadCatalog(string path)
        {
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            using (var reader = XmlReader.Create(path, settings))
            {
                return XDocument.Load(reader);
            }
        }

        /// <summary>
        /// After a restore, rewrites stored template, port, template-facet and local content keys
        /// from the values saved in the catalogs to the keys the restored data now uses, matching
        /// by signature or identifier.
        /// </summary>
        [Subscribe(Source = typeof(PeSystem), Message = typeof(AfterSystemRestore))]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "notification", Justification = "notification not required but added because of structure of event subscriber")]

        // This Event subscriber is used to fix template ref
        public static void FixTemplateRefOnSystemRestore(PeSystem system, AfterSystemRestore notification)
        {
            var context = (Context)SvcExecutionContext.Current.DataProvider;
            var database = system.Namespace;
            var directory = context.Directory(database);
            // xrefs.xml supplies the template mappings; each catalog path is opened directly, so a
            // missing file makes XmlReader.Create throw and stops the remaining rewrites.
            var catalog = Path.Combine(directory, "xrefs.xml");
            var portCatalog = Path.Combine(directory, PortCatalogFileName);
            var instanceCatalog = Path.Combine(directory, InstanceCatalogFileName);
            var localRefCatalog = Path.Combine(directory, LocalRefCatalogFileName);

            // All four rewrites run in one execution scope for the restored database, in this
            // order: templates, ports, instance facets and structs, then local content.
            SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(database).ExecuteRequest(() =>
            {
                FixTemplateRef(catalog);
                FixPortRef(portCatalog);
                FixInstanceFacetRef(instanceCatalog);
                FixLocalContentRefrence(localRefCatalog);

            });
        }

        /// <summary>
        /// Each Port entry maps its stored key to the current port key: the interface is found by
        /// signature and then indexed by role. It applies the same two-pass update as RemapKeys,
        /// written out inline.
        /// </summary>
        private static void FixPortRef(string  catalog)
        {
            var context = (Context)SvcExecutionContext.Current.DataProvider;
            var document = LoadCatalog(catalog);
            var mappings = new List<KeyValuePair<long, long>>();
            foreach (var entry in document.Element("Catalog").Elements())
            {
                var refKey = entry.Attribute("Id").Value.ToLong();
                var signature = new Guid(entry.Element("Signature").Value);
                RoleType role;
                // Role text is parsed case-insensitively; text that names no RoleType falls back
                // to RoleType.Null.
                if (!Enum.TryParse(entry.Element("Role").Value, true, out role)) role = RoleType.Null;
                var currentKey = context.First<Templatization.Interface>("Signature = ?", signature)[role].Key;
                mappings.Add(new KeyValuePair<long, long>(refKey, currentKey));
            }

            // Old keys are first moved to interim negative values, so a new key that equals a
            // later entry's old key is not rewritten a second time.
            foreach (var mapping in mappings)
            {
                using (var statement = context.CreateStatement())
                {
                    statement.Prepare(@"
                Update JaldeMex_ProcessExpert_Instantiation.InstanceInterface set Port = ?
                 WHERE Port = ?");
                    // -key-1 is negative for every key from zero up, so 0 is parked at -1 and 7 at
                    // -8, clear of any real key.
                    using (statement.Execute(-mapping.Key - 1, mapping.Key))
                    {
                    }
                }
            }

            // Worked example: mappings 5→7 and 7→9 first park the rows as -6 and -8, then set -6
            // to 7 and -8 to 9. Done in a single pass, rows that began at 5 would move to 7 and
            // then on to 9.
            foreach (var mapping in mappings)
            {
                using (var statement = context.CreateStatement())
                {
                    statement.Prepare(@"
                Update JaldeMex_ProcessExpert_Instantiation.InstanceInterface set Port = ?
                 WHERE Port = ?");
                    using (statement.Execute(mapping.Value, -mapping.Key - 1))
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Maps each xrefs entry's stored template key to the key of the first template with the
        /// same signature, then rewrites Instance.Template.
        /// </summary>
        private static void FixTemplateRef(string  catalog)
        {
            var context = (Context)SvcExecutionContext.Current.DataProvider;
            var document = LoadCatalog(catalog);
            var mappings = new List<KeyValuePair<long, long>>();
            foreach (var entry in document.Element("Catalog").Elements())
            {
                var refKey = entry.Attribute("Id").Value.ToLong();
                var signature = new Guid(entry.Element("Signature").Value);
                var currentKey = context.First<Templatization.Template>("Signature = ?", signature).Key;
                mappings.Add(new KeyValuePair<long, long>(refKey, currentKey));
            }

            RemapKeys(context, @"
                Update JaldeMex_ProcessExpert_Instantiation.Instance set Template = ?
                 WHERE Template = ?", mappings);
        }

        /// <summary>
        /// Resolves template keys by signature as FixTemplateRef does, then applies the same
        /// mappings to InstanceFacet and InstanceStruct in two separate RemapKeys calls, each with
        /// its own two passes.
        /// </summary>
        private static void FixInstanceFacetRef(string  catalog)
        {
            var context = (Context)SvcExecutionContext.Current.DataProvider;
            var document = LoadCatalog(catalog);
            var mappings = new List<KeyValuePair<long, long>>();
            foreach (var entry in document.Element("Catalog").Elements())
            {
                var refKey = entry.Attribute("Id").Value.ToLong();
                var signature = new Guid(entry.Element("Signature").Value);
                var currentKey = context.First<Templatization.Template>("Signature = ?", signature).Key;
                mappings.Add(new KeyValuePair<long, long>(refKey, currentKey));
            }

            RemapKeys(context, @"
                Update JaldeMex_ProcessExpert_Application.InstanceFacet set Template = ?
                 WHERE Template = ?", mappings);
            RemapKeys(context, @"
                Update JaldeMex_ProcessExpert_Instantiation.InstanceStruct set Template = ?
                 WHERE Template = ?", mappings);
        }

        /// <summary>
        /// Matches each content entry to GlobalContent by its Identifier text, ignoring the saved
        /// signature and version, then rewrites LocalContentReference.Content.
        /// </summary>
        private static void FixLocalContentRefrence(string  catalog)
        {
            var context = (Context)SvcExecutionContext.Current.DataProvider;
            var document = LoadCatalog(catalog);
            var mappings = new List<KeyValuePair<long, long>>();
            foreach (var entry in document.Element("Catalog").Elements())
            {
                var refKey = entry.Attribute("Id").Value.ToLong();
                var uid = entry.Element("Identifier").Value.ToString();
                var currentKey = context.First<GlobalContent>("Identifier = ?", uid).Key;
                mappings.Add(new KeyValuePair<long, long>(refKey, currentKey));
            }

            RemapKeys(context, @"
                 Update JaldeMex_ProcessExpert_Repository.LocalContentReference set Content = ?
                 WHERE Content = ?", mappings);
        }

        /// <summary>
        /// Runs the update (new key, old key) for each mapping. Old keys are first moved to interim
        /// negative values, so a new key that equals a later entry's old key is not rewritten a
        /// second time.
        /// </summary>
        private static void RemapKeys(Context context, string sql, List<KeyValuePair<long, long>> mappings)
        {
            // Every mapping is parked before any is finalised. An empty list runs no statements,
            // and a fresh statement is prepared for each execution.
            foreach (var mapping in mappings)
            {
                using (var statement = context.CreateStatement())
                {
                    statement.Prepare(sql);
                    using (statement.Execute(-mapping.Key - 1, mapping.Key))
                    {
                    }
                }
            }

            foreach (var mapping in mappings)
            {
                using (var statement = context.CreateStatement())
                {
                    statement.Prepare(sql);
                    // An old key that no stored row holds simply updates nothing in either pass.
                    using (statement.Execute(mapping.Value, -mapping.Key - 1))
                    {
                    }
                }
            }
        }
        private static void FixInstanceDataConflicts(Context context)
        {
            var allInstances = context.All<Instance>();
            foreach (var instance in allInstances)
            {
                instance.SynchronizeConflictParameter();
            }
        }

    }
}
