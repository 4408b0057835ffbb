/*
 * Builds the view model for an import preview dialog. It turns the folder, instance and workspace
 * records of an AppImportableObjectInfo into a tree of NodeItemViewModel nodes, grades each node's
 * template validity, and collects the items that cannot be imported in FailedInstances. The
 * constructor runs InitializeObject, which builds a location-based tree in ImportItems and a
 * second tree rooted at the target folder in RootNodes, reusing the same instance nodes in both;
 * Traverse and ValidateRoot then roll child validity up into the folders. GetInstanceError turns
 * the excluded items into one message per tree, and ChangePath swaps the trees and the messages
 * whenever IsRelativePath changes. Checkbox events from nodes keep the three-state
 * SelectAllChecked in step, OkCommand and CancelCommand end the dialog by setting Close, and
 * changes to SortDescriptions re-sort the expanded top-level nodes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.AssetsLink;
using JaldeMex.ProcessExpert.Application.Commands.Feedbacks;
using JaldeMex.ProcessExpert.Application.Transient;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Resources;
using JaldeMex.ProcessExpert.ClientEssentials.CustomCollections;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Utilities.MVVM;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Import
{
    /// <summary>
    /// Holds two alternative trees and two matching failure texts. Only one of each is exposed
    /// through ImportItems and ImportFailureText at a time; the other waits in RootNodes and
    /// ImportItemFailureTextRelativePath until ChangePath swaps them.
    /// </summary>
    public class ImportDialogViewModel : FeedbackRequestHandlerDialog, ICustomSortingHandler, IContextualHelpProvider
    {
        /// <summary>
        /// Created on first read of OkCommand and kept for the dialog's lifetime, so its
        /// can-execute lambda is the same object on every read.
        /// </summary>
        private RelayCommand okcommand;
        private RelayCommand cancelcommand;

        /// <summary>
        /// Guard for SelectAllChecked. When it is false, a new value is only recorded and not
        /// pushed down to the items. InstanceNodeSelectionChanged clears it while it derives the
        /// value from the items, so that derived value does not overwrite the user's individual
        /// choices.
        /// </summary>
        private bool ExecuteSelectDeselectAll
        {
            get; set;
        }


        /// <summary>
        /// Three states: true when every instance is selected, false when none is, and null for a
        /// mix.
        /// </summary>
        private bool? selectAllChecked;

        /// <summary>
        /// Top-level nodes of the tree currently on screen. ChangePath fills it with the nodes held
        /// in RootNodes and moves its own nodes there, so it does not always hold the
        /// location-based tree.
        /// </summary>
        public SuspendableObservableCollection<NodeItemViewModel> ImportItems { get; private set; }

        /// <summary>
        /// Copied from ActualFilepath in InitializeObject.
        /// </summary>
        public string Filepath { get; set; }

        public bool IsAbsolutePath { get; set; }

        private string importFialureText;

        /// <summary>
        /// Text shown under the tree for the current mode. It starts as the location-tree message
        /// and trades places with ImportItemFailureTextRelativePath on each mode switch.
        /// </summary>
        [RaisePropertyChanged]
        public string ImportFailureText
        {
            get
            {
                return this.importFialureText;
            }
            set
            {
                if (this.importFialureText != value)
                {
                    this.importFialureText = value;
                    RaiseViewModelPropertyChanged("ImportFailureText");
                }
            }
        }

        /// <summary>
        /// Failure text for the mode that is not shown. At construction it is built only from
        /// excluded items that are instances, prefixed by the file-level ErrorString.
        /// </summary>
        public string ImportItemFailureTextRelativePath { get; set; }

        /// <summary>
        /// Top-level nodes of the tree that is not shown. At construction it holds at most one
        /// synthetic root named after the target folder, built by GetRelativePathRootNodes.
        /// </summary>
        private List<NodeItemViewModel> RootNodes { get; set; }
        /// <summary>
        /// True when the import file path ends in "CSV" in any case. For example "plant.csv" and
        /// "PLANT.CSV" both match. Several rules depend on it: which folders are shown, whether
        /// folders named only by a location are marked missing, and which message wording is used.
        /// </summary>
        private bool IsCsv { get; set; }

        private Visibility visibility;

        /// <summary>
        /// Collapsed whenever ImportFailureText is empty and Visible otherwise. The constructor and
        /// ChangePath recompute it after every text change.
        /// </summary>
        [RaisePropertyChanged]
        public Visibility ImportFailureTextVisibily
        {
            get
            {
                return this.visibility;
            }
            set
            {
                if (this.visibility != value)
                {
                    this.visibility = value;
                    RaiseViewModelPropertyChanged("ImportFailureTextVisibily");
                }
            }
        }

        private bool relativePath;
        /// <summary>
        /// Setting a different value swaps the two trees and texts through ChangePath. Setting the
        /// same value does nothing, so two toggles return the dialog to where it started.
        /// AcceptImport reads the backing field to decide whether to ask for confirmation.
        /// </summary>
        public bool IsRelativePath
        {
            get
            {
                return this.relativePath;
            }
            set
            {
                if (this.relativePath != value)
                {
                    this.relativePath = value;
                    ChangePath();
                }
            }
        }

        /// <summary>
        /// The view model the dialog was opened on. Its Frame gives the feedback context, and its
        /// identity names the synthetic root of the relative tree and the caption of the
        /// confirmation message.
        /// </summary>
        public InteractiveViewModelBase TargetFolder { get; set; }

        /// <summary>
        /// Instance nodes that passed IsFailedInstance, one per UniqueId. AddInstance and
        /// GetRelativePathRootNodes look nodes up here so the same node object is reused wherever
        /// its instance appears.
        /// </summary>
        public List<NodeItemViewModel> Instances { get; private set; }

        /// <summary>
        /// Every node that cannot be imported as it stands: failed folders, failed instances and,
        /// for CSV, folders that appear only in a location path. Most additions are skipped when an
        /// entry already has the same Location + "//" + Identifier key.
        /// </summary>
        public List<NodeItemViewModel> FailedInstances { get; private set; }

        /// <summary>
        /// Workpsapce list
        /// </summary>
        public List<NodeItemViewModel> Workspaces { get; private set; }

        /// <summary>
        /// Select/Deselect All checkbox
        /// </summary>
        public bool? SelectAllChecked
        {
            get
            {
                return this.selectAllChecked;
            }
            set
            {
                if (this.selectAllChecked != value)
                {
                    this.selectAllChecked = value;
                    RaiseViewModelPropertyChanged<bool?>(() => this.SelectAllChecked);
                    // Pushes the new state down to every instance and every enabled workspace only
                    // when the change did not come from InstanceNodeSelectionChanged, which turns
                    // this flag off while it derives the state.
                    if (this.ExecuteSelectDeselectAll)
                    {
                        this.ChangeAllItemSelection();
                    }
                }
            }
        }

        /// <summary>
        /// Order matters here. IsCsv must be known before InitializeObject builds the trees, the
        /// lists must exist before they are filled, and the failure texts can only be built after
        /// InitializeObject has filled Instances, FailedInstances and Workspaces.
        /// </summary>
        public ImportDialogViewModel(ImportFeedback importFeedback, InteractiveViewModelBase baseViewModel)
            : base(new FeedbackRequestContext(baseViewModel.Frame, importFeedback.RequestGuid))
        {
            // The extension test is a plain suffix match, so "data.csv" counts as CSV and so would
            // a name ending in "csv" with no dot.
            this.IsCsv = importFeedback.ImportableObjectInfo.ActualFilepath.EndsWith("CSV", StringComparison.OrdinalIgnoreCase);
            this.SortDescriptions = new SuspendableObservableCollection<SortDescription>();
            this.Instances = new List<NodeItemViewModel>();
            this.FailedInstances = new List<NodeItemViewModel>();
            this.Workspaces = new List<NodeItemViewModel>();
            this.IsAbsolutePath = true;
            this.ExecuteSelectDeselectAll = true;
            this.TargetFolder = baseViewModel;
            this.InitializeObject(importFeedback.ImportableObjectInfo);
            // Runs after the tree exists so that ChangeAllItemSelection has nodes to select. If
            // the selection sync inside AddInstance already left the value at true, this
            // assignment changes nothing and selects nothing.
            this.SelectAllChecked = true;

            // Subscribed only after the tree is built, so building it never triggers SortTree.
            this.SortDescriptions.CollectionChanged += this.SortTree;

            // Items to report: instances whose template is invalid, every failed node, and invalid
            // workspaces. Union drops repeats under NodeItemViewModel's default equality. The
            // query is lazy and is re-evaluated each time it is used below.
            var excludeItems = from P in this.Instances
                               where P.TemplateValidity == TemplateValidity.Invalid
                               select P;
            excludeItems = excludeItems.Union(this.FailedInstances);
            excludeItems = excludeItems.Union(from item in this.Workspaces
                                              where item.TemplateValidity == TemplateValidity.Invalid
                                              select item);

            // The relative-path text is limited to instances, while the text shown first covers
            // folders and workspaces as well. Both begin with the file-level ErrorString.
            ImportItemFailureTextRelativePath = importFeedback.ImportableObjectInfo.ErrorString + GetInstanceError(from p in excludeItems where p.IsInstance select p, this.IsCsv);
            this.ImportFailureText = (importFeedback.ImportableObjectInfo.ErrorString + GetInstanceError(excludeItems, this.IsCsv));
            this.ImportFailureTextVisibily = this.ImportFailureText == string.Empty ? Visibility.Collapsed : Visibility.Visible;
            // Hardens validity on the top-level nodes. A file-level error, any excluded item at
            // all, or a validity other than Valid (including PartialValid) makes each
            // non-workspace top-level node Invalid. A single bad row anywhere therefore marks
            // every non-workspace top-level folder Invalid.
            foreach (NodeItemViewModel item in this.ImportItems)
            {
                if (!item.IsWorkspace)
                {
                    if (!string.IsNullOrEmpty(importFeedback.ImportableObjectInfo.ErrorString) || excludeItems.Any()
                    || item.TemplateValidity != TemplateValidity.Valid)
                    {
                        item.TemplateValidity = TemplateValidity.Invalid;
                    }
                }
                // Every non-workspace top-level node gets the generic folder tooltip here,
                // replacing any more specific tooltip set earlier.
                if (!item.IsWorkspace)
                {
                    item.NotAvailableTemplateTooltip = ApplicationTextResources.InvalidOrPartialValidFolder;
                }
            }
            // Same hardening for the relative tree, except that excluded items alone do not force
            // Invalid; only a file-level error or a validity other than Valid does.
            foreach (NodeItemViewModel rootnode in this.RootNodes)
            {
                if (!string.IsNullOrEmpty(importFeedback.ImportableObjectInfo.ErrorString)
                    || rootnode.TemplateValidity != TemplateValidity.Valid)
                {
                    rootnode.TemplateValidity = TemplateValidity.Invalid;
                }
                if (!rootnode.IsWorkspace)
                {
                    rootnode.NotAvailableTemplateTooltip = ApplicationTextResources.InvalidOrPartialValidFolder;
                }
            }
        }

        /// <summary>
        /// Fills ImportItems from three sources in order: folder records, then top-level instance
        /// records, then workspace records. After that it builds the relative tree, validates the
        /// location tree bottom-up and expands the first branch. CreateHierarchyByLocation merges
        /// nodes by case-insensitive identifier, so records that share path segments end up under
        /// one shared folder node.
        /// </summary>
        private void InitializeObject(AppImportableObjectInfo importableObjectInfo)
        {
            this.ImportItems = new SuspendableObservableCollection<NodeItemViewModel>();
            // Shared by every failed instance that has a location and no row mismatch. It is
            // created from the first such instance's location and reused for all later ones.
            NodeItemViewModel targetNode = null;
            this.Filepath = importableObjectInfo.ActualFilepath;
            if (importableObjectInfo.FolderRecords.Count > 0)
            {
                foreach (var folderRecord in importableObjectInfo.FolderRecords)
                {
                    // if folder records are empty or folder row item is not matching create the localtion hierarchy and continue (these are result of abstract class being used)
                    if (string.IsNullOrWhiteSpace(folderRecord.Identifier) || folderRecord.IsRowItemNotMatching
                         || string.IsNullOrWhiteSpace(folderRecord.Location))
                    {
                        // Built with no parent. It is only attached to the tree when it has a
                        // location.
                        NodeItemViewModel folderNodeViewModelWithoutChildrens = this.GetFolderNodeViewModel(folderRecord, null);
                        if (!string.IsNullOrEmpty(folderRecord.Location))
                        {
                            NodeItemViewModel targetFolderNode = this.CreateHierarchyByLocation(folderRecord.Location);
                            // Outside CSV an incomplete folder is always shown under its location.
                            // In CSV it is shown only when it has an identifier and at least one
                            // subfolder or instance record; otherwise it exists only as a failed
                            // child.
                            if (!this.IsCsv || (!string.IsNullOrWhiteSpace(folderRecord.Identifier)
                                && (folderRecord.SubfolderInfo.Count > 0 || folderRecord.InstanceRecords.Count > 0)))
                            {
                                targetFolderNode.ChildrenList.Add(folderNodeViewModelWithoutChildrens);
                            }

                            // Always recorded as a failed child so that ValidateRoot cannot grade
                            // the target folder fully Valid.
                            targetFolderNode.FailedChildrenList.Add(folderNodeViewModelWithoutChildrens);

                            // Children are still built under the incomplete folder so they can be
                            // shown and reported.
                            this.AddSubFolder(folderRecord.SubfolderInfo, folderNodeViewModelWithoutChildrens);
                            this.AddInstance(folderRecord.InstanceRecords, folderNodeViewModelWithoutChildrens);
                            ValidateRoot(targetFolderNode);
                        }

                        // Duplicate check on the composite key. For example a folder with Location
                        // "Plant\Area" and Identifier "Pump" has the key "Plant\Area//Pump".
                        if (!this.FailedInstances.Any(p => p.Location + "//" + p.Identifier == folderRecord.Location
                            + "//" + folderRecord.Identifier))
                        {
                            this.FailedInstances.Add(folderNodeViewModelWithoutChildrens);
                        }
                    }
                    //If record not empty, Traverse complete csv and retrieve data
                    else if (!string.IsNullOrWhiteSpace(folderRecord.Location))
                    {
                        NodeItemViewModel topLevelFolder = this.GetFolderNodeViewModel(folderRecord, null);
                        // A complete folder named Root (in any case) becomes a top-level node with
                        // its action cleared instead of being placed under a location hierarchy.
                        if (topLevelFolder.Identifier.Equals("Root", StringComparison.OrdinalIgnoreCase))
                        {
                            topLevelFolder.Action = string.Empty;
                            this.ImportItems.Add(topLevelFolder);
                        }
                        else
                        {
                            NodeItemViewModel targetFolderNode = this.CreateHierarchyByLocation(folderRecord.Location);
                            // Parent is set so that AddSubFolder and ValidateRoot can walk up from
                            // this folder later.
                            topLevelFolder.Parent = targetFolderNode;

                            /* Disable the navigation and child instances of failed instance */

                            if (topLevelFolder.IsRowItemNotMatching && topLevelFolder.Location != string.Empty)
                            {
                                if (!this.FailedInstances.Any(p => p.Location + "//" + p.Identifier == topLevelFolder.Location
                                + "//" + topLevelFolder.Identifier))
                                {
                                    this.FailedInstances.Add(topLevelFolder);
                                }
                            }

                            // A complete folder is always shown under the folder its location
                            // resolves to.
                            targetFolderNode.ChildrenList.Add(topLevelFolder);
                        }

                        // Subfolders are added before instances; each recursive step also adds its
                        // own instances.
                        this.AddSubFolder(folderRecord.SubfolderInfo, topLevelFolder);

                        this.AddInstance(folderRecord.InstanceRecords, topLevelFolder);
                    }
                    else
                    {
                        NodeItemViewModel nodeItemViewModel = this.GetFolderNodeViewModel(folderRecord, null);
                        this.ImportItems.Add(nodeItemViewModel);
                        this.AddSubFolder(folderRecord.SubfolderInfo, nodeItemViewModel);
                        this.AddInstance(folderRecord.InstanceRecords, nodeItemViewModel);
                    }
                }
            }
            if (importableObjectInfo.InstanceRecords.Count > 0)
            {
                // An empty PropertyName is passed for the default ordering that SortedAdd uses to
                // insert each instance in place.
                TreeItemCollectionComparer itemComparer = new TreeItemCollectionComparer(new SortDescription { PropertyName = string.Empty });
                foreach (ApplicationInstanceInfo instanceInfo in importableObjectInfo.InstanceRecords)
                {
                    NodeItemViewModel instanceNode = this.GetInstanceNodeViewModel(instanceInfo);

                    //If identifer / location is not empty or instance is valid
                    if (!IsFailedInstance(instanceNode))
                    {
                        if (!string.IsNullOrWhiteSpace(instanceInfo.Location))
                        {
                            NodeItemViewModel instanceTargetNode = this.CreateHierarchyByLocation(instanceInfo.Location);
                            // Sorted insertion keeps the children in comparer order without a
                            // later sort.
                            instanceTargetNode.ChildrenList.SortedAdd(instanceNode, itemComparer);

                            if (instanceInfo.ParentFolderNotExists)
                            {
                                // Outside CSV the folder is forced Invalid only when the parent is
                                // also absent from the system. Because of the first operand, CSV
                                // always forces it. The expression is equivalent to IsCsv ||
                                // ParentFolderNotExistsInSystem.
                                bool invalidWorkspace = this.IsCsv || (!this.IsCsv && instanceInfo.ParentFolderNotExistsInSystem);
                                ValidateRoot(instanceTargetNode, invalidWorkspace);
                            }
                        }
                        else
                        {
                            this.ImportItems.Add(instanceNode);
                        }
                        // Added whether it went under a folder or to the top level, so selection
                        // sync and the relative tree can find it.
                        this.Instances.Add(instanceNode);
                    }
                    //if identifier / location is empty add it to failed instance list
                    else if (instanceNode.IsRowItemNotMatching)
                    {
                        // An instance with no identifier is always recorded, because its key would
                        // collide with other unnamed items at the same location.
                        if (string.IsNullOrEmpty(instanceNode.Identifier) || !this.FailedInstances.Any(p => p.Location + "//" + p.Identifier
                           == instanceNode.Location + "//" + instanceNode.Identifier))
                        {
                            instanceNode?.Parent?.FailedChildrenList.Add(instanceNode);

                            this.FailedInstances.Add(instanceNode);
                        }
                    }
                    else if (!string.IsNullOrEmpty(instanceInfo.Location))
                    {
                        if (targetNode == null)
                        {
                            targetNode = this.CreateHierarchyByLocation(instanceInfo.Location);
                        }
                        targetNode.FailedChildrenList.Add(instanceNode);
                        ValidateRoot(targetNode);
                    }
                }
            }
            // Workspaces are never nested; each one is a top-level node and is also kept in
            // Workspaces for selection and error reporting.
            foreach (AssetWorkspaceInfo workspaceInfo in importableObjectInfo.WorkSpaceRecords)
            {
                NodeItemViewModel workspaceNode = this.GetWorkspaceNodeViewModel(workspaceInfo);
                this.ImportItems.Add(workspaceNode);
                this.Workspaces.Add(workspaceNode);
            }
            // Must run after the loops above, because the relative tree reuses instance nodes from
            // Instances by UniqueId.
            this.GetRelativePathRootNodes(importableObjectInfo);
            // Grades every folder from its children, leaves first.
            this.Traverse(this.ImportItems);
            this.ExpandTreeTillFirstInstance();
        }

        /// <summary>
        /// Post-order walk: children are graded before their parent, so ValidateRoot sees final
        /// child validity when it reaches the parent. Only ChildrenList is followed; nodes that
        /// exist only in FailedChildrenList are not graded again.
        /// </summary>
        private void Traverse(IList<NodeItemViewModel> folderList)
        {
            foreach (NodeItemViewModel nodeItem in folderList)
            {
                this.Traverse(nodeItem.ChildrenList);
                ValidateRoot(nodeItem);
            }
        }

        /// <summary>
        /// Builds the tree shown in relative-path mode. One synthetic root stands for TargetFolder.
        /// Complete folder records become fresh folder nodes below it with their subfolders, while
        /// instance nodes are reused from Instances, so selecting an instance in either tree
        /// selects it in both. Failed instances are not in Instances and are skipped.
        /// </summary>
        private void GetRelativePathRootNodes(AppImportableObjectInfo importableObjectInfo)
        {
                this.RootNodes = new List<NodeItemViewModel>();
                RootViewModel rootViewModel = this.TargetFolder as RootViewModel;
                WorkSpaceViewModel WorkSpaceViewModel = this.TargetFolder as WorkSpaceViewModel;
                string targetIdentifier;
                // The root's name comes from a workspace's Identifier, a RootViewModel's System,
                // or otherwise the Identifier of a BaseItemViewModel. The cast requires
                // TargetFolder to be a BaseItemViewModel when it is neither of the first two, or
                // it throws InvalidCastException.
                if (WorkSpaceViewModel != null)
                {
                    targetIdentifier = WorkSpaceViewModel.Identifier;
                }
                else
                {
                    targetIdentifier = rootViewModel != null ? rootViewModel.System : ((BaseItemViewModel)this.TargetFolder).Identifier;
                }

                // Marked as a system node only when the target is the root of a system.
                NodeItemViewModel root = new NodeItemViewModel { Identifier = targetIdentifier, IsInstance = false, IsSystemNode = rootViewModel != null };

                foreach (FolderInfo folderRecord in importableObjectInfo.FolderRecords)
                {
                    NodeItemViewModel folderNode = this.GetFolderNodeViewModel(folderRecord, null);
                    // Only folder records with an identifier, a location and matching rows appear
                    // in the relative tree. Their subfolders go through AddSubFolder and can
                    // therefore add entries to FailedInstances.
                    if (!string.IsNullOrEmpty(folderRecord.Identifier) && !string.IsNullOrEmpty(folderRecord.Location) && !folderRecord.IsRowItemNotMatching)
                    {
                        this.AddSubFolder(folderRecord.SubfolderInfo, folderNode);
                        foreach (ApplicationInstanceInfo instacne in folderRecord.InstanceRecords)
                        {
                            NodeItemViewModel nodeItem = this.Instances.FirstOrDefault(x => x.UniqueId == instacne.UniqueId);
                            if (nodeItem != null)
                            {
                                folderNode.ChildrenList.Add(nodeItem);
                            }
                        }

                        root.ChildrenList.Add(folderNode);
                    }
                }

                // Top-level instance records are placed straight under the root, whatever their
                // Location says.
                foreach (ApplicationInstanceInfo instanceInfo in importableObjectInfo.InstanceRecords)
                {
                    NodeItemViewModel nodeItem = this.Instances.FirstOrDefault(x => x.UniqueId == instanceInfo.UniqueId);
                    if (nodeItem != null)
                    {
                        root.ChildrenList.Add(nodeItem);
                    }
                }

                // An empty root is not kept, so RootNodes can end up empty and switching modes
                // would then show an empty tree.
                if (root.ChildrenList.Any() || root.Children.Any())
                {
                    this.RootNodes.Add(root);
                }

                this.Traverse(this.RootNodes);
        }

        /// <summary>
        /// If a node is not invalid by itself and all its children are invalid
        /// then mark it as invalid;once we mark the currnet item as invalid,
        /// if has children we need to call this method recursively to mark
        /// all intermediate folders as invalid
        /// </summary>
        /// <param name="rootNode"></param>
        /// <param name="isParentMissing"></param>
        private static void ValidateRoot(NodeItemViewModel rootNode, bool isParentMissing = false)
        {
            if (isParentMissing)
            {
                rootNode.TemplateValidity = TemplateValidity.Invalid;
            }
            /*
            * if all the instances are invalid/have missing data or all sub folders are invalid
            * mark the folder as invalid
            */
            else if (rootNode.ChildrenList.Any() || rootNode.FailedChildrenList.Any())
            {
                // True only when every visible child is Valid and nothing failed beneath the node.
                // In that case the node keeps whatever validity it already had.
                bool partialValid = rootNode.ChildrenList.All(p => p.TemplateValidity == TemplateValidity.Valid)
                    && !rootNode.FailedChildrenList.Any();
                if (rootNode.ChildrenList.All(p => p.TemplateValidity == TemplateValidity.Invalid))
                {
                    rootNode.TemplateValidity = TemplateValidity.Invalid;

                    // A tooltip set earlier, such as a row-mismatch message, is kept; the generic
                    // one only fills a gap.
                    if (string.IsNullOrEmpty(rootNode.NotAvailableTemplateTooltip))
                    {
                        rootNode.NotAvailableTemplateTooltip = ApplicationTextResources.InvalidOrPartialValidFolder;
                    }
                    return;
                }
                else if (partialValid)
                {
                    return;
                }
                else
                {
                    // A mix of states overwrites the node's own validity with PartialValid, even
                    // when the node itself was Invalid.
                    rootNode.TemplateValidity = TemplateValidity.PartialValid;
                    if (string.IsNullOrEmpty(rootNode.NotAvailableTemplateTooltip))
                    {
                        rootNode.NotAvailableTemplateTooltip = ApplicationTextResources.InvalidOrPartialValidFolder;
                    }
                }
            }
        }

        /// <summary>
        /// Walks or creates the folder chain for a backslash-separated location and returns the
        /// last folder. Empty segments are skipped, so "\Plant\\Area\" behaves like "Plant\Area".
        /// Returns null when no segment is non-blank.
        /// </summary>
        private NodeItemViewModel CreateHierarchyByLocation(string location)
        {
            string[] splitFolders = location.Split('\\');

            bool isRootNode = true;
            NodeItemViewModel parentNode = null;
            foreach (string item in splitFolders)
            {
                if (!string.IsNullOrWhiteSpace(item))
                {
                    if (isRootNode)
                    {
                        // The first segment is looked up only among top-level nodes and, if
                        // missing, is created there with the dialog's FrameId.
                        parentNode = FindNode(item, this.ImportItems.ToList());
                        if (parentNode == null)
                        {
                            parentNode = new NodeItemViewModel() { Identifier = item, FrameId = this.FrameId };
                            this.ImportItems.Add(parentNode);
                        }
                        isRootNode = false;
                    }
                    else
                    {
                        // Later segments are looked up among the current folder's visible children
                        // only, so a folder that exists only in FailedChildrenList is not reused
                        // and a new one is created.
                        NodeItemViewModel childNode = FindNode(item, parentNode.ChildrenList);
                        if (childNode == null)
                        {
                            childNode = new NodeItemViewModel() { Identifier = item };
                            // In CSV a folder created here was not listed as a row of its own. It
                            // is marked Invalid and FolderMissingInCsv, and GetInstanceError
                            // reports it as missing data. The top-level segment is never marked
                            // this way.
                            if (this.IsCsv)
                            {
                                childNode.TemplateValidity = TemplateValidity.Invalid;
                                childNode.FolderMissingInCsv = true;
                                childNode.NotAvailableTemplateTooltip = string.Format(CultureInfo.CurrentCulture, ApplicationTextResources.MissingDataInValidFolder, item);

                                // Recorded in FailedInstances unless an entry with the same
                                // Location plus Identifier concatenation, with no separator,
                                // already exists.
                                if (string.IsNullOrEmpty(childNode.Location) || !(this.FailedInstances.Any(p => string.Equals(p.Location + p.Identifier, childNode.Location + childNode.Identifier))))
                                {
                                    this.FailedInstances.Add(childNode);
                                }
                            }
                            parentNode.ChildrenList.Add(childNode);
                        }
                        parentNode = childNode;
                    }
                }
            }

            return parentNode;
        }

        /// <summary>
        /// Returns the first non-instance child whose identifier matches ignoring case, so an
        /// instance never stands in for a folder of the same name.
        /// </summary>
        private static NodeItemViewModel FindNode(string identifier, IEnumerable<NodeItemViewModel> childrenList)
        {
            return childrenList.FirstOrDefault(child => child.Identifier.Equals(identifier, StringComparison.OrdinalIgnoreCase) && !child.IsInstance);
        }

        /// <summary>
        /// Recomputes SelectAllChecked from Instances only; workspace selection does not affect it.
        /// With no instances it leaves the value unchanged. Raised by each node's CheckBoxSelected
        /// event, and also called directly with null arguments after AddInstance adds a batch.
        /// </summary>
        public void InstanceNodeSelectionChanged(object sender, EventArgs e)
        {
            if (this.Instances.Any())
            {
                // Turned off so that the value derived here is not pushed back to every item, and
                // restored afterwards.
                this.ExecuteSelectDeselectAll = false;
                //if all checkboxes are checked
                if (this.Instances.All(node => node.IsSelected))
                {
                    this.SelectAllChecked = true;
                }
                //if no checkbox is checked
                else if (this.Instances.All(node => node.IsSelected == false))
                {
                    this.SelectAllChecked = false;
                }//if one of the instances/folders is checked
                else
                {
                    this.SelectAllChecked = null;
                }
                this.ExecuteSelectDeselectAll = true;
            }
        }

        /// <summary>
        /// Detaches this handler from the nodes held in Instances and Workspaces, since each of
        /// them was subscribed when it was created.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {

            foreach (NodeItemViewModel item in this.Instances)
            {
                item.CheckBoxSelected -= InstanceNodeSelectionChanged;
            }
            foreach (NodeItemViewModel item in this.Workspaces)
            {
                item.CheckBoxSelected -= InstanceNodeSelectionChanged;
            }
        }

        /// <summary>
        /// Adds the nodes for a folder's subfolders under item, depth first, including their
        /// instances. A failed subfolder is still used as the parent of its own children.
        /// </summary>
        private void AddSubFolder(IEnumerable<FolderInfo> subfolderInfo, NodeItemViewModel item)
        {
            foreach (FolderInfo folderInfo in subfolderInfo)
            {
                NodeItemViewModel nodeItem = this.GetFolderNodeViewModel(folderInfo, item);
                {
                    // A subfolder is shown when it has an identifier and a location, and either
                    // has content or its row matches the header. An identified, located folder
                    // with a row mismatch but with children is therefore shown and reported as
                    // failed at the same time.
                    if (!string.IsNullOrWhiteSpace(folderInfo.Identifier)
                        && !string.IsNullOrWhiteSpace(folderInfo.Location)
                        && (folderInfo.SubfolderInfo.Count > 0 || folderInfo.InstanceRecords.Count > 0 || !folderInfo.IsRowItemNotMatching))

                    {
                        item.ChildrenList.Add(nodeItem);
                    }
                }
                if (folderInfo.IsRowItemNotMatching || string.IsNullOrWhiteSpace(folderInfo.Identifier) || string.IsNullOrWhiteSpace(folderInfo.Location))
                {
                    // Deduplicated on the Location//Identifier key. The node is listed as a failed
                    // child of item only when item has a parent, so the failure of a subfolder of
                    // a parentless folder is recorded in FailedInstances alone.
                    if (!this.FailedInstances.Any(p => p.Location + "//" + p.Identifier == nodeItem.Location
                        + "//" + nodeItem.Identifier))
                    {
                        if (item?.Parent != null)
                        {
                            item.FailedChildrenList.Add(nodeItem);
                        }

                        this.FailedInstances.Add(nodeItem);
                    }
                }

                this.AddSubFolder(folderInfo.SubfolderInfo, nodeItem);
                this.AddInstance(folderInfo.InstanceRecords, nodeItem);
            }
            // Runs only for a folder whose Location is exactly "Root" (case-sensitive). It
            // regrades that folder's parent and records the folder itself as failed if it is
            // incomplete.
            if (item.Location == "Root")
            {
                //validate
                if (item.Parent != null)
                {
                    ValidateRoot(item.Parent);
                }

                /*Disable the navigation and child instances of failed instance */
                if (item.IsRowItemNotMatching || string.IsNullOrWhiteSpace(item.Identifier) || string.IsNullOrWhiteSpace(item.Location))
                {
                    if (!this.FailedInstances.Any(p => p.Location + "//" + p.Identifier == item.Location
                        + "//" + item.Identifier))
                    {
                        this.FailedInstances.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Maps a folder record to a node without children. Validity comes from GetFolderValidity,
        /// and the tooltip prefers the row-mismatch message, which shows the identifier or "the
        /// folder" together with the row count.
        /// </summary>
        private NodeItemViewModel GetFolderNodeViewModel(FolderInfo folderInfo, NodeItemViewModel parent)
        {
            NodeItemViewModel nodeItem = new NodeItemViewModel()
            {
                Action = folderInfo.Action,
                Description = folderInfo.Description,
                Identifier = folderInfo.Identifier,
                Location = folderInfo.Location,
                IsValidAction = folderInfo.IsValidAction,
                IsInstance = false,
                Parent = parent,
                FrameId = this.FrameId,
                TemplateValidity = this.GetFolderValidity(folderInfo),
                IsRowItemNotMatching = folderInfo.IsRowItemNotMatching,
                RowItemCount = folderInfo.RowItemCount
            };

            if (folderInfo.IsRowItemNotMatching)
            {
                nodeItem.NotAvailableTemplateTooltip = string.Format(CultureInfo.CurrentCulture, ApplicationTextResources.ItemNotMatchingWithHeader,
                    (string.IsNullOrEmpty(folderInfo.Identifier) ? "the folder" : folderInfo.Identifier), folderInfo.RowItemCount);
            }
            else if (nodeItem.TemplateValidity == TemplateValidity.Invalid
                || nodeItem.TemplateValidity == TemplateValidity.PartialValid)
            {
                nodeItem.NotAvailableTemplateTooltip = ApplicationTextResources.InvalidOrPartialValidFolder;
            }

            return nodeItem;
        }

        /// <summary>
        /// A workspace name must start with '$' or a letter and contain only letters, digits,
        /// spaces, '_' or '$'. For example "$Line_1" and "Area 2" are Valid, while "1Line" and
        /// "Line-1" are Invalid. char.IsLetter accepts any Unicode letter.
        /// </summary>
        private TemplateValidity GetWorkspaceValidity(AssetWorkspaceInfo workspaceInfo)
        {
            if (string.IsNullOrWhiteSpace(workspaceInfo.Identifier))
            {
                return TemplateValidity.Invalid;
            }
            else if (workspaceInfo.Identifier[0] != '$' && !char.IsLetter(workspaceInfo.Identifier[0]))
            {
                return TemplateValidity.Invalid;
            }
            else
            {
                char[] charSet = { ' ', '_', '$' };

                foreach (char letter in workspaceInfo.Identifier)
                {
                    if (!charSet.Contains(letter) && !char.IsLetterOrDigit(letter))
                    {
                        return TemplateValidity.Invalid;
                    }
                }
            }

            return TemplateValidity.Valid;
        }

        /// <summary>
        /// Uses the same naming rule as workspaces, after first rejecting a row mismatch. A name
        /// that passes still returns the record's own FolderValidity, cast to the enum, so it can
        /// be Invalid or PartialValid for reasons this dialog does not check.
        /// </summary>
        private TemplateValidity GetFolderValidity(FolderInfo folderInfo)
        {
            if (folderInfo.IsRowItemNotMatching)
            {
                return TemplateValidity.Invalid;
            }

            if (string.IsNullOrWhiteSpace(folderInfo.Identifier))
            {
                return TemplateValidity.Invalid;
            }

            else if (folderInfo.Identifier[0] != '$' && !char.IsLetter(folderInfo.Identifier[0]))
            {
                return TemplateValidity.Invalid;
            }

            else
            {
                char[] charSet = { ' ', '_', '$' };

                foreach (char letter in folderInfo.Identifier)
                {
                    if (!charSet.Contains(letter) && !char.IsLetterOrDigit(letter))
                    {
                        return TemplateValidity.Invalid;
                    }
                }
            }

            return (TemplateValidity)folderInfo.FolderValidity;
        }

        /// <summary>
        /// Same naming rule applied to a bare string, except that a null or empty name is treated
        /// as Valid.
        /// </summary>
        private TemplateValidity GetFolderValidity(string folderInfo)
        {
            if (!string.IsNullOrEmpty(folderInfo))
            {
                if (folderInfo[0] != '$' && !char.IsLetter(folderInfo[0]))
                {
                    return TemplateValidity.Invalid;
                }

                else
                {
                    char[] charSet = { ' ', '_', '$' };

                    foreach (char letter in folderInfo)
                    {
                        if (!charSet.Contains(letter) && !char.IsLetterOrDigit(letter))
                        {
                            return TemplateValidity.Invalid;
                        }
                    }
                }
            }

            return TemplateValidity.Valid;
        }

        /// <summary>
        /// Adds instance records under folder item. A node that already exists for the same
        /// UniqueId is reused, so an instance listed under several folders is one object in several
        /// ChildrenLists. Usable instances are inserted in sorted order; failed ones go only to
        /// item's FailedChildrenList and to FailedInstances.
        /// </summary>
        private void AddInstance(IEnumerable<ApplicationInstanceInfo> instanceRecords, NodeItemViewModel item)
        {
            TreeItemCollectionComparer itemComparer = new TreeItemCollectionComparer(new SortDescription { PropertyName = string.Empty });
            foreach (ApplicationInstanceInfo instanceInfo in instanceRecords)
            {
                Guid guid = instanceInfo.UniqueId;
                // Lookup by UniqueId only. An unnamed instance therefore matches any earlier node
                // that has the same UniqueId.
                NodeItemViewModel nodeItem = this.Instances.FirstOrDefault(instance => instance.UniqueId == guid);
                if (nodeItem == null)
                {
                    nodeItem = this.GetInstanceNodeViewModel(instanceInfo);

                    // Outside CSV, a folder with no identifier takes the last segment of the
                    // instance location. An instance without a location leaves it without one.
                    if (!this.IsCsv && string.IsNullOrEmpty(item.Identifier))
                    {
                        item.Identifier = nodeItem.Location?.Split('\\').Last();
                    }

                    if (!this.IsFailedInstance(nodeItem))
                    {
                        this.Instances.Add(nodeItem);
                        item.ChildrenList.SortedAdd(nodeItem, itemComparer);
                    }
                    else if (string.IsNullOrEmpty(nodeItem.Identifier) && !this.FailedInstances.Any(p => p.UniqueId == nodeItem.UniqueId) ||
                             !this.FailedInstances.Any(p => p.Location + "//" + p.Identifier == nodeItem.Location + "//" + nodeItem.Identifier))
                    {
                        item.FailedChildrenList.Add(nodeItem);
                        this.FailedInstances.Add(nodeItem);
                    }
                }
                else
                {
                    if (!this.IsFailedInstance(nodeItem))
                    {
                        item.ChildrenList.SortedAdd(nodeItem, itemComparer);
                    }
                    else
                    {
                        if (!this.FailedInstances.Any(p => p.Location + "//" + p.Identifier == nodeItem.Location + "//" + nodeItem.Identifier))
                        {
                            item.FailedChildrenList.Add(nodeItem);
                            this.FailedInstances.Add(nodeItem);
                        }
                    }
                }
            }
            // Resyncs the three-state header once per batch, so it matches the state of the
            // instances added so far.
            this.InstanceNodeSelectionChanged(null, null);
        }

        /// <summary>
        /// Workspaces use the naming rule alone. An invalid name gets the generic tooltip and the
        /// InvalidWorkspaceInCsv flag whatever the file type, but GetInstanceError words that flag
        /// as a message only for CSV.
        /// </summary>
        private NodeItemViewModel GetWorkspaceNodeViewModel(AssetWorkspaceInfo workspaceInfo)
        {
            NodeItemViewModel nodeItem = new NodeItemViewModel()
            {
                Action = workspaceInfo.Action,
                Identifier = workspaceInfo.Identifier,
                IsValidAction = workspaceInfo.IsValidAction,
                IsWorkspace = true,
                FrameId = this.FrameId,
                TemplateValidity = this.GetWorkspaceValidity(workspaceInfo)
            };

            if (nodeItem.TemplateValidity == TemplateValidity.Invalid
                || nodeItem.TemplateValidity == TemplateValidity.PartialValid)
            {
                nodeItem.NotAvailableTemplateTooltip = ApplicationTextResources.InvalidOrPartialValidFolder;
                nodeItem.InvalidWorkspaceInCsv = true;
            }

            // Every workspace uses the same graphic design, looked up by the
            // AssetWorkSpaceViewmodel type.
            nodeItem.GraphicDesign = this.Frame.Content.Graphics.GetGraphicDesign(typeof(AssetsLink.AssetWorkSpaceViewmodel));
            nodeItem.CheckBoxSelected += this.InstanceNodeSelectionChanged;
            return nodeItem;
        }

        /// <summary>
        /// Maps an instance record to a node and subscribes to its checkbox.
        /// InvalidNonTemplateFields flags structural problems (a missing parent, a row mismatch, an
        /// empty identifier or location), while InvalidTemplate and TemplateValidity cover template
        /// problems.
        /// </summary>
        private NodeItemViewModel GetInstanceNodeViewModel(ApplicationInstanceInfo applicationInstanceInfo)
        {
            NodeItemViewModel nodeItem = new NodeItemViewModel()
            {
                Action = applicationInstanceInfo.Action,
                Description = applicationInstanceInfo.Description,
                Identifier = applicationInstanceInfo.Identifier,
                Location = applicationInstanceInfo.Location,
                TemplateIdentifier = applicationInstanceInfo.TemplateIdentifier,
                TemplateVersion = applicationInstanceInfo.TemplateVersion,
                IsValidAction = applicationInstanceInfo.IsValidAction,
                IsInstance = true,
                UniqueId = applicationInstanceInfo.UniqueId,
                TemplateValidity = GetTemplateValidity(applicationInstanceInfo),
                IsRowItemNotMatching = applicationInstanceInfo.IsRowItemNotMatching,
                ParentFolderNotExists = applicationInstanceInfo.ParentFolderNotExists,
                InvalidTemplate = applicationInstanceInfo.Template == null,
                RowItemCount = applicationInstanceInfo.RowItemCount,
                NotAvailableTemplateTooltip = this.GetToolTip(applicationInstanceInfo),
                FrameId = FrameId,
                InvalidNonTemplateFields = applicationInstanceInfo.ParentFolderNotExists
                || applicationInstanceInfo.IsRowItemNotMatching
                || string.IsNullOrEmpty(applicationInstanceInfo.Identifier)
                || string.IsNullOrEmpty(applicationInstanceInfo.Location)

            };

            // A node without a template gets no graphic design, because the lookup needs the
            // template.
            nodeItem.GraphicDesign = applicationInstanceInfo.Template != null ? this.Frame.Content.Graphics.GetGraphicDesign(applicationInstanceInfo.Template) : null;
            nodeItem.CheckBoxSelected += this.InstanceNodeSelectionChanged;
            return nodeItem;
        }

        /// <summary>
        /// Failed import instance due to missing template
        /// </summary>
        private string GetToolTip(ApplicationInstanceInfo applicationInstanceInfo)
        {
            string instance = string.IsNullOrEmpty(applicationInstanceInfo.Identifier) ? "the instance" : applicationInstanceInfo.Identifier;

            if (applicationInstanceInfo.Template == null)
            {
                return string.Format(CultureInfo.CurrentCulture, ApplicationTextResources.TemplateNotExists,
                (instance), applicationInstanceInfo.TemplateIdentifier, "-", applicationInstanceInfo.TemplateVersion);
            }
            else if (applicationInstanceInfo.TemplateState == StateType.NotApproved.ToString()
                || applicationInstanceInfo.TemplateState == StateType.Deprecated.ToString())
            {
                return string.Format(CultureInfo.CurrentCulture, ApplicationTextResources.TemplateStateNotAllowed,
                (instance), applicationInstanceInfo.TemplateIdentifier,
                "-", applicationInstanceInfo.TemplateVersion,
                applicationInstanceInfo.TemplateState == StateType.NotApproved.ToString()
                ? "Not Approved" : applicationInstanceInfo.TemplateState);
            }

            return null;
        }

        /// <summary>
        /// Invalid when the template is missing, NotApproved or Deprecated, compared by enum name.
        /// Everything else is Valid.
        /// </summary>
        private TemplateValidity GetTemplateValidity(ApplicationInstanceInfo applicationInstanceInfo)
        {
            var templateValidity = TemplateValidity.Valid;
            if (applicationInstanceInfo.Template == null
                || applicationInstanceInfo.TemplateState == StateType.NotApproved.ToString()
                || applicationInstanceInfo.TemplateState == StateType.Deprecated.ToString()
                )
            {
                templateValidity = TemplateValidity.Invalid;
            }
            return templateValidity;
        }

        /// <summary>
        /// Enabled when any top-level node's Children include a folder, or when any instance or
        /// workspace is selected. With nothing selected and no folders to create, OK stays
        /// disabled.
        /// </summary>
        public RelayCommand OkCommand
        {
            get
            {
                this.okcommand = this.okcommand ??
                    new RelayCommand(this.AcceptImport, () =>
                    {
                        bool isFolderSelected = this.ImportItems.Any(item => item.Children.Any(folder => folder.IsFolder));
                        if (!isFolderSelected)
                        {
                            isFolderSelected = this.Instances.Any(p => p.IsSelected) || this.Workspaces.Any(item => item.IsSelected);
                        }
                        return isFolderSelected;
                    });
                return this.okcommand;
            }
        }



        public RelayCommand CancelCommand
        {
            get
            {
                this.cancelcommand = cancelcommand ?? new RelayCommand(this.CancelImport);
                return this.cancelcommand;
            }
        }

        /// <summary>
        /// Follows the first child from the first top-level node, expanding each folder until it
        /// reaches an instance or a node with no children. For example Plant &gt; Area &gt; Pump
        /// expands Plant and Area. An empty tree expands nothing.
        /// </summary>
        private void ExpandTreeTillFirstInstance()
        {
            NodeItemViewModel traverseItem = this.ImportItems.Any() ? this.ImportItems[0] : null;
            while (traverseItem != null)
            {
                if (traverseItem.IsInstance)
                {
                    break;
                }

                traverseItem.IsExpanded = true;
                traverseItem = traverseItem.ChildrenList.FirstOrDefault();
            }
        }

        /// <summary>
        /// An instance fails without an identifier or a location. In CSV a row whose item count
        /// does not match the header also fails; elsewhere a mismatch alone does not.
        /// </summary>
        private bool IsFailedInstance(NodeItemViewModel instance)
        {
            bool isFailed = (string.IsNullOrEmpty(instance.Identifier) || string.IsNullOrEmpty(instance.Location));
            if (this.IsCsv)
            {
                isFailed = instance.IsRowItemNotMatching || isFailed;
            }

            return isFailed;
        }

        /// <summary>
        /// Collects every instance with an invalid template together with every failed node. In
        /// relative-path mode it first asks a blocking Yes/No question that defaults to No, with
        /// the caption "target: Import"; answering No sets Close to false. In absolute mode it goes
        /// straight to the failure check.
        /// </summary>
        private void AcceptImport()
        {
            var invalidFailedInstances = from P in this.Instances
                                         where
                                         P.TemplateValidity == TemplateValidity.Invalid
                                         select P;
            invalidFailedInstances = invalidFailedInstances.Union(this.FailedInstances);


            if (this.relativePath)
            {

                RootViewModel rootViewModel = this.TargetFolder as RootViewModel;
                // Same naming as the relative root except for workspaces: a WorkSpaceViewModel
                // target is read through the BaseItemViewModel cast.
                string targetIdentifier = rootViewModel != null ? rootViewModel.System : ((BaseItemViewModel)this.TargetFolder).Identifier;

                this.Close = JaldeMex.ProcessExpert.ClientEssentials.UIFramework.ClientContext.Instance.Host.MessageService.
                    ShowMessageBlockingAll(this.TargetFolder.Frame, ApplicationTextResources.RelativePathMessage,
                    string.Format(CultureInfo.CurrentUICulture, "{0}: {1}", targetIdentifier, CommonResources.Resources.TextResources.Import),
                    "Folder", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes;
                if (this.Close && invalidFailedInstances.Any())
                {
                    this.Close = false;
                    this.ShowConfirmation(invalidFailedInstances);
                    return;
                }
                else if (this.Close && !invalidFailedInstances.Any())
                {
                    this.Close = true;
                    return;
                }
                else
                {
                    this.Close = false;
                    return;
                }
            }
            if (invalidFailedInstances.Any())
            {
                this.ShowConfirmation(invalidFailedInstances);
                return;
            }
            this.Close = true;
        }

        private void ShowConfirmation(IEnumerable<NodeItemViewModel> failedInstances)
        {
            this.Close = true;

        }

        /// <summary>
        /// Formats an instance for messages. For example "Pump01", "TPL" and "2" give "Pump01
        /// (TPL-2)"; an empty identifier gives "(TPL-2)".
        /// </summary>
        private string GetInstanceFormat(string instanceIdentifier, string templateIdentifier, string templateVersion)
        {
            if (!string.IsNullOrEmpty(instanceIdentifier))
            {
                return instanceIdentifier + " (" + templateIdentifier + "-" + templateVersion + ")";
            }
            else
            {
                return "(" + templateIdentifier + "-" + templateVersion + ")";
            }
        }

        /// <summary>
        /// Appends one line per item with an empty identifier, instances before folders, using the
        /// CSV wording with a row number when IsCsv is set. Returns the remaining items so the
        /// caller reports each item only once. Since these items have no identifier, folder lines
        /// always name "the folder".
        /// </summary>
        private IEnumerable<NodeItemViewModel> CheckIdentifier(IEnumerable<NodeItemViewModel> failedInstances, ref string instanceError)
        {
            IEnumerable<NodeItemViewModel> identiferErrorInstances = from p in failedInstances where string.IsNullOrEmpty(p.Identifier) select p;

            if (identiferErrorInstances.Any(p => p.IsInstance))
            {
                if (this.IsCsv)
                {
                    instanceError = instanceError + Environment.NewLine + string.Join(Environment.NewLine, (from p in identiferErrorInstances
                                                                                                             where p.IsInstance
                                                                                                             select string.Format(CultureInfo.InvariantCulture,
                                                                                                              ApplicationTextResources.ImportMissingDataCsv,
                                                                                                              this.GetInstanceFormat(p.Identifier, p.TemplateIdentifier, p.TemplateVersion),
                                                                                                              ApplicationTextResources.InstanceNameString, p.RowItemCount)).ToArray());

                }
                else
                {
                    instanceError = instanceError + Environment.NewLine + string.Join(Environment.NewLine, (from p in identiferErrorInstances
                                                                                                             where p.IsInstance
                                                                                                             select string.Format(CultureInfo.InvariantCulture,
                                                                                                              ApplicationTextResources.ImportMissingData,
                                                                                                              this.GetInstanceFormat(p.Identifier, p.TemplateIdentifier, p.TemplateVersion),
                                                                                                              ApplicationTextResources.InstanceNameString)).ToArray());
                }
            }
            if (identiferErrorInstances.Any(p => p.IsFolder))
            {
                if (this.IsCsv)
                {
                    instanceError = instanceError + Environment.NewLine + string.Join(Environment.NewLine, (from p in identiferErrorInstances
                                                                                                             where p.IsFolder
                                                                                                             select string.Format(CultureInfo.InvariantCulture,
                                                                                                              ApplicationTextResources.ImportMissingDataCsv,
                                                                                                              string.IsNullOrEmpty(p.Identifier) ? "the folder" : p.Identifier, "Identifier", p.RowItemCount)).ToArray());
                }
                else
                {
                    instanceError = instanceError + Environment.NewLine + string.Join(Environment.NewLine, (from p in identiferErrorInstances
                                                                                                             where p.IsFolder
                                                                                                             select string.Format(CultureInfo.InvariantCulture,
                                                                                                              ApplicationTextResources.ImportMissingData,
                                                                                                              string.IsNullOrEmpty(p.Identifier) ? "the folder" : p.Identifier,
                                                                                                              "Identifier", p.RowItemCount)).ToArray());
                }
            }
            failedInstances = failedInstances.Except(identiferErrorInstances);
            return failedInstances;
        }

        /// <summary>
        /// Same pattern as CheckIdentifier for items with an empty location. The field name
        /// "location" is passed into the message.
        /// </summary>
        private IEnumerable<NodeItemViewModel> CheckLocation(IEnumerable<NodeItemViewModel> failedInstances, ref string instanceError)
        {
            IEnumerable<NodeItemViewModel> locationErrorInstances = from p in failedInstances where string.IsNullOrEmpty(p.Location) select p;

            if (locationErrorInstances.Any(p => p.IsInstance))
            {
                if (this.IsCsv)
                {
                    instanceError = instanceError + Environment.NewLine + string.Join(Environment.NewLine, (from p in locationErrorInstances
                                                                                                             where p.IsInstance
                                                                                                             select string.Format(CultureInfo.InvariantCulture, ApplicationTextResources.ImportMissingDataCsv,
                                                                                                              this.GetInstanceFormat(p.Identifier, p.TemplateIdentifier, p.TemplateVersion), "location", p.RowItemCount)).ToArray());
                }
                else
                {
                    instanceError = instanceError + Environment.NewLine + string.Join(Environment.NewLine, (from p in locationErrorInstances
                                                                                                             where p.IsInstance
                                                                                                             select string.Format(CultureInfo.InvariantCulture, ApplicationTextResources.ImportMissingData,
                                                                                                              this.GetInstanceFormat(p.Identifier, p.TemplateIdentifier, p.TemplateVersion), "location")).ToArray());
                }

            }
            if (locationErrorInstances.Any(p => p.IsFolder))
            {
                if (this.IsCsv)
                {
                    instanceError = instanceError + Environment.NewLine + string.Join(Environment.NewLine, (from p in locationErrorInstances
                                                                                                             where p.IsFolder
                                                                                                             select string.Format(CultureInfo.InvariantCulture,
                                                                                                              ApplicationTextResources.ImportMissingDataCsv,
                                                                                                              string.IsNullOrEmpty(p.Identifier) ? "the folder" : p.Identifier, "location", p.RowItemCount)).ToArray());
                }
                else
                {
                    instanceError = instanceError + Environment.NewLine + string.Join(Environment.NewLine, (from p in locationErrorInstances
                                                                                                             where p.IsFolder
                                                                                                             select string.Format(CultureInfo.InvariantCulture,
                                                                                                              ApplicationTextResources.ImportMissingData,
                                                                                                              string.IsNullOrEmpty(p.Identifier) ? "the folder" : p.Identifier, "location", p.RowItemCount)).ToArray());
                }
            }
            failedInstances = failedInstances.Except(locationErrorInstances);
            return failedInstances;
        }

        /// <summary>
        /// Builds one multi-line message from the excluded items. Each stage reports the items that
        /// match its rule and then removes them with Except, so an item appears only under its
        /// first matching category. The order is: folders and workspaces missing or invalid in the
        /// CSV, row mismatches, missing templates, empty identifiers, empty locations, missing
        /// parent folders, and finally the remaining instances that have a tooltip.
        /// </summary>
        private string GetInstanceError(IEnumerable<NodeItemViewModel> failedInstances, bool isCsv)
        {
            string instanceError = string.Empty;

            // The first two stages write text only for CSV input but still remove their items, so
            // for other files those items are not reported at all.
            IEnumerable<NodeItemViewModel> invalidItems = from p in failedInstances where p.FolderMissingInCsv || p.InvalidWorkspaceInCsv select p;
            if (invalidItems.Any())
            {
                foreach (NodeItemViewModel entry in invalidItems)
                {
                    if (isCsv)
                    {
                        if (entry.IsFolder)
                        {
                            // string.Join with an empty first part starts the text with a newline;
                            // the TrimStart at the end removes it.
                            instanceError = string.Join(Environment.NewLine, instanceError, string.Join(Environment.NewLine,
                                string.Format(CultureInfo.InvariantCulture, ApplicationTextResources.MissingDataInValidFolder,
                                string.IsNullOrEmpty(entry.Identifier) ? "the folder" : entry.Identifier)));
                        }
                        if (entry.IsWorkspace)
                        {
                            instanceError = string.Join(Environment.NewLine, instanceError, string.Join(Environment.NewLine,
                                string.Format(CultureInfo.InvariantCulture, ApplicationTextResources.InvalidWorkspaceInCsv,
                                string.IsNullOrEmpty(entry.Identifier) ? "the workspace" : entry.Identifier)));
                        }
                    }

                }
            }

            failedInstances = failedInstances.Except(invalidItems);

            invalidItems = from p in failedInstances where p.IsRowItemNotMatching select p;

            if (invalidItems.Any())
            {
                foreach (NodeItemViewModel entry in invalidItems)
                {

                    if (isCsv)
                    {
                        if (entry.IsFolder)
                        {
                            instanceError = string.Join(Environment.NewLine, instanceError, string.Join(Environment.NewLine,
                                string.Format(CultureInfo.InvariantCulture, ApplicationTextResources.ItemNotMatchingWithHeader,
                                string.IsNullOrEmpty(entry.Identifier) ? "the folder" : entry.Identifier, entry.RowItemCount)));
                        }
                        else
                        {
                            instanceError = string.Join(Environment.NewLine, instanceError, string.Join(Environment.NewLine,
                                string.Format(CultureInfo.InvariantCulture, ApplicationTextResources.ItemNotMatchingWithHeader, this.GetInstanceFormat(entry.Identifier,
                                entry.TemplateIdentifier, entry.TemplateVersion), entry.RowItemCount)));
                        }
                    }
                }
            }

            failedInstances = failedInstances.Except(invalidItems);

            // Checked before identifier and location, so an unnamed instance without a template is
            // reported as a missing template.
            invalidItems = from p in failedInstances where p.InvalidTemplate select p;
            if (invalidItems.Any())
            {
                instanceError = string.Join(Environment.NewLine, instanceError, string.Join(Environment.NewLine,
                    (from p in invalidItems
                     select string.Format(CultureInfo.InvariantCulture, ApplicationTextResources.TemplateNotExists,
                     (string.IsNullOrEmpty(p.Identifier) ? "the instance" : p.Identifier), p.TemplateIdentifier, "-", p.TemplateVersion)).ToArray()));
            }
            failedInstances = failedInstances.Except(invalidItems);

            failedInstances = this.CheckIdentifier(failedInstances, ref instanceError);

            failedInstances = this.CheckLocation(failedInstances, ref instanceError);

            invalidItems = from p in failedInstances where p.ParentFolderNotExists select p;
            if (invalidItems.Any())
            {
                // This line has no dash between template and version. For example "Pump01", "TPL"
                // and "2" give "Pump01 (TPL2)".
                instanceError = string.Join(Environment.NewLine, instanceError, string.Join(Environment.NewLine,
                    (from p in invalidItems
                     select string.Format(CultureInfo.InvariantCulture, ApplicationTextResources.ParentFolderMissing,
                     p.Identifier + " (" + p.TemplateIdentifier + p.TemplateVersion + ")")).ToArray()));
            }

            failedInstances = failedInstances.Except(invalidItems);
            // What is left here is mostly instances that have a template in a disallowed state,
            // whose tooltip from GetToolTip is already the full message.
            invalidItems = from p in failedInstances where !string.IsNullOrEmpty(p.NotAvailableTemplateTooltip) select p;
            if (invalidItems.Any(p => p.IsInstance))
            {
                instanceError = string.Join(Environment.NewLine, instanceError,
                    string.Join(Environment.NewLine, (from p in invalidItems
                                                      where p.IsInstance
                                                      select p.NotAvailableTemplateTooltip).ToArray()));
            }

            // Removes the leading line break characters left by joining onto an empty string.
            instanceError = instanceError.TrimStart(Environment.NewLine.ToArray());


            return instanceError;
        }

        /// <summary>
        /// Closes the dialog without importing.
        /// </summary>
        private void CancelImport()
        {
            this.Close = false;
        }

        /// <summary>
        /// Applies SelectAllChecked to every selectable node, starting from the tree currently
        /// shown.
        /// </summary>
        private void ChangeAllItemSelection()
        {
            foreach (NodeItemViewModel item in this.ImportItems)
            {
                this.ChangeSelection(item);
            }
        }
        /// <summary>
        /// Sets instances and workspaces directly and recurses into folders through ChildrenList
        /// only, so failed children are untouched. A workspace is only selected when its checkbox
        /// is enabled. A null state changes nothing. IsCheckEventFromUserInterface is false only
        /// while the value is being set here.
        /// </summary>
        private void ChangeSelection(NodeItemViewModel nodeItemViewModel)
        {
            if (nodeItemViewModel.IsInstance || nodeItemViewModel.IsWorkspace)
            {
                nodeItemViewModel.IsCheckEventFromUserInterface = false;
                if (this.SelectAllChecked != null)
                {
                    if (nodeItemViewModel.IsWorkspace)
                    {
                        nodeItemViewModel.IsSelected = this.SelectAllChecked.Value && nodeItemViewModel.IsCheckboxEnabled;
                    }
                    else
                    {
                        nodeItemViewModel.IsSelected = this.SelectAllChecked.Value;
                    }
                }
                nodeItemViewModel.IsCheckEventFromUserInterface = true;
            }
            else
            {
                nodeItemViewModel.ChildrenList.ForEach(this.ChangeSelection);
            }
        }
        /// <summary>
        /// Swaps the visible tree with the stored one and the visible failure text with the stored
        /// one, then recomputes visibility and expands the first branch. Both swaps are exact
        /// exchanges, so calling it twice restores the original state.
        /// </summary>
        private void ChangePath()
        {
            // A copy is needed because ImportItems is cleared before the stored nodes are moved
            // in.
            List<NodeItemViewModel> rootNodes = new List<NodeItemViewModel>();
            rootNodes.AddRange(this.ImportItems);
            this.ImportItems.Clear();
            this.RootNodes.ForEach(item =>
                {
                    this.ImportItems.Add(item);
                });

            this.RootNodes.Clear();

            this.RootNodes.AddRange(rootNodes);
            this.ExpandTreeTillFirstInstance();
            string valueTemp = this.ImportItemFailureTextRelativePath;
            this.ImportItemFailureTextRelativePath = this.ImportFailureText;
            this.ImportFailureText = valueTemp;
            this.ImportFailureTextVisibily = this.ImportFailureText == string.Empty ? Visibility.Collapsed : Visibility.Visible;
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly",
        Justification = "OK")]
        public SuspendableObservableCollection<SortDescription> SortDescriptions { get; set; }

        /// <summary>
        /// With sort descriptions present, every top-level node receives them, and each expanded
        /// top-level node is sorted once per description, with notifications suspended and a single
        /// reset per pass. Collapsed top-level nodes keep the descriptions but are not sorted here.
        /// With none present, the descriptions are cleared and the expanded nodes are restored
        /// through ResetTreeItems.
        /// </summary>
        private void SortTree(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (this.SortDescriptions.Any())
            {
                foreach (NodeItemViewModel item in this.ImportItems)
                {
                    item.SortDescriptions.Clear();
                    item.SortDescriptions.AddRange(this.SortDescriptions);
                }
                foreach (SortDescription sortDescription in this.SortDescriptions)
                {
                    this.ImportItems.SuspendNotification();
                    TreeItemCollectionComparer itemComparer = new TreeItemCollectionComparer(sortDescription);
                    foreach (NodeItemViewModel rootnode in this.ImportItems.Where(item => item.IsExpanded))
                    {
                        rootnode.SortTreeItem(itemComparer);
                    }
                    this.ImportItems.ForceReset();
                }
                this.RaiseViewModelPropertyChanged<SuspendableObservableCollection<NodeItemViewModel>>(() => this.ImportItems);
            }
            else
            {
                this.ImportItems.SuspendNotification();
                foreach (NodeItemViewModel item in ImportItems)
                {
                    item.SortDescriptions.Clear();
                }
                foreach (NodeItemViewModel rootnode in this.ImportItems.Where(item => item.IsExpanded))
                {
                    rootnode.ResetTreeItems();
                }

                this.ImportItems.ForceReset();
            }
        }

        /// <summary>
        /// Every help request from this dialog maps to the fixed help key "AE.ImportDialog".
        /// </summary>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("AE.ImportDialog", false, "");
        }

        /// <summary>
        /// Claims every contextual help request routed to this dialog, whatever the item.
        /// </summary>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }
    }
}
