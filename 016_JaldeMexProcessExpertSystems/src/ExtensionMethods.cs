#define CODE_ANALYSIS

using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;

using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils.Configuration;
using JaldeMex.ProcessExpert.Systems.ReportGeneration;

using System;

namespace JaldeMex.ProcessExpert.Systems
{
    /// <summary>
    /// Hierarchy extension methods.
    /// </summary>
    public static class HierarchyLockingExtension
    {
        /// <summary>
        /// Locks the node for deletion.
        /// </summary>
        /// <param name="sender">The group.</param>
        public static void Lock(this Group sender)
        {
            // The lock key is the formatted path, so a Root is locked by its identifier and any
            // other group by its full path.
            LockingExtension.LockForDeletion(sender, Helper.Format(sender));
        }

        /// <summary>
        /// Locks the node and outer (parent) node for deletion.
        /// </summary>
        /// <param name="sender">The group.</param>
        public static void OuterLock(this Node sender)
        {
            LockingExtension.LockForDeletion(sender, Helper.Format(sender));
            if (sender.Parent != null)
            {
                // The parent is locked as well, so that a node being moved or edited cannot lose
                // its container to a concurrent deletion; a node without a parent locks only
                // itself.
                LockingExtension.LockForDeletion(sender.Parent, Helper.Format(sender.Parent));
            }
        }

        /// <summary>
        /// Locks the group and all its inner (child) groups for deletion.
        /// </summary>
        /// <param name="sender">The group.</param>
        public static void LockHierarchy(this Group sender)
        {
            LockingExtension.LockForDeletion(sender, Helper.Format(sender));
            if (sender.Parent != null)
            {
                LockingExtension.LockForDeletion(sender.Parent, Helper.Format(sender.Parent));
            }

            // Collect walks nested collectables, so every group below this one at any depth is
            // locked, not just direct children.
            foreach (var child in sender.Collect<Group>())
            {
                LockingExtension.LockForDeletion(child, Helper.Format(child));
            }
        }
    }

    /// <summary>
    /// Provides methods to generate and verify node identifiers.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type Helper.")]
    public static class Helper
    {
        /// <summary>
        /// Splitter
        /// </summary>
        public const char Splitter = '_';

        /// <summary>
        /// PathSeparator
        /// </summary>
        public const string PathSeparator = @"\";

        /// <summary>
        /// Systems
        /// </summary>
        public const string Systems = "System(s)";

        /// <summary>
        /// Folders
        /// </summary>
        public const string Folders = "Folder(s)";

        /// <summary>
        /// Identifiers are compared ordinally and case-insensitively, so "Pump_1" and "PUMP_1"
        /// count as the same identifier.
        /// </summary>
        public const StringComparison Comparison = StringComparison.OrdinalIgnoreCase;

        /// <summary>
        /// Generates the identifier.
        /// </summary>
        /// <param name="list">The list.</param>
        /// <param name="etymon">The etymon.</param>
        /// <returns>A unique identifier.</returns>
        public static string GenerateIdentifier(IEnumerable<string> list, string etymon)
        {
            // The sequence is materialized once, because it is searched on every pass of the loop
            // below and a lazy query would be re-run each time.
            list = list.ToList();
            var i = 1;
            while (true)
            {
                // Candidates are numbered from 1 upward with the splitter between, for example
                // "Pump_1", "Pump_2"; the first one not already present, case-insensitively, is
                // returned.
                var identifier = string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", etymon, Splitter, i);
                if (!Contains(list, identifier))
                {
                    return identifier;
                }

                i++;
            }
        }

        /// <summary>
        /// Validates the identifier.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <exception cref="JaldeMex.ProcessExpert.Core.Exceptions.IdentifierNotValidException">Identifier is empty.</exception>
        /// <exception cref="JaldeMex.ProcessExpert.Core.Exceptions.IdentifierNotValidException">Special characters except &#39;_&#39; are not allowed.</exception>
        /// <exception cref="JaldeMex.ProcessExpert.Core.Exceptions.IdentifierNotValidException">Identifier must start with a letter.</exception>
        public static void ValidateIdentifier(string identifier)
        {
            // Null, empty and whitespace-only identifiers are rejected first, which also keeps the
            // index access below from failing on an empty string.
            if (string.IsNullOrWhiteSpace(identifier))
            {
                throw new IdentifierNotValidException(null, "Identifier is empty.");
            }

            if (identifier.ContainsSpecialCharacter())
            {
                throw new IdentifierNotValidException(null, "Special characters except '_' are not allowed.");
            }

            // This check runs after the special-character check, so an identifier that begins with
            // a digit or an underscore fails here.
            if (!char.IsLetter(identifier[0]))
            {
                throw new IdentifierNotValidException(null, "Identifier must start with a letter.");
            }
        }

