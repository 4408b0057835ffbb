using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IdentityModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using NLog;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Locking;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.Systems.Commands;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.Templatization.Events;
using JaldeMex.ProcessExpert.Templatization.Feedbacks;
using JaldeMex.ProcessExpert.Templatization.Queries;
using JaldeMex.ProcessExpert.Templatization.Resources;
using JaldeMex.ProcessExpert.Templatization.Wizard;

namespace JaldeMex.ProcessExpert.Templatization
{
    [SuppressMessage("PESRules.PESStyleRules", "SE3000:MaxClassPublicMethods", Justification = "Reviewed. Suppression is OK here.")]
    [Persistible(Global = true)]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
    [SuppressMessage("PESRules.PESStyleRules", "SE3000:MaxClassPublicMethods", Justification = "Reviewed. Suppression is OK here.")]
    public sealed class Root : Group, IUpdatable
    {
        internal static readonly Version TemporalVersion = new Version(0, 0, 0);

        [DataMember(Name = "UserSettings")]
        [Persistent]
        private Reference<UserSettings> userSettings;

        [Persistent]
        private bool enforceOfflineSecurity;

        [Persistent]
        private bool isControlEntityProtected;

        [Persistent]
        private string accessPhraseHash;

        /// <summary>
        /// Initializes a new instance of the <see cref="Root"/> class.
        /// </summary>
        private Root()
        {
            // Every new root starts with two folders per row, and the offline security setting is
            // read once here at construction.
            this.UserSettings = new UserSettings { FolderPerRow = 2 };
            if (OfflinePasswordHelper.IsOfflineSecuritySettingEnabled())
            {
                this.EnforceOfflineSecurity = true;
            }
        }

        /// <summary>
        /// Gets the root.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static Root Instance
        {
            get
            {
                return SvcExecutionContext.Current.DataProvider.First<Root>();
            }
        }

        /// <summary>
        /// Gets or sets the user settings.
        /// </summary>
        /// <value>
        /// The user settings.
        /// </value>
        [Persistent]
        public UserSettings UserSettings
        {
            get
            {
                return this.userSettings;
            }

            set
            {
                if (this.userSettings != value)
                {
                    UserSettings oldValue = this.userSettings;
                    this.userSettings = value;
                    this.OnModified("UserSettings", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Enforce Offline Security
        /// </summary>
        [Persistent]
        [DataMember]
        public bool EnforceOfflineSecurity
        {
            get
            {
                return this.enforceOfflineSecurity;
            }

            set
            {
                if (this.enforceOfflineSecurity != value)
                {
                    var oldValue = this.enforceOfflineSecurity;
                    this.enforceOfflineSecurity = value;
                    this.OnModified("EnforceOfflineSecurity", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Flag for challenge Template functionality
        /// </summary>
        [Persistent]
        [DataMember]
        public bool IsControlEntityProtected
        {
            get
            {
                return this.isControlEntityProtected;
            }

            set
            {
                if (this.isControlEntityProtected != value)
                {
                    var oldValue = this.isControlEntityProtected;
                    this.isControlEntityProtected = value;
                    this.OnModified("IsControlEntityProtected", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Access phrase hash for each template
        /// </summary>
        [Persistent]
        [DataMember]
        public string AccessPhraseHash
        {
            get
            {
                return this.accessPhraseHash;
            }

            set
            {
                if (this.accessPhraseHash != value)
                {
                    var oldValue = this.accessPhraseHash;
                    this.accessPhraseHash = value;
                    this.OnModified("AccessPhraseHash", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets and Sets the ExportOrImportInProgress status
        /// </summary>
        public bool ExportOrImportInProgress { get; set; }

        /// <summary>
        /// Gets the first-level folder of the engineering space that is marked as temporary.
        /// </summary>
        /// <returns>The temporary folder or null if it doesn't exist.</returns>
        public static Folder GetTemporaryFolder()
        {
            // Only direct children of the root are searched, by the exact "$Temp" identifier.
            return Instance.Children.OfType<Folder>().FirstOrDefault(f => f.Identifier == "$Temp");
        }

        /// <summary>
        /// Determines whether the specified template is used (included or have external reference).
        /// </summary>
        /// <param name="baseTemplate">The template.</param>
        /// <returns>
        ///   <c>true</c> if the specified template is included by outer template; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsBaseTemplateUsed(BaseTemplate baseTemplate)
        {
            return IsBaseTemplateIncluded(baseTemplate) || HasExternalReference(baseTemplate);
        }

        /// <summary>
        /// Determines whether the specified template is included in a different template.
        /// </summary>
        /// <param name="baseTemplate">The template.</param>
        /// <returns>
        /// <c>true</c> if the specified template is included in a different template; otherwise, <c>false</c>.
        /// </returns>
        internal static bool IsBaseTemplateIncluded(BaseTemplate baseTemplate)
        {
            var provider = SvcExecutionContext.Current.DataProvider;
            // Interfaces are used through ports and nestings whose target belongs to the
            // interface; other templates are used through Include rows that point at them.
            return (baseTemplate is Interface)
                ? provider.All<IncludedPort>().Any(p => p.Target.Owner == baseTemplate) ||
                provider.All<Nested>().Any(p => p.Target.Owner == baseTemplate)
                : provider.Any<Include>("Target = ?", baseTemplate);
        }

        /// <summary>
        /// Determines whether the specified template has external reference.
        /// </summary>
        /// <param name="baseTemplate">The template.</param>
        /// <returns>
        /// <c>true</c> if the specified template has external reference; otherwise, <c>false</c>.
        /// </returns>
        internal static bool HasExternalReference(BaseTemplate baseTemplate)
        {
            var template = baseTemplate as Template;
            return template != null && Domain.IsExternallyReferenced(template);
        }

        /// <summary>
        /// Determines if an IBaseTemplate is Saveable or not. If any other IBaseTemplate used by the current IBaseTemplate takes the provided identifier and
        /// additionally if the version provided is 0.0.0 then the method returns false.
        /// </summary>
        /// <param name="original"></param>
        /// <param name="newIdentifier"></param>
        /// <param name="newVersion"></param>
        /// <param name="isSaveAs"></param>
        /// <param name="validateIdentifierFormat"></param>
        /// <returns></returns>
        public static bool CanSaveTemplate(BaseTemplate original, string newIdentifier, Version newVersion, bool isSaveAs, bool validateIdentifierFormat = true)
        {
            // this is referenced from other IBaseTemplate-s and not a Save As operation
            if (!isSaveAs && IsBaseTemplateUsed(original))
            {
                // A plain save is refused once another template uses this one, because replacing
                // it would change content its users depend on; Save As skips this check.
                throw new InvalidOperationException("The current template is used by other templates or the template is already instanciated. Please enter a new identifier.");
            }

            // 0.0.0 is reserved for temporal working copies, so a real save can never take that
            // version.
            if (newVersion == TemporalVersion)
            {
                throw new InvalidOperationException("The current template has an invalid version. Please enter a new version");
            }

            // The clash checks run only when the identity can change; a plain save under the same
            // identifier does not test for duplicates here.
            if (isSaveAs || newIdentifier != original.Identifier)
            {
                if (!Domain.IsValidIdentifierAndVesion(newIdentifier, newVersion))
                {
                    throw new TemplateExistsException("A template with same identifier and version already exists.");
                }

                // additional query to exclude temporal templates, previously excluded in IsValidIdentifierAndVesion 
                var existingTemplates = SvcExecutionContext.Current.DataProvider.All<BaseTemplate>();
                if (existingTemplates.Any(t => t.Identifier.Equals(newIdentifier, StringComparison.OrdinalIgnoreCase) &&
                                               t.Version.Equals(newVersion) && !IsTemporal(t)))
                {
                    throw new ArgumentException("A template with same identifier and version already exists.");
                }
            }

            if (validateIdentifierFormat)
            {
                Helper.ValidateIdentifierFormat(newIdentifier);
            }

            // Every failure throws, so this method never returns false.
            return true;
        }

        /// <summary>
        /// Determines whether the specified base template is temporal.
        /// </summary>
        /// <param name="baseTemplate">The base template.</param>
        /// <returns>
        ///   <c>true</c> if the specified base template is temporal; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsTemporal(BaseTemplate baseTemplate)
        {
            return baseTemplate.Version == TemporalVersion;
        }

        /// <summary>
        /// Gets the all references created in folders for a given <see cref="BaseTemplate"/>.
        /// </summary>
        /// <param name="baseTemplate">The root <see cref="BaseTemplate"/></param>
        /// <returns>An enumeration of all <see cref="Reference"/></returns>
        public static IEnumerable<Reference> GetBaseTemplateLocations(BaseTemplate baseTemplate)
        {
            return SvcExecutionContext.Current.DataProvider.Where<Reference>("Target = ?", baseTemplate);
        }

        /// <summary>
        /// Gets the list of all usages (composition, nestings, ports) for a given <see cref="BaseTemplate"/>.
        /// </summary>
        /// <param name="baseTemplate">The root <see cref="BaseTemplate"/></param>
        /// <returns>A collection of <see cref="GetUsagesResult"/></returns>
        public static IList<GetUsagesResult> GetUsages(BaseTemplate baseTemplate)
        {
            var provider = SvcExecutionContext.Current.DataProvider;
            var usages = new List<Entity>();
            var results = new List<GetUsagesResult>();
            List<BaseTemplate> tempBaseTemplates = GetTemporalBaseTemplates();

            if (baseTemplate is Interface)
            {
                usages.AddRange(provider.All<IncludedPort>().Where(p => p.Target.Owner == baseTemplate));
                // A nesting counts only when its owner is the A member of the interface owning it.
                usages.AddRange(provider.All<Nested>().Where(p => p.Target.Owner == baseTemplate && ((Interface)p.Owner.Owner).A == p.Owner));
            }
            else
            {
                usages.AddRange(provider.All<Include>().Where(p => p.Target == baseTemplate));
            }

            foreach (var usage in usages)
            {
                var element = usage as Element;
                // Usages that are not Elements are taken as Members, whose template is the owner
                // of their owner; any other type fails this cast.
                var owner = element != null ? element.Owner : ((Member)usage).Owner.Owner;

                // Usages are grouped per owning template, so a template using this one several
                // times yields one result holding every usage.
                var existing = results.FirstOrDefault(u => u.BaseTemplate == owner);
                if (existing != null)
                {
                    existing.AddUsage(usage);
                }
                else
                {
                    results.Add(new GetUsagesResult(owner, tempBaseTemplates.Contains(owner), usage));
                }
            }

            return results;
        }

        /// <summary>
        /// Gets the list of all Temporary Approved Base templates for a given <see cref="BaseTemplate"/>.
        /// </summary>
        /// <returns>A list of all temporal approved base templates <see cref="BaseTemplate"/></returns>
        public static List<BaseTemplate> GetTemporalBaseTemplates()
        {
            return (from baseTemplate in SvcExecutionContext.Current.DataProvider.All<BaseTemplate>()
                    where (baseTemplate.Version == TemporalVersion)
                    select baseTemplate).ToList();
        }

        /// <summary>
        /// Search for a specific node use the node Identifier.
        /// </summary>
        /// <param name="target">Node identifier.</param>
        /// <returns>A list of <see cref="NodePath"/> containing the node path matching the input identifier.</returns>
        public static IList<NodePath> SearchAll(string target)
        {
            var provider = SvcExecutionContext.Current.DataProvider;
            // The search text is escaped, so regex characters match literally, and the match is a
            // case-insensitive substring, for example "pu" matches "Pump1".
            var targetRegex = new Regex(Regex.Escape(target), RegexOptions.IgnoreCase);
            var results = provider.All<Node>()
                .Where(n => targetRegex.IsMatch(n.Identifier ?? string.Empty))
                .Select(node => new NodePath(node)).ToList();
            return results;
        }

        /// <summary>
        /// Keeps only the topmost groups: any group with an ancestor also in the list is dropped,
        /// for example [A, A/B, C] gives [A, C].
        /// </summary>
        public static List<Group> CleanHierarchy(IEnumerable<Group> sender)
        {
            var groups = sender.ToArray();
            for (int i = 0; i < groups.Length; i++)
            {
                var group1 = groups[i];
                for (int j = 0; j < groups.Length; j++)
                {
                    if (j == i || group1 == null || groups[j] == null)
                    {
                        continue;
                    }

                    var group2 = groups[j];
                    // Cleared slots are skipped; the descendants of a removed group are still
                    // found through the kept ancestor that removed it.
                    if (group1.IsAncestorOf(group2))
                    {
                        groups[j] = null;
                    }
                }
            }

            return groups.Where(g => g != null).ToList();
        }

        /// <summary>
        /// Gets or creates the root node of the <see cref="Group"/> nodes hierarchy.
        /// </summary>
        /// <returns>The <see cref="Group"/> node.</returns>
        public static Root GetOrCreateRoot()
        {
            // Instance reads the first stored Root, so a new Root is built only while none exists.
            return Instance ?? new Root();
        }

        /// <summary>
        /// Tries to fix unreferenced templates. These are templates which don't have a reference in a folder.
        /// The templates fixed will be moved to a Recovery folder.
        /// </summary>
        public static void FixUnreferencedTemplates()
        {
            if (Instance != null)
            {
                // References with a parent are the ones placed in folders; parentless references
                // are cleaned up below.
                var templatesReferences = SvcExecutionContext.Current.DataProvider.All<Reference>()
                    .Where(p => p.Parent != null)
                    .Select(r => r.Target).ToList();

                var rootReferences = SvcExecutionContext.Current.DataProvider.All<Reference>()
                    .Where(p => p.Parent == null);

                if (rootReferences != null && rootReferences.Any())
                {
                    foreach (var reference in rootReferences)
                    {
                        if (reference != null && reference.Target != null)
                        {
                            // A parentless reference is evicted and its template deleted only when
                            // that template has no usages; DeleteBaseTemplate still does nothing
                            // while the template is used.
                            if (!reference.Target.GetUsages().Any())
                            {
                                reference.Evict();
                                DeleteBaseTemplate(reference.Target);
                            }
                        }
                    }
                }

                var allBaseTemplates = SvcExecutionContext.Current.DataProvider.All<BaseTemplate>().ToList();

                var unreferencedBaseTemplates = allBaseTemplates.Where(t => !templatesReferences.Contains(t)).ToList();

                if (unreferencedBaseTemplates.Any())
                {
                    var referencesToFix = new List<BaseTemplate>();
                    foreach (var unreferencedTemplate in unreferencedBaseTemplates)
                    {
                        // An unreferenced template with the same identifier and version as a
                        // referenced one is a duplicate and is deleted; all others go to the
                        // Recovery folder.
                        var duplicateReference = allBaseTemplates.Exists(t => t != unreferencedTemplate && templatesReferences.Contains(t)
                            && t.Identifier == unreferencedTemplate.Identifier && t.Version == unreferencedTemplate.Version);
                        if (duplicateReference)
                        {
                            DeleteBaseTemplate(unreferencedTemplate);
                        }
                        else
                        {
                            referencesToFix.Add(unreferencedTemplate);
                        }
                    }

                    if (referencesToFix.Any())
                    {
                        // The Recovery folder is created only when at least one template needs to
                        // be placed in it.
                        var recoveryFolder = Instance.GetOrCreateFolder("Recovery");
                        foreach (var unreferencedTemplate in referencesToFix)
                        {
                            recoveryFolder.CreateReference(unreferencedTemplate);
                        }

                        SvcExecutionContext.Current.AuditProvider.Success("Completed");
                    }
                }
            }
        }

        /// <summary>
        /// Returns all nodes of type group and reference.
        /// </summary>
        public static IEnumerable<Node> GetAllNodes()
        {
            return FindChild(Instance.Children);
        }

        /// <summary>
        /// Returns all nodes of type group and reference.
        /// </summary>
        /// <param name="list">For type Node</param>
        /// <returns>Collection of Node</returns>
        private static IEnumerable<Node> FindChild(IEnumerable<Node> list)
        {
            var listToReturn = new List<Node>();

            foreach (var node in list)
            {
                var @group = node as Group;
                // Groups with no children are left out of the result, and a group is listed after
                // all of its descendants.
                if (@group != null && @group.Children != null && @group.Children.Count > 0)
                {
                    listToReturn.AddRange(FindChild(@group.Children));
                    listToReturn.Add(@group);
                }

                var reference = node as Reference;
                if (reference != null)
                {
                    listToReturn.Add(reference);
                }
            }

            return listToReturn;
        }

        /// <summary>
        /// Get and lock a BaseTemplate for viewing or editing.
        /// In case of error, this method does *NOT* throw an exception. It returns the output of <see cref="TemplateLockingExtension.Lock"/>.
        /// </summary>
        /// <param name="template">The template.</param>
        /// <param name="edit">Whether read/write lock or read-only lock.</param>
        /// <returns>A template.</returns>
        public static GetTemplateResult GetBaseTemplate(BaseTemplate template, bool edit)
        {
            // A lock failure is returned inside the result and never thrown, as the summary says.
            return new GetTemplateResult(template.Lock(edit ? LockMode.Write : LockMode.Read));
        }

        /// <summary>
        /// Unlock a BaseTemplate after viewing and/or editing.
        /// </summary>
        /// <param name="template">The template.</param>
        public static void Release(BaseTemplate template)
        {
            template.Release();
        }

        /// <summary>
        /// Creates the template.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <param name="type">The type.</param>
        /// <returns>The template created.</returns>
        [SuppressMessage("StyleCop.CSharp.CsParser", "SA0102:SyntaxException", Justification = "StyleCop does not support c#6 ?. syntax")]
        public static BaseTemplate CreateTemplate(Group folder, string type)
        {
            // A null folder creates the template at the root, and the result is null when no
            // reference is created.
            return (folder ?? Instance).CreateReference(Registry.GetType(type))?.Target;
        }

        /// <summary>
        /// Creates a template with given identifier and version.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <param name="type">The type.</param>
        /// <param name="identifier">The identifier.</param>
        /// <param name="version">The version.</param>
        /// <returns>The newly created <see cref="BaseTemplate"/></returns>
        [SuppressMessage("StyleCop.CSharp.CsParser", "SA0102:SyntaxException", Justification = "StyleCop does not support c#6 ?. syntax")]
        public static BaseTemplate CreateTemplate(Group folder, string type, string identifier, Version version)
        {
            var template = (folder ?? Instance).CreateReference(Registry.GetType(type))?.Target;
            if (template != null)
            {
                template.Identifier = identifier;
                template.Version = version;
            }

            return template;
        }

        /// <summary>
        /// Creates a template with given identifier and version.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <param name="type">The type.</param>
        /// <param name="identifier">The identifier.</param>
        /// <param name="version">The version.</param>
        /// <param name="state"></param>
        /// <param name="changeDescription"></param>
        /// <param name="description"></param>
        /// <returns>The newly created <see cref="BaseTemplate"/></returns>
        [SuppressMessage("StyleCop.CSharp.CsParser", "SA0102:SyntaxException", Justification = "StyleCop does not support c#6 ?. syntax")]
        public static BaseTemplate CreateTemplate(Group folder, string type, string identifier, Version version, StateType state, string changeDescription, string description)
        {
            var template = (folder ?? Instance).CreateReference(Registry.GetType(type), identifier, version)?.Target;
            if (template != null)
            {
                template.Version = version;
                template.State = state;
                template.Description = description;
                template.AddChange("Create", changeDescription);
            }

            return template;
        }

        /// <summary>
        /// Creates a template with given identifier and null version associated to the given group list.
        /// </summary>
        /// <param name="groups">The group list.</param>
        /// <param name="type">The type.</param>
        /// <param name="identifier">The identifier.</param>
        /// <returns>The newly created <see cref="BaseTemplate"/></returns>
        public static BaseTemplate CreateTemplate(List<Group> groups, string type, string identifier)
        {
            // Passing a null version makes CreateNewTemplate generate or validate the identifier
            // against all existing templates instead of checking an identifier and version pair.
            var template = CreateNewTemplate(Registry.GetType(type), identifier, null);
            foreach (var group in groups)
            {
                group.CreateReference(template);
            }

            return template;
        }

        /// <summary>
        /// Creates a new template of the specified type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="identifier">The identifier.</param>
        /// <param name="version">The version.</param>
        /// <returns>A new <see cref="BaseTemplate"/> of the correct type.</returns>
        public static BaseTemplate CreateNewTemplate(Type type, string identifier, Version version = null)
        {
            var template = (BaseTemplate)Activator.CreateInstance(type, true);

            if (version != null && identifier != null)
            {
                // The duplicate check runs only when both identifier and version are given; the
                // null-conditional result is cast to bool, so a null query result throws here.
                if ((bool)SvcExecutionContext.Current.DataProvider.Where<BaseTemplate>("Identifier = ?", identifier)?.Any(t => t.Version == version))
                {
                    throw new ArgumentException(string.Format("Duplicate Identifier and Version: {0}({1})", identifier, version));
                }

                template.Identifier = identifier;
            }
            else
            {
                // Without an identifier one is generated from the type name; a given one is
                // checked against the existing identifiers.
                template.Identifier = identifier == null
                    ? Helper.GenerateIdentifier(Helper.Identifiers(SvcExecutionContext.Current.DataProvider.All<BaseTemplate>()), type.Name)
                    : Helper.GenerateOrValidateIdentifier(identifier, Helper.Identifiers(SvcExecutionContext.Current.DataProvider.All<BaseTemplate>()), type.Name, false);
            }

            // A new template is marked IsNew before the created notification goes out.
            template.IsNew = true;
            template.Author = SvcExecutionContext.Current.Info.Session.User.ToString();
            Domain.SendBaseTemplateCreated(template, false);
            return template;
        }

        /// <summary>
        /// Gets a replica of an existing template.
        /// </summary>
        /// <param name="template">The root <see cref="BaseTemplate"/></param>
        /// <returns>A new <see cref="BaseTemplate"/> instance</returns>
        public static BaseTemplate Replicate(BaseTemplate template)
        {
            var newBaseTemplate = Helper.Replicate(template);
            newBaseTemplate.Valid = true;
            newBaseTemplate.Signature = Guid.NewGuid();
            newBaseTemplate.Version = new Version(0, 0, 0);
            return newBaseTemplate;
        }

        /// <summary>
        /// Determines whether a node move is valid.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <param name="nodes">The nodes.</param>
        /// <returns>True if the nodes can be moved.</returns>
        public static bool CanMove(Group group, IEnumerable<Node> nodes)
        {
            return group.CanMove(nodes);
        }

        /// <summary>
        /// Move specified nodes to this group.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <param name="nodes">The nodes.</param>
        public static void Move(Group group, IEnumerable<Node> nodes)
        {
            // The list is materialised once, so the nodes locked, moved and reported are the same
            // set.
            var enumerable = nodes.ToList();
            foreach (var item in enumerable)
            {
                // Every node is locked before the target hierarchy and before the move, so a
                // failed lock stops the move with nothing changed.
                item.OuterLock();
            }

            group.LockHierarchy("Move");
            // The old parent is read from the first node only, so the notification assumes all
            // nodes share one parent; an empty list throws here.
            var oldParentKey = enumerable.First().Parent.Key;
            group.MoveNodes(enumerable);
            var moveNotification = new MovedItems()
            {
                NewParentKey = group.Key,
                OldParentKey = oldParentKey,
                MovedKeys = enumerable.Select(item => item.Key).ToList(),
                System = SvcExecutionContext.Current.DataProvider.Database
            };
            SvcExecutionContext.Current.NotifyClient(moveNotification, true);
        }

        /// <summary>
        /// Determines whether a folder can be deleted.
        /// </summary>
        /// <param name="parent">The group.</param>
        /// <param name="folder">The folder.</param>
        /// <returns>True if the folder can be deleted.</returns>
        public static bool CanDeleteFolder(Group parent, Folder folder)
        {
            // Only an empty folder that is a direct child of the given parent can be deleted;
            // other calls make DeleteFolder do nothing.
            return (parent.Children.Contains(folder) && !folder.Children.Any());
        }

        /// <summary>
        /// Deletes a folder.
        /// </summary>
        /// <param name="parent">The group.</param>
        /// <param name="folder">The folder.</param>
        public static void DeleteFolder(Group parent, Folder folder)
        {
            if (CanDeleteFolder(parent, folder))
            {
                parent.DeleteNode(folder);
                Domain.SendFolderDeleted(folder, parent);
            }
        }

        /// <summary>
        /// Determines whether all folders can be deleted.
        /// </summary>
        /// <param name="folders">The folders.</param>
        /// <returns>True if all folders can be deleted.</returns>
        public static bool CanDeleteFolders(IEnumerable<Folder> folders)
        {
            // Like the delete loop, this works per folder, so a parent is only deletable once its
            // child folders are gone.
            return folders.All(folder => CanDeleteFolder(folder.Parent, folder));
        }

        /// <summary>
        /// Deletes the folders.
        /// </summary>
        /// <param name="folders">The folders.</param>
        public static void DeleteFolders(IEnumerable<Folder> folders)
        {
            foreach (var folder in folders)
            {
                DeleteFolder(folder.Parent, folder);
            }
        }

        /// <summary>
        /// Determines whether a reference can be deleted.
        /// </summary>
        /// <param name="parent">The group.</param>
        /// <param name="reference">The reference.</param>
        /// <param name="isLast">Whether is the last reference for the base template.</param>
        /// <returns>True if the reference can be deleted.</returns>
        public static bool CanDeleteReference(Group parent, Reference reference, out bool isLast)
        {
            // Counts references to the same template other than this one; zero means this is the
            // last reference.
            long refCount = SvcExecutionContext.Current.DataProvider.Count<Reference>("%ID != ? AND Target = ?", reference.Key, reference.Target);
            isLast = (refCount == 0);
            // Deleting is allowed only for the last reference and only when the template is
            // unused, so the template is never left without a reference while still in the
            // database.
            return isLast && CanDeleteBaseTemplate(reference.Target);
        }

        /// <summary>
        /// Determines whether a reference can be deleted.
        /// </summary>
        /// <param name="parent">The group.</param>
        /// <param name="reference">The reference.</param>
        /// <returns>True if the reference can be deleted.</returns>
        public static bool CanDeleteReference(Group parent, Reference reference)
        {
            bool isLast;
            return CanDeleteReference(parent, reference, out isLast);
        }

        /// <summary>
        /// Determines whether a reference can be removed.
        /// </summary>
        /// <param name="parent">The group.</param>
        /// <param name="reference">The reference.</param>
        /// <returns>True if the reference can be deleted.</returns>
        public static bool CanRemoveReference(Group parent, Reference reference)
        {
            // Removing needs at least one other reference, so the template always keeps a folder
            // location.
            long refCount = SvcExecutionContext.Current.DataProvider.Count<Reference>("%ID != ? AND Target = ?", reference.Key, reference.Target);
            return refCount != 0;
        }

        /// <summary>
        /// Deletes a reference.
        /// </summary>
        /// <param name="parent">The group.</param>
        /// <param name="reference">The reference.</param>
        public static void DeleteReference(Group parent, Reference reference)
        {
            bool isLast;
            if (CanDeleteReference(parent, reference, out isLast))
            {
                if (isLast)
                {
                    DeleteBaseTemplate(reference.Target);
                    // The deleted notification is sent even when DeleteBaseTemplate did nothing
                    // because the template became used.
                    Domain.SendBaseTemplateDeleted(reference.Target);
                }

                parent.DeleteNode(reference);
                Domain.SendReferenceDeleted(reference, parent);
            }
        }

        /// <summary>
        /// Removes a reference without deleting the template from the database.
        /// </summary>
        /// <param name="parent">The group.</param>
        /// <param name="reference">The reference.</param>
        public static void RemoveReference(Group parent, Reference reference)
        {
            if (CanRemoveReference(parent, reference))
            {
                // Here the notification goes out before the node is deleted, the reverse of
                // DeleteReference.
                Domain.SendReferenceDeleted(reference, parent);
                parent.DeleteNode(reference);
            }
        }

        /// <summary>
        /// Determines whether all references can be removed.
        /// </summary>
        /// <param name="references">The references.</param>
        /// <returns>True if all references can be removed.</returns>
        public static bool CanRemoveReferences(IEnumerable<Reference> references)
        {
            return references.All(reference => CanRemoveReference(reference.Parent, reference));
        }

        /// <summary>
        /// Removes the references.
        /// </summary>
        /// <param name="references">The references.</param>
        public static void RemoveReferences(IEnumerable<Reference> references)
        {
            foreach (var reference in references)
            {
                RemoveReference(reference.Parent, reference);
            }
        }

        /// <summary>
        /// Determines whether all references can be deleted.
        /// </summary>
        /// <param name="references">The references.</param>
        /// <returns>True if all references can be deleted.</returns>
        public static bool CanDeleteReferences(IEnumerable<Reference> references)
        {
            return references.All(reference => CanDeleteReference(reference.Parent, reference));
        }

        /// <summary>
        /// Deletes the references.
        /// </summary>
        /// <param name="references">The references.</param>
        public static void DeleteReferences(IEnumerable<Reference> references)
        {
            foreach (var reference in references)
            {
                DeleteReference(reference.Parent, reference);
            }
        }

        /// <summary>
        /// Determines whether a base template can be deleted.
        /// </summary>
        /// <param name="baseTemplate">The base template.</param>
        /// <returns>True if the base template can be deleted.</returns>
        public static bool CanDeleteBaseTemplate(BaseTemplate baseTemplate)
        {
            return !IsBaseTemplateUsed(baseTemplate);
        }

        /// <summary>
        /// Deletes a base template.
        /// </summary>
        /// <param name="baseTemplate">The base template.</param>
        public static void DeleteBaseTemplate(BaseTemplate baseTemplate)
        {
            if (CanDeleteBaseTemplate(baseTemplate))
            {
                // Full access is checked only after the usage check passes; an unused template
                // without full access still fails here.
                baseTemplate.CheckFullAccess(true);
                baseTemplate.Delete();
                // The deleted event carries a single template per delete.
                SvcExecutionContext.Current.ServiceHub.MessageBus.Publish(Instance, new TemplateDeletedEvent(new List<BaseTemplate> { baseTemplate }));
            }
        }

        /// <summary>
        /// Renames a template (which will create a new one and associate all its references to it).
        /// </summary>
        /// <param name="sender">Reference to template being edited</param>
        /// <param name="original">The template to be saved.</param>
        /// <param name="locations">The locations.</param>
        /// <param name="newIdentifier">The new identifier.</param>
        /// <param name="newVersion">The new version.</param>
        /// <param name="newState">The new state.</param>
        /// <param name="newChangeDescription">The new change description.</param>
        /// <returns>
        /// The <see cref="BaseTemplate"/> created.
        /// </returns>
        [SuppressMessage("PESRules.PESStyleRules", "SE4000:MaxMethodParameters", Justification = "Reviewed. Suppression is OK here.")]
        public static SaveTemplateResult RenameTemplate(BaseTemplate sender, BaseTemplate original, List<Group> locations, string newIdentifier, Version newVersion, StateType newState, string newChangeDescription)
        {
            // Stays null when CanSaveTemplate returns false, but CanSaveTemplate only ever returns
            // true or throws, so callers see either a result or an exception.
            SaveTemplateResult result = null;

            // The rename is refused while the original is included or externally referenced,
            // because isSaveAs is false here.
            if (CanSaveTemplate(original, newIdentifier, newVersion, false))
            {
                Domain.SendBaseTemplateSaved(newIdentifier, newVersion);
                original.CheckFullAccess();
                original.LockForModificationWithinFrameScope(original.Identifier, "Rename");
                // The edited sender receives the new identity first and is then parked at the
                // temporal version 0.0.0; the persisted result is the replica made from it.
                SaveTemplate(sender, newIdentifier, newVersion, newState, "Save", newChangeDescription, sender.Signature);
                // Parking the sender at 0.0.0 keeps it out of the identifier and version clash
                // checks, since those skip temporal templates.
                sender.Version = TemporalVersion;
                sender.IsNew = false;
                sender.UpdateIsModified(false);
                // The replica gets a fresh signature and 0.0.0 from Replicate, so its real version
                // has to be assigned right after.
                var newBaseTemplate = Replicate(sender);
                newBaseTemplate.Version = newVersion;

                var refs = SvcExecutionContext.Current.DataProvider.Where<Reference>("Target = ?", original);
                // Every folder reference to the original is moved to the replica, so the original
                // has no folder locations left before it is deleted.
                refs.ToList().ForEach(r => { r.Target = newBaseTemplate; });

                // The replica is locked exclusively for the sender before the publish, so the
                // compile triggered by the event sees it held by the editor.
                newBaseTemplate.Lock(LockMode.Write, sender);
                try
                {
                    SvcExecutionContext.Current.ServiceHub.MessageBus.Publish(
                        Instance,
                        new TemplateCreatedEvent(new[] { newBaseTemplate }, TemplateAction.Create)
                        {
                            Compile = true
                        });
                }
                catch (Exception exception)
                {
                    // Limit errors always abort, without offering the user the choice to keep an
                    // invalid template.
                    if (exception is LimitExceededException)
                    {
                        throw new OperationCanceledException(exception.Message);
                    }

                    // For any other failure the user is asked; accepting keeps the template but
                    // marks both copies invalid, while cancelling or getting no reply aborts the
                    // operation.
                    CommandFeedbackReply commandFeedbackReply = SvcExecutionContext.Current.ServiceHub.ClientFeedbackProvider.GetFeedback(new SaveFails(sender)) as CommandFeedbackReply;

                    if (commandFeedbackReply != null && !commandFeedbackReply.Cancel)
                    {
                        sender.Valid = false;
                        newBaseTemplate.Valid = false;
                        SvcExecutionContext.Current.AuditProvider.RecordEvent(TrailSeverity.Warning, string.Format(CultureInfo.CurrentCulture, "Error creating the solver plan for template '{0}'", newBaseTemplate.Format()));
                    }
                    else
                    {
                        throw new OperationCanceledException();
                    }
                }
                finally
                {
                    // This runs even when the publish is cancelled, so the original is unlocked
                    // and deleted and its references already point at the replica before
                    // OperationCanceledException leaves the method.
                    original.ReleaseModificationLock();
                    DeleteBaseTemplate(original);
                }

                result = new SaveTemplateResult(newBaseTemplate, locations);
            }

            return result;
        }

        /// <summary>
        /// Saves a template (which will create a new one and associate all its references to it).
        /// </summary>
        /// <param name="sender">Reference to template being edited</param>
        /// <param name="original">The template to be saved.</param>
        /// <param name="locations">The locations.</param>
        /// <param name="newIdentifier">The new identifier.</param>
        /// <param name="newVersion">The new version.</param>
        /// <param name="newState">The new state.</param>
        /// <param name="newChangeDescription">The new change description.</param>
        /// <param name="isTemplateModified">UI indicator of template modification</param>
        /// <returns>The <see cref="BaseTemplate"/> created.</returns>
        [SuppressMessage("PESRules.PESStyleRules", "SE4000:MaxMethodParameters", Justification = "Reviewed. Suppression is OK here.")]
        public static SaveTemplateResult SaveTemplate(BaseTemplate sender, BaseTemplate original, List<Group> locations, string newIdentifier, Version newVersion, StateType newState, string newChangeDescription, bool isTemplateModified)
        {
            SaveTemplateResult result = null;

            if (CanSaveTemplate(original, newIdentifier, newVersion, false))
            {
                Domain.SendBaseTemplateSaved(newIdentifier, newVersion);
                original.CheckFullAccess();
                SaveTemplate(sender, newIdentifier, newVersion, newState, "Save", newChangeDescription, sender.Signature);
                sender.Version = TemporalVersion;
                sender.IsNew = false;
                sender.UpdateIsModified(false);
                var newBaseTemplate = Replicate(sender);
                newBaseTemplate.Version = newVersion;

                // An unchanged save at the same version keeps the original signature, so the
                // replica is seen as the same content; any edit or new version keeps the fresh
                // Guid set by Replicate.
                if ((newVersion == original.Version) && !isTemplateModified)
                {
                    newBaseTemplate.Signature = original.Signature;
                }

                var refs = SvcExecutionContext.Current.DataProvider.Where<Reference>("Target = ?", original);
                refs.ToList().ForEach(r => { r.Target = newBaseTemplate; });

                // The original is unlocked and deleted before the publish below, so a cancelled
                // save still leaves every reference moved to the replica and the original gone.
                original.Unlock();
                newBaseTemplate.Lock(LockMode.Write, sender);
                DeleteBaseTemplate(original);
                try
                {
                    SvcExecutionContext.Current.ServiceHub.MessageBus.Publish(Instance, new TemplateCreatedEvent(new[] { newBaseTemplate }, TemplateAction.Save) { Compile = true });
                }
                catch (Exception exception)
                {
                    if (exception is LimitExceededException)
                    {
                        throw new OperationCanceledException(exception.Message);
                    }

                    CommandFeedbackReply commandFeedbackReply = SvcExecutionContext.Current.ServiceHub.ClientFeedbackProvider.GetFeedback(new SaveFails(sender)) as CommandFeedbackReply;

                    if (commandFeedbackReply != null && !commandFeedbackReply.Cancel)
                    {
                        sender.Valid = false;
                        newBaseTemplate.Valid = false;
                        SvcExecutionContext.Current.AuditProvider.RecordEvent(TrailSeverity.Warning, string.Format(CultureInfo.CurrentCulture, "Error creating the solver plan for template '{0}'", newBaseTemplate.Format()));
                    }
                    else
                    {
                        throw new OperationCanceledException();
                    }
                }

                result = new SaveTemplateResult(newBaseTemplate, locations);
            }

            return result;
        }

        /// <summary>
        /// Saves a template as another one (which will create a new one and associate all its references to it).
        /// </summary>
        /// <param name="sender">Reference to current base template</param>
        /// <param name="original">The template to be saved.</param>
        /// <param name="locations">The locations.</param>
        /// <param name="newIdentifier">The new identifier.</param>
        /// <param name="newVersion">The new version.</param>
        /// <param name="newState">The new state.</param>
        /// <param name="oldState">The old state.</param>
        /// <param name="newChangeDescription">The new change description.</param>
        /// <param name="isExtend">True if save as is executed during extend operation</param>
        /// <returns>
        /// The <see cref="BaseTemplate"/> created.
        /// </returns>
        [SuppressMessage("PESRules.PESStyleRules", "SE4000:MaxMethodParameters", Justification = "Reviewed. Suppression is OK here.")]
        public static SaveTemplateResult SaveTemplateAs(BaseTemplate sender, BaseTemplate original, List<Group> locations, string newIdentifier, Version newVersion, StateType newState, StateType oldState, string newChangeDescription, bool isExtend)
        {
            SaveTemplateResult result = null;
            Domain.SendBaseTemplateSavedAs(original, newIdentifier, newVersion);
            if (CanSaveTemplate(original, newIdentifier, newVersion, true))
            {
                // We unlock the original lock from Save As.
                // Other locks are maintained.
                // Alteration locks are upgraded onto the new template.
                // Only if another lock holder is there when saving will a new writable template be created and the alteration locks moved onto the new template.
                original.Unlock();
                SaveTemplate(sender, newIdentifier, newVersion, newState, "Save as", newChangeDescription, sender.Signature);
                sender.Version = TemporalVersion;
                sender.Valid = true;
                sender.UpdateIsModified(false);
                var newBaseTemplate = Replicate(sender);
                newBaseTemplate.Version = newVersion;
                newBaseTemplate.IsNew = false;

                // when 'save as' is clicked to extend inputs(varies to save as from file menu), old template and new template should not be marked as 'used'(without this condition create will fail with error saying state can't be specified with 'save as')
                if (IsBaseTemplateUsed(original))
                {
                    original.State = oldState;
                }

                // During Extend Inputs the replica stays unlocked, so other users can take it.
                if (!isExtend)
                {
                    // We want a write lock in all cases unless we are in the 'Extend Inputs' scenario.
                    // - This allows us to keep the change log details if some scenario may repeatedly fail to complete this operation
                    // - Help preserve the solver plan
                    // Until the change log is saved, the generation of the solver plan will fail
                    newBaseTemplate.Lock(LockMode.Write, sender);
                }

                // Create references for the new version in all locations
                foreach (var group in locations)
                {
                    group.CreateReference(newBaseTemplate);
                }

                try
                {
                    SvcExecutionContext.Current.ServiceHub.MessageBus.Publish(Instance, new TemplateCreatedEvent(new[] { newBaseTemplate }, TemplateAction.Save) { Compile = true });
                }
                catch (Exception exception)
                {
                    if (exception is LimitExceededException)
                    {
                        throw new OperationCanceledException(exception.Message);
                    }

                    CommandFeedbackReply commandFeedbackReply =
                        SvcExecutionContext.Current.ServiceHub.ClientFeedbackProvider.GetFeedback(new SaveFails(sender)) as CommandFeedbackReply;

                    if (commandFeedbackReply != null && !commandFeedbackReply.Cancel)
                    {
                        sender.Valid = false;
                        newBaseTemplate.Valid = false;
                        SvcExecutionContext.Current.AuditProvider.RecordEvent(
                            TrailSeverity.Warning,
                            string.Format(CultureInfo.CurrentCulture, "Error creating the solver plan for template '{0}'", newBaseTemplate.Format()));
                    }
                    else
                    {
                        throw new OperationCanceledException();
                    }
                }

                result = new SaveTemplateResult(newBaseTemplate, locations);
            }

            return result;
        }

        [SuppressMessage("PESRules.PESStyleRules", "SE4000:MaxMethodParameters", Justification = "Reviewed. Suppression is OK here.")]
        public static void SaveTemplate(BaseTemplate sender, string newIdentifier, Version newVersion, StateType newState, string action, string newChangeDescription, Guid signature)
        {
            // The author is stored as display name followed by login id in brackets, for example
            // "Jane Doe (jdoe)".
            sender.Author = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", SvcExecutionContext.Current.Info.Session.User.DisplayName, SvcExecutionContext.Current.Info.Session.User.LoginId);
            sender.Identifier = newIdentifier;
            sender.State = newState;
            sender.Version = newVersion;
            sender.Signature = signature;
            sender.DateTime = DateTime.Now;
            sender.ChangeDescription = newChangeDescription;
            sender.AddChange(action, newChangeDescription);
        }

        public static void UpdateBaseTemplateIdentifier(BaseTemplate sender, string value)
        {
            // The sender is left out of the identifier list, so keeping its own identifier does
            // not count as a clash.
            Helper.ValidateIdentifier(Helper.Identifiers(SvcExecutionContext.Current.DataProvider.All<BaseTemplate>().Except(new List<BaseTemplate> { sender })), value, false);
            sender.CheckFullAccess(true);
            var oldIdentifier = sender.Identifier;
            // The change text is built after SaveTemplate was called with the arguments, so
            // sender.Identifier still holds the old value here; a new signature marks the content
            // as changed.
            SaveTemplate(sender, value, sender.Version, sender.State, "Save", string.Format(CultureInfo.InvariantCulture, "Renamed template from {0} to {1}", sender.Identifier, value), Guid.NewGuid());
            Domain.SendBaseTemplateUpdated(sender, "Identifier", oldIdentifier, value);
        }

        public static bool CanUpdateBaseTemplateState(BaseTemplate sender)
        {
            // A state change is allowed only for a used template that is not the latest of its
            // identifier.
            return IsBaseTemplateUsed(sender) && !(Domain.GetLatest(sender) == sender);
        }

        public static void UpdateBaseTemplateState(BaseTemplate sender, StateType value)
        {
            sender.CheckFullAccess(true);
            var oldState = sender.State;
            // The message is formatted before the state is assigned, so sender.State is still the
            // old state; the signature is kept because the content does not change.
            SaveTemplate(sender, sender.Identifier, sender.Version, value, "Save", string.Format(CultureInfo.InvariantCulture, "Updated state from {0} to {1}", sender.State, value), sender.Signature);
            Domain.SendBaseTemplateUpdated(sender, "State", oldState.ToString(), value.ToString());
        }

        public static List<Version> GetVersionOptions(BaseTemplate baseTemplate)
        {
            var allTemplates = SvcExecutionContext.Current.DataProvider.Where<BaseTemplate>("Identifier = ? ", baseTemplate.Identifier);
            var templates = allTemplates as BaseTemplate[] ?? allTemplates.ToArray();

            // Last throws on an empty sequence; the query is by this template's own identifier, so
            // it finds at least the template itself as long as it is stored.
            var revisionVersion =
                templates.Where(b => b.Version.Major.Equals(baseTemplate.Version.Major) && b.Version.Minor.Equals(baseTemplate.Version.Minor)).OrderBy(b => b.Version.Build).Last();
            var subVersion =
                templates.Where(b => b.Version.Major.Equals(baseTemplate.Version.Major)).OrderBy(b => b.Version.Minor).Last();
            var version = templates.OrderBy(b => b.Version.Major).Last();

            // Offers the next build, minor and major after the highest existing one, for example
            // with 1.2.3 present among 1.2.0, 1.2.3, 1.5.0 and 2.1.0 the options are 1.2.4, 1.6.0
            // and 3.0.0.
            var sameVersion = new Version(baseTemplate.Version.Major, baseTemplate.Version.Minor, revisionVersion.Version.Build + 1);
            var differentVersionSameMajor = new Version(baseTemplate.Version.Major, subVersion.Version.Minor + 1, 0);
            var differentMajor = new Version(version.Version.Major + 1, 0, 0);

            return new List<Version> { sameVersion, differentVersionSameMajor, differentMajor };
        }

        /// <summary>
        /// Gets all folder locations of a given <see cref="BaseTemplate"/>.
        /// </summary>
        /// <param name="sender">The root <see cref="BaseTemplate"/></param>
        /// <returns>The list of <see cref="Group"/> that reference the BaseTemplate</returns>
        public static List<Group> GetLocations(BaseTemplate sender)
        {
            var references = SvcExecutionContext.Current.DataProvider.Where<Reference>("Target = ?", sender).ToList();
            // With no references an empty list is returned; otherwise there is one parent per
            // reference, and a parentless reference yields a null entry.
            if (!references.Any())
            {
                return new List<Group>();
            }

            var locations = references.Select(r => r.Parent).ToList();

            return locations;
        }

        /// <summary>
        /// Gets all templates of type Template.
        /// </summary>
        /// <returns>An enumeration of <see cref="Template"/></returns>
        public static IEnumerable<Template> GetAllTemplates()
        {
            // Only approved templates are returned, despite the name.
            return SvcExecutionContext.Current.DataProvider.Where<Template>("State = ?", StateType.Approved);
        }

        /// <summary>
        /// Handler triggered when the application is fully loaded.
        /// </summary>
        /// <param name="source">The sender.</param>
        /// <param name="message">The message.</param>
        [Subscribe(Source = typeof(object), Message = typeof(ServerStatusNotification))]
        public static void OnServerStarted(object source, ServerStatusNotification message)
        {
            // The root is created only once the server is available and only if none is stored
            // yet.
            if (message.Status == ServerStatus.Available && Instance == null)
            {
                GetOrCreateRoot();
            }
        }

        /// <summary>
        /// Tries to create the base template.
        /// </summary>
        /// <param name="commonParameter">The common parameter.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>Base template.</returns>
        public static BaseTemplate CreateTemplate(FacetCommonParameter commonParameter, IList<FacetCreationParameter> parameters)
        {
            var templatizationWizard = new TemplatizationWizard();
            return templatizationWizard.ProcessTemplateCreation(commonParameter, parameters);
        }

        /// <summary>
        /// Show final template tree.
        /// </summary>
        /// <param name="commonParameter">The common parameter.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>The template compositions as queried from database using the parameters collection.</returns>
        public static List<TemplateCompositionItem> GetTemplateComposition(FacetCommonParameter commonParameter, IList<FacetCreationParameter> parameters)
        {
            var templatizationWizard = new TemplatizationWizard();
            return templatizationWizard.GetCompositionSummary(commonParameter, parameters);
        }

        /// <summary>
        /// Called to forgot the Template Offline Password. It returns the recovery phrase of the project
        /// </summary>
        /// <param name="result">The final result which contains the Recovery Phrase</param>
        public void ForgotOfflinePassword(ResultObject<string> result)
        {
            ControlPasswordSetterBroker.Instance.ForgotTemplateOfflineSecurityPassword(result);
        }

        /// <summary>
        /// Set the Template Offline Password. This uses an hash for storage so unable to retrieve password in memory
        /// </summary>
        /// <param name="password">The plain password to be hashed and stored</param>
        public void StoreTemplateOfflineSecurityPassword(string password)
        {
            // Only the hash is kept on the root; protection is switched on together with storing
            // it.
            AccessPhraseHash = SecurityHelper.ComputeHash(password);
            IsControlEntityProtected = true;
        }

        /// <summary>
        /// Called to store the Template Offline Password into the in memory session
        /// </summary>
        /// <param name="password">The clear password to be encrypted and stored against the session</param>
        public void StoreTemplateOfflineSecurityPasswordInSession(string password)
        {
            // The session entry is keyed by the root Key, the same key the retrieve and clear
            // calls use.
            SessionPasswordTemplateHelper.StoreSystemSessionPassword(Key.ToString(), EncryptorRsa.StringToSecureString(password));
        }

        /// <summary>
        /// Used to check if Template Offline Password is enabled. It uses the hash of the in memory password if it exists. If it doesnt it uses the hash present in the project
        /// </summary>
        /// <returns>true if the Template Offline password is set, false otherwise</returns>
        public bool IsTemplateOfflineSecurityEnabled()
        {
            // Protection counts as enabled when either a session password or a stored hash exists;
            // a whitespace-only hash counts as none.
            bool isInMemory = SessionPasswordTemplateHelper.RetrieveSessionPassword(Key.ToString()) != null;
            bool isInDatabase = !(string.IsNullOrWhiteSpace(AccessPhraseHash));
            return isInMemory || isInDatabase;
        }

        /// <summary>
        /// Used to check if Template Offline Password is retrieved from in memory or not
        /// </summary>
        /// <returns>True or false</returns>
        public bool CanRequestTemplateOfflinePassword()
        {
            return SessionPasswordTemplateHelper.RetrieveSessionPassword(Key.ToString()) == null;
        }

        /// <summary>
        /// Check if the Offline Password hash given is the same as the hash stored
        /// </summary>
        /// <param name="password">The clear password to be checked if it has the same hash as the stored Access Phrase Hash</param>
        /// <returns>true if the passwords are the same after Hashing, false otherwise</returns>
        public bool VerifyTemplateOfflinePasswordFromHash(string password)
        {
            // A null stored hash makes the comparison false, so verification always fails before a
            // password is set.
            return (SecurityHelper.ComputeHash(password).Equals(AccessPhraseHash));
        }

        public string GetPassword()
        {
            return EncryptorRsa.SecureStringToString(SessionPasswordTemplateHelper.RetrieveSessionPassword(Key.ToString()));
        }

        /// <summary>
        /// Reset the password provided. It can do processing to update the Template Offline Password or set it
        /// </summary>
        /// <param name="result">The result to be set for backbone</param>
        /// <param name="newPassword">The new clear password</param>
        /// <param name="oldPassword">The old formerly clear password</param>
        /// <returns>true if password was changed, false otherwise</returns>
        public bool ChangePassword(ManageSystemOfflinePasswordResult result, string newPassword, string oldPassword = "")
        {
            return ControlPasswordSetterBroker.Instance.SetOrClearPasswordOnTemplates(result, newPassword, oldPassword);
        }

        /// <summary>
        /// Update the Project Offline Password Content. In this way we can do specific processing if the content of the password needs to be updated
        /// This is needed for example when the project password controls a shared server group since a new content will mean a new encryption key that is shared
        /// </summary>
        /// <param name="keys">The entity ids to be updated</param>
        /// <returns>true if successful</returns>
        public bool UpdateContent(IList<long> keys)
        {
            return ControlPasswordSetterBroker.Instance.UpdateTemplateContent(keys);
        }

        /// <summary>
        /// Completely remove the password provided. Returns false if the clear or forget password failed.
        /// </summary>
        /// <param name="result">The result to be set for backbone.</param>
        /// <param name="currentPassword">The old formerly clear password.</param>
        /// <returns> True if remove is successful; otherwise false.</returns>
        public bool ClearPassword(ManageSystemOfflinePasswordResult result, string currentPassword = "")
        {
            bool cleared = false;
            // An empty new password clears protection; the local hash and session password are
            // dropped only when the broker reports success.
            if (this.ChangePassword(result, string.Empty, currentPassword))
            {
                this.AccessPhraseHash = null;
                SessionPasswordTemplateHelper.ClearSystemSessionPassword(this.Key.ToString());
                this.IsControlEntityProtected = false;
                // Enforcement is turned off only when the offline security setting does not
                // require it.
                if (!OfflinePasswordHelper.IsOfflineSecuritySettingEnabled())
                {
                    this.EnforceOfflineSecurity = false;
                }

                cleared = true;
            }

            return cleared;
        }

        /// <summary>
        /// Verifies offline password.
        /// </summary>
        /// <param name="password">The password.</param>
        /// <returns>True if the password is the same as in store.</returns>
        public bool VerifyPassword(string password)
        {
            return this.VerifyTemplateOfflinePasswordFromHash(password);
        }

        /// <summary>
        /// Checks status to see if user can manage password.
        /// </summary>
        /// <returns>status of setting password.</returns>
        public bool CanExecuteManagePassword()
        {
            var canChangePassword = false;
            if (OfflinePasswordHelper.IsOfflineSecuritySettingEnabled())
            {
                // With the setting on, managing is allowed while enforcement is off or no hash
                // exists; with it off, only while both enforcement and a hash exist.
                canChangePassword = !this.EnforceOfflineSecurity || string.IsNullOrEmpty(this.AccessPhraseHash);
            }
            else
            {
                canChangePassword = this.EnforceOfflineSecurity && !string.IsNullOrEmpty(this.AccessPhraseHash);
            }

            return canChangePassword;
        }

        /// <summary>
        /// Determines whether this instance can update the specified args.
        /// </summary>
        /// <param name="args">The args.</param>
        /// <param name="reasonNotUpdate">The reason not update.</param>
        /// <returns>
        ///   <c>true</c> if this instance can update the specified args; otherwise, <c>false</c>.
        /// </returns>
        public bool CanUpdate(UpdateArgs args, out string reasonNotUpdate)
        {
            reasonNotUpdate = string.Empty;
            var canHandle = false;

            // EnforceOfflineSecurity is the only expression this root accepts for update.
            if (args.Expression == "EnforceOfflineSecurity")
            {
                canHandle = true;
            }
            else
            {
                canHandle = false;
            }

            return canHandle;
        }

        /// <summary>
        /// Updates the specified args.
        /// </summary>
        /// <param name="args">The args.</param>
        public void Update(UpdateArgs args)
        {
            try
            {
                // The hierarchy and the root are locked before anything changes, so a lock
                // conflict fails the update with the flag unchanged.
                this.LockHierarchy("Security Update");
                this.NotifyHeaderUpdate();
                Root.Instance.LockForModification(Root.Instance.Identifier);
                if (args.Expression == "EnforceOfflineSecurity")
                {
                    args.OldValue = this.EnforceOfflineSecurity;
                    this.EnforceOfflineSecurity = (bool)args.NewValue;
                    var actionData = new ActionData
                    {
                        Attribute = args.Expression,
                        Entity = "Global",
                        EntityType = "Global",
                        OldValue = args.OldValue.ToString(),
                        NewValue = args.NewValue.ToString(),
                        Action = "Update"
                    };
                    // The message compares with "True" because NewValue was converted with
                    // bool.ToString.
                    actionData.Message = string.Format(CultureInfo.InvariantCulture, "{0} is {1}", Resources.Resources.ControlContituentPasswordProtected, actionData.NewValue == "True" ? "Enabled" : "Disabled");
                    SvcExecutionContext.Current.AuditProvider.Record(actionData);
                    NotificationHelper.SendCompletionStatus(TrailState.Stop);
                }
            }
            catch (IdentifierNotValidException identifierException)
            {
                // Identifier and concurrency failures are reported to the client and then
                // rethrown; other exceptions pass through without a report.
                this.NotifyFailureUpdate(args, identifierException.Message);
                throw;
            }
            catch (ConcurrentUsageException concurrentUsageException)
            {
                this.NotifyFailureUpdate(args, concurrentUsageException.Message);
                throw;
            }
        }
    }
}