        /// <summary>
        /// Validates the identifier.
        /// </summary>
        /// <param name="list">The list.</param>
        /// <param name="identifier">The identifier.</param>
        /// <exception cref="IdentifierNotValidException">Identifier is not unique.</exception>
        public static void ValidateIdentifier(IEnumerable<string> list, string identifier)
        {
            // Format rules are checked before uniqueness, so an invalid identifier reports its
            // format problem even when it is also a duplicate.
            ValidateIdentifier(identifier);
            if (Contains(list, identifier))
            {
                throw new IdentifierNotValidException(null, "Identifier is not unique.");
            }
        }

        /// <summary>
        /// Verify that list not containing identifier.
        /// </summary>
        /// <param name="list">List of system identifier.</param>
        /// <param name="identifier">System identifier.</param>
        /// <returns>True if list has system identifier.</returns>
        public static bool Contains(IEnumerable<string> list, string identifier)
        {
            return list.Any((string item) => string.Compare(item, identifier, Comparison) == 0);
        }

        /// <summary>
        /// Gets the PeSystem object with the given system namespace.
        /// </summary>
        /// <param name="systemNamespace">The namespace of the PeSystem.</param>
        /// <returns>PeSystem object.</returns>
        public static PeSystem GetSystemFromNamespace(string systemNamespace)
        {
            // This returns null when no system matches; note that a system whose Namespace is null
            // would throw here.
            return PeSystem.All.FirstOrDefault(x => x.Namespace.Equals(systemNamespace, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Gets the PeSystem object with the given system namespace.
        /// </summary>
        /// <param name="systemNamespace">The namespace of the PeSystem.</param>
        /// <returns>PeSystem object.</returns>
        public static string GetSystemIdentifier(string systemNamespace)
        {
            // When no system matches the namespace, an empty string is returned instead of null.
            return GetSystemFromNamespace(systemNamespace) != null ?
                    GetSystemFromNamespace(systemNamespace).Identifier : string.Empty;
        }

        /// <summary>
        /// Gets the system entity.
        /// </summary>
        /// <param name="id">identifier.</param>
        /// <returns>System Entity</returns>
        public static Entity GetSystemEntity(long id)
        {
            return SvcExecutionContext.Current.DataProvider.Open<Entity>(id);
        }

        /// <summary>
        /// Gets the report template.
        /// </summary>
        /// <param name="systemName">System Name.</param>
        /// <returns>Report Template Entity Object</returns>
        public static JaldeMex.ProcessExpert.Systems.ReportGeneration.ReportTemplate GetReportTemplate(string systemName)
        {
            // Looks up the template whose SystemName column equals the given name, using a
            // parameterized query.
            return SvcExecutionContext.Current.DataProvider.First<JaldeMex.ProcessExpert.Systems.ReportGeneration.ReportTemplate>("SystemName = ?", systemName);
        }

        /// <summary>
        /// Gets the comparer.
        /// </summary>
        public static StringComparer Comparer
        {
            get
            {
                return StringComparer.OrdinalIgnoreCase;
            }
        }

        /// <summary>
        /// Collects all children of given type including children of the children.
        /// </summary>
        /// <typeparam name="T">The type.</typeparam>
        /// <param name="collection">The collection.</param>
        /// <returns>The looked up children.</returns>
        public static IEnumerable<T> Collect<T>(this System.Collections.IEnumerable collection)
        {
            // Matching items are yielded before their own children, so the order is depth-first
            // pre-order.
            foreach (var item in collection)
            {
                if (item is T)
                {
                    yield return (T)item;
                }

                // An item that is both a T and collectable is yielded once itself and then
                // searched for nested matches.
                var e = item as ICollectable;
                if (e != null)
                {
                    foreach (var i in e.Collect<T>())
                    {
                        yield return i;
                    }
                }
            }
        }

        /// <summary>
        /// Formats the specified group to its full path.
        /// </summary>
        /// <param name="group">The node.</param>
        /// <returns>The full path.</returns>
        public static string Format(Group group)
        {
            if (group is Root)
            {
                return group.Identifier;
            }
            else
            {
                return group.FullPath();
            }
        }

        /// <summary>
        /// Formats the specified node.
        /// </summary>
        /// <param name="sender">The node.</param>
        /// <returns>A path or identifier.</returns>
        public static string Format(Node sender)
        {
            return sender.Identifier;
        }

        /// <summary>
        /// Formats the specified node.
        /// </summary>
        /// <param name="sender">The node.</param>
        /// <param name="fullPath">If set to <c>true</c> [full path].</param>
        /// <returns>A path or identifier.</returns>
        public static string Format(Node sender, bool fullPath)
        {
            // With fullPath set, the result is the parent's formatted path, a backslash, then this
            // node's identifier, for example "Root\Area\Pump_1"; this requires Parent to be
            // non-null.
            return fullPath ? Format(Format(sender), sender.Parent) : Format(sender);
        }

        /// <summary>
        /// Formats with path.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <param name="group">The group.</param>
        /// <returns>Path string.</returns>
        public static string Format(string identifier, Group group)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", Format(group), PathSeparator, identifier);
        }

        /// <summary>
        /// Get generated files path from settings.
        /// </summary>
        /// <param name="systemName">System Name.</param>
        /// <returns>Generated File Path.</returns>
        public static string GetGeneratedFilesPath(string systemName)
        {
            // An empty result from any step below falls back to the directory of the cache
            // database file.
            string generatedExportPath = string.Empty;

            //// Get system namespace from system name.
            string databaseName = PeSystem.All.FirstOrDefault(item => item.Identifier.Equals(systemName))?.Namespace;

            //// Get setting items based on namepsace.
            SystemSettings systemSettings = PeSystem.AllSystemSettings.FirstOrDefault(system => system.Database.Equals(databaseName));

            //// Get GeneratedFilesPath setting.
            ISystemSettings generatedFilePathSetting = systemSettings?.ChildSettingsList.FirstOrDefault(item => item is GeneratedFilesPathSetting);

            // A missing system, missing settings or missing path setting all end up here with a
            // null value, so the default path is used.
            if (generatedFilePathSetting != null)
            {
                //// Get generated export path.
                generatedExportPath = GetAbsolutePath((generatedFilePathSetting as GeneratedFilesPathSetting).CalculatedExportPath);
            }

            //// If path is not valid then return default path where files are generated.
            if (string.IsNullOrWhiteSpace(generatedExportPath))
            {
                //// Get directory from file
                generatedExportPath = Path.GetDirectoryName(new ConfigurationFile().GetParameterValuePath(BrandingResourceMapper.CacheConfigSection, "db"));
            }

            return generatedExportPath;
        }

        /// <summary>
        /// Gets the absolute path of the 3 tier server.
        /// </summary>
        /// <param name="savedPath">The saved path.</param>
        /// <returns>Absolute path string.</returns>
        public static string GetAbsolutePath(string savedPath)
        {
            string path = savedPath;
            string computerName = string.Empty;
            string dbPath = string.Empty;

            // The saved value is expected to be a machine name, a space, then a path; the split
            // takes at most 2 parts, so spaces inside the path are kept.
            string[] set = path.Split(new[] { ' ' }, 2);

            // Without a space, computerName and dbPath stay empty, so the method returns an empty
            // string and the caller falls back to its default.
            if (set.Length > 1)
            {
                computerName = set[0];
                dbPath = set[1];
            }

            // The path defaults to the stored path unchanged; it is rewritten below only for a
            // local path that belongs to another machine.
            path = dbPath;

            try
            {
                // A relative or empty path throws UriFormatException here and is returned as
                // stored.
                Uri uri = new Uri(dbPath);

                //// If a file path and not a UNC Path.
                if (uri.IsFile && !uri.IsUnc)
                {
                    string currentMachineName = GetCurrentMachineName();

                    //// If server is not a current machine and Shared folder path is dynamic then converts to UNC path.
                    if (!computerName.Equals(currentMachineName))
                    {
                        DirectoryInfo directoryInfo = new DirectoryInfo(dbPath);
                        string directoryName = directoryInfo.Name;
                        // Only the last folder name is kept, on the assumption that it is shared
                        // under that name; for example "SRV1 D:\Exports" on another host becomes
                        // "\\SRV1\Exports".
                        path = @"\\" + computerName + @"\" + directoryName;
                    }
                }
            }
            catch (UriFormatException)
            {
                //// Checking if PATH is a Third Party link (Example: Sharepoint, Dropbox...
                return dbPath;
            }

            return path;
        }

        /// <summary>
        /// Gets the name of the current machine.
        /// </summary>
        /// <returns>Machine name.</returns>
        public static string GetCurrentMachineName()
        {
            // The comparison with the stored machine name is case-sensitive, so a name that
            // differs only in case still gets converted to a UNC path.
            return Dns.GetHostName();
        }
    }
}
