namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using JaldeMex.ProcessExpert.ClientEssentials.CustomCollections;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.FoundationEssentials.Reporting;
    using JaldeMex.ProcessExpert.Systems.ReportGeneration;

    /// <summary>
    /// Represents view model for application.
    /// </summary>
    public class ApplicationViewModel : ViewModelBase
    {
        /// <summary>
        /// Are assets show or hide
        /// </summary>
        private bool showAssetWorkSpaces;

        /// <summary>
        /// Are external links should be shown or not.
        /// </summary>
        private bool showInterfaceLinks;

        /// <summary>
        /// Are Input and Output parameters should be shown or not.
        /// </summary>
        private bool showParameters;

        /// <summary>
        /// List of application nodes.
        /// </summary>
        private SuspendableObservableCollection<ApplicationNodeItemViewModel> applicationItems;

        /// <summary>
        /// Event will be raised when Root node is selected/ unselected.
        /// </summary>
        public event RootNodeSelectionChanged OnRootNodeSelectionChanged;

        /// <summary>
        /// Defines delegate method for Root node selection changed event
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="enable">True if the select/unselect all option selected.</param>
        public delegate void RootNodeSelectionChanged(object sender, bool enable);

        /// <summary>
        /// Gets or sets a value indicating whether root node is selected or not.
        /// </summary>
        public bool IsApplicationRootSelected { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether show linked assets or not.
        /// </summary>
        [RaisePropertyChanged]
        public bool ShowAssetWorkSpaces
        {
            get
            {
                return this.showAssetWorkSpaces;
            }

            set
            {
                if (this.showAssetWorkSpaces != value)
                {
                    this.showAssetWorkSpaces = value;
                    this.RaiseViewModelPropertyChanged("ShowAssetWorkSpaces");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether show external links or not.
        /// </summary>
        [RaisePropertyChanged]
        public bool ShowInterfaceLinks
        {
            get
            {
                return this.showInterfaceLinks;
            }

            set
            {
                if (this.showInterfaceLinks != value)
                {
                    this.showInterfaceLinks = value;
                    this.RaiseViewModelPropertyChanged("ShowInterfaceLinks");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether show Input/Output parameters or not.
        /// </summary>
        [RaisePropertyChanged]
        public bool ShowParameters
        {
            get
            {
                return this.showParameters;
            }

            set
            {
                if (this.showParameters != value)
                {
                    this.showParameters = value;
                    this.RaiseViewModelPropertyChanged("ShowParameters");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating Instance Nodes
        /// </summary>
        public IList<ApplicationNodeItemViewModel> Instances { get; set; }

        /// <summary>
        /// Gets or sets a value indicating Folder Nodes
        /// </summary>
        public IList<ApplicationNodeItemViewModel> Folders { get; set; }

        /// <summary>
        /// Gets or sets a value indicating selected Asset WorkSpaces
        /// </summary>
        public IList<AssetWorkSpace> AssetWorkSpaces { get; set; }

        /// <summary>
        /// Gets or sets sort descriptions
        /// </summary>
        public SuspendableObservableCollection<SortDescription> SortDescriptions { get; set; }

        /// <summary>
        /// Gets or sets application node view model items.
        /// </summary>
        [RaisePropertyChanged]
        public SuspendableObservableCollection<ApplicationNodeItemViewModel> Items
        {
            get
            {
                return this.applicationItems;
            }

            set
            {
                if (this.applicationItems != value)
                {
                    this.applicationItems = value;
                    this.RaiseViewModelPropertyChanged("Items");
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationViewModel"/> class.
        /// </summary>
        /// <param name="frame">View frame widget.</param>
        /// <param name="items">Represents application tree items to be loaded in application tree view.</param>
        public ApplicationViewModel(IViewFrame frame, ApplicationReportItems items)
            : base(frame)
        {
            // The lists are created before the tree loads, because loading adds nodes to Instances
            // and Folders.
            this.Instances = new List<ApplicationNodeItemViewModel>();
            this.Folders = new List<ApplicationNodeItemViewModel>();
            this.AssetWorkSpaces = new List<AssetWorkSpace>();
            this.SortDescriptions = new SuspendableObservableCollection<SortDescription>();
            // Sorting is driven by changes to SortDescriptions, so adding or clearing descriptions
            // re-sorts the tree.
            this.SortDescriptions.CollectionChanged += this.SortTree;
            this.ShowParameters = false;
            this.ShowInterfaceLinks = false;
            this.ShowAssetWorkSpaces = false;
            this.IsApplicationRootSelected = false;
            // Items is still null at this point, so this call always builds the tree; later calls
            // with Items already set do nothing.
            this.LoadApplicationTree(items);
        }

        /// <summary>
        /// Get Node ViewModel for Folder record
        /// </summary>
        /// <param name="folderInfo">FolderInfo record</param>
        /// <param name="parent">parent node viewmodel</param>
        /// <returns>Return node viewmodel for <see cref="FolderInfo"/> folder record.</returns>
        private ApplicationNodeItemViewModel GetFolderNodeViewModel(FolderInfo folderInfo, ApplicationNodeItemViewModel parent)
        {
            if (folderInfo != null)
            {
                ApplicationNodeItemViewModel node = new ApplicationNodeItemViewModel
                {
                    Identifier = folderInfo.Identifier,
                    Description = folderInfo.Description,
                    Location = folderInfo.FullPath,
                    IsInstance = false,
                    Parent = parent,
                    FrameId = this.FrameId,
                    Alias = folderInfo.Alias,
                    Area = folderInfo.Area
                };

                // The node adds itself to its parent's Children when a parent with that collection
                // exists; a null parent leaves it unattached.
                node.Parent?.Children?.Add(node);
                return node;
            }

            return null;
        }

        /// <summary>
        /// Get Node ViewModel for instance info record
        /// </summary>
        /// <param name="applicationInstanceInfo">instanceRecord containing input parameters and template id apart from identifier and description</param>
        /// <param name="parent">parent node viewmodel</param>
        /// <returns>Return node viewmodel for <see cref="ApplicationInstanceInfo"/> instance record.</returns>
        private ApplicationNodeItemViewModel GetInstanceNodeViewModel(ApplicationInstanceInfo applicationInstanceInfo, ApplicationNodeItemViewModel parent)
        {
            if (applicationInstanceInfo != null)
            {
                return new ApplicationNodeItemViewModel
                {
                    Identifier = applicationInstanceInfo.Identifier,
                    Description = applicationInstanceInfo.Description,
                    Location = applicationInstanceInfo.FullPath,
                    TemplateIdentifier = applicationInstanceInfo.TemplateIdentifier,
                    TemplateVersion = applicationInstanceInfo.TemplateVersion,
                    Key = applicationInstanceInfo.Key,
                    Parent = parent,
                    IsInstance = true,
                    FrameId = this.FrameId,
                    Area = applicationInstanceInfo.Area,
                    InterfaceLinks = applicationInstanceInfo.InterfaceLinks,
                    ModifiedParameters = applicationInstanceInfo.ModifiedParameters
                };
            }

            return null;
        }

        /// <summary>
        /// Create hierarchy of folders from the folder location.
        /// </summary>
        /// <param name="location">Full path of folder.</param>
        /// <returns>Folder node item view model with full path as <paramref name="location"/></returns>
        private ApplicationNodeItemViewModel CreateHierarchyByLocation(string location)
        {
            // Empty segments from leading, doubled or trailing backslashes are skipped, so
            // "\\A\\B" and "A\\B" both give the chain A, then B.
            string[] split = location.Split(new[] { '\\' });

            bool isFirst = true;
            ApplicationNodeItemViewModel parent = null;

            foreach (string locationValue in split)
            {
                if (!string.IsNullOrWhiteSpace(locationValue))
                {
                    if (isFirst)
                    {
                        // The first segment is matched against the top-level items, ignoring case,
                        // and is created at the top level when missing.
                        parent = FindNode(locationValue, this.Items.ToList());
                        if (parent == null)
                        {
                            parent = new ApplicationNodeItemViewModel
                            {
                                Identifier = locationValue,
                                FrameId = this.FrameId
                            };
                            this.Items.Add(parent);
                        }

                        isFirst = false;
                    }
                    else
                    {
                        // Later segments are matched only among folders under the current parent,
                        // so a name can repeat at different depths.
                        ApplicationNodeItemViewModel node = FindNode(locationValue, parent.ChildrenList);

                        if (node == null)
                        {
                            node = new ApplicationNodeItemViewModel
                            {
                                Identifier = locationValue
                            };
                            parent.ChildrenList.Add(node);
                        }

                        parent = node;
                    }
                }
            }

            // An empty or all-separator location returns null, and callers that add to the result
            // would then fail.
            return parent;
        }

        /// <summary>
        /// Add sub folders to view model tree
        /// </summary>
        /// <param name="subfolderInfo">Sub folder info records</param>
        /// <param name="item">Parent node</param>
        private void AddSubFolder(IEnumerable<FolderInfo> subfolderInfo, ApplicationNodeItemViewModel item)
        {
            if (subfolderInfo != null && subfolderInfo.Any())
            {
                foreach (FolderInfo folder in subfolderInfo)
                {
                    if (folder != null)
                    {
                        var node = this.GetFolderNodeViewModel(folder, item);

                        if (node != null)
                        {
                            // Only folders with an identifier, a path and some content are listed
                            // and selectable; empty folders are still walked below.
                            if (!string.IsNullOrWhiteSpace(folder.Identifier) && !string.IsNullOrWhiteSpace(folder.FullPath))
                            {
                                // SubfolderInfo and InstanceRecords are read without a null check,
                                // so both must be non-null here.
                                if (folder.SubfolderInfo.Count != 0 || folder.InstanceRecords.Count != 0)
                                {
                                    item.ChildrenList.Add(node);
                                    this.Folders.Add(node);
                                }
                            }

                            this.AddSubFolder(folder.SubfolderInfo, node);
                            this.AddInstance(folder.InstanceRecords, node);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Add instance records to view model tree
        /// </summary>
        /// <param name="instanceRecords">collection of instance records</param>
        /// <param name="item">Parent node</param>
        private void AddInstance(IEnumerable<ApplicationInstanceInfo> instanceRecords, ApplicationNodeItemViewModel item)
        {
            if (instanceRecords != null && instanceRecords.Any())
            {
                // The comparer has an empty property name, so its default ordering is used for the
                // initial insert.
                TreeItemCollectionComparer treeItemsComparer = new TreeItemCollectionComparer(new SortDescription { PropertyName = string.Empty });
                foreach (ApplicationInstanceInfo record in instanceRecords)
                {
                    var key = record.Key;
                    // Instances are unique by Key, so a record seen again under another folder
                    // reuses the same node and one checked state feeds the report once.
                    var instanceFound = this.Instances.FirstOrDefault(instance => instance.Key == key);
                    if (instanceFound == null)
                    {
                        instanceFound = this.GetInstanceNodeViewModel(record, item);
                        this.Instances.Add(instanceFound);
                        // The same node can be placed under several parents while its Parent still
                        // points to the first.
                        item.ChildrenList.SortedAdd(instanceFound, treeItemsComparer);
                    }
                    else
                    {
                        item.ChildrenList.SortedAdd(instanceFound, treeItemsComparer);
                    }
                }
            }
        }

        /// <summary>
        /// Find the node based on identifier.
        /// </summary>
        /// <param name="identifier">The identifier needs to be searched in the provided list.</param>
        /// <param name="childrenList">The list of application nodes to search the identifier.</param>
        /// <returns>folder node based on identifier</returns>
        private static ApplicationNodeItemViewModel FindNode(string identifier, IEnumerable<ApplicationNodeItemViewModel> childrenList)
        {
            // Matching ignores case and skips instances, so a folder and an instance with the same
            // name never collide.
            return childrenList.FirstOrDefault(child => child.Identifier.Equals(identifier, StringComparison.OrdinalIgnoreCase) && !child.IsInstance);
        }

        /// <summary>
        /// Sorts the tree.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event args</param>
        private void SortTree(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (this.SortDescriptions.Any())
            {
                // Each top-level node gets a copy of the current descriptions so its children can
                // be sorted the same way.
                foreach (var options in this.Items)
                {
                    options.SortDescriptions.Clear();
                    options.SortDescriptions.AddRange(this.SortDescriptions);
                }

                // The sorts run one after another, so the last description applies last; only
                // expanded top-level nodes are re-sorted.
                foreach (SortDescription sortDescriptionItem in this.SortDescriptions)
                {
                    this.Items.SuspendNotification();
                    TreeItemCollectionComparer treeItemsComparer = new TreeItemCollectionComparer(sortDescriptionItem);
                    foreach (ApplicationNodeItemViewModel item in this.Items.Where(item => item.IsExpanded))
                    {
                        item.SortTreeItem(treeItemsComparer);
                    }

                    // Notifications are suspended during the sort and sent as one reset at the
                    // end, so the view refreshes once per description.
                    this.Items.ForceReset();
                }

                this.RaiseViewModelPropertyChanged(() => this.Items);
            }
            else
            {
                // When no descriptions remain, expanded nodes go back to their unsorted order.
                this.Items.SuspendNotification();

                foreach (var options in this.Items)
                {
                    options.SortDescriptions.Clear();
                }

                foreach (ApplicationNodeItemViewModel item in this.Items.Where(item => item.IsExpanded))
                {
                    item.ResetTreeItems();
                }

                this.Items.ForceReset();
            }
        }

        /// <summary>
        /// Check or uncheck the child nodes if root node is checked/unchecked
        /// </summary>
        /// <param name="sender">Source of event</param>
        /// <param name="enable">true if root is selected, false if root is unselected</param>
        private void OnRootSelectionChanged(object sender, bool enable)
        {
            // Only root nodes raise this; events from other nodes are ignored.
            if ((sender is ApplicationNodeItemViewModel) && (sender as ApplicationNodeItemViewModel).IsRoot)
            {
                if (enable)
                {
                    this.IsApplicationRootSelected = true; 
                }
                else
                {
                    // Unchecking the root also turns off every optional report section, so the
                    // reply cannot ask for details without a selection.
                    this.ShowParameters = false;
                    this.ShowInterfaceLinks = false;
                    this.ShowAssetWorkSpaces = false;
                    this.IsApplicationRootSelected = false;
                }

                if (this.OnRootNodeSelectionChanged != null)
                {
                    this.OnRootNodeSelectionChanged.Invoke(this, enable);
                }
            }
        }

        /// <summary>
        /// Loads the application tree.
        /// </summary>
        /// <param name="applicationReportItems">Represents the details of items available for application report generation.</param>
        public void LoadApplicationTree(ApplicationReportItems applicationReportItems)
        {
            if (this.Items == null)
            {
                this.Items = new SuspendableObservableCollection<ApplicationNodeItemViewModel>();
                if (applicationReportItems != null)
                {
                    if (applicationReportItems.FolderRecords != null && applicationReportItems.FolderRecords.Any())
                    {
                        foreach (FolderInfo folder in applicationReportItems.FolderRecords)
                        {
                            // Folders without a full path are skipped along with all their
                            // contents.
                            if (!string.IsNullOrWhiteSpace(folder.FullPath))
                            {
                                var item = this.GetFolderNodeViewModel(folder, null);

                                // Only a folder whose identifier is "Root", ignoring case, becomes
                                // a top-level root wired for select-all; others are hung under
                                // folders built from their path.
                                if (item.Identifier.Equals("Root", StringComparison.OrdinalIgnoreCase))
                                {
                                    item.IsRoot = true;
                                    item.OnRootSelectionChanged += this.OnRootSelectionChanged;
                                    this.Items.Add(item);
                                }
                                else
                                {
                                    ApplicationNodeItemViewModel parent = this.CreateHierarchyByLocation(folder.FullPath);
                                    item.Parent = parent;
                                    parent.ChildrenList.Add(item);
                                }

                                this.AddSubFolder(folder.SubfolderInfo, item);
                                this.AddInstance(folder.InstanceRecords, item);
                            }
                        }

                        // First throws if folder records exist but none is named "Root", so the
                        // records must include one.
                        this.Items.First(x => x.IsRoot).IsChecked = true;
                        this.Items.First(x => x.IsRoot).IsExpanded = true;
                    }

                    // An empty workspace list keeps the empty list from the constructor.
                    if (applicationReportItems.AssetWorkSpaces != null && applicationReportItems.AssetWorkSpaces.Any())
                    {
                        this.AssetWorkSpaces = applicationReportItems.AssetWorkSpaces;
                    }
                }
            }
        }

        /// <summary>
        /// Gets application reply for selected items in application explorer.
        /// </summary>
        /// <returns>Application reply containing the selected instance records and their parameters.</returns>
        public ApplicationExplorerReply GetApplicationReply()
        {
            ApplicationExplorerReply applicationExplorerReplyItems = new ApplicationExplorerReply();
            applicationExplorerReplyItems.ShowAssetWorkSpaces = this.ShowAssetWorkSpaces;
            applicationExplorerReplyItems.ShowInterfaceLinks = this.ShowInterfaceLinks;
            applicationExplorerReplyItems.ShowParameters = this.ShowParameters;

            // Workspaces are sent only when that section is enabled; otherwise
            // SelectedWorkSpaceRecords is left unset.
            if (this.ShowAssetWorkSpaces && this.AssetWorkSpaces != null && this.AssetWorkSpaces.Any())
            {
                applicationExplorerReplyItems.SelectedWorkSpaceRecords = this.AssetWorkSpaces.ToList();
            }

            applicationExplorerReplyItems.SelectedInstanceRecords = new List<ApplicationInstanceInfo>();
            applicationExplorerReplyItems.SelectedFolderRecords = new List<FolderInfo>();

            // Only instances explicitly checked are sent; an unchecked or undetermined state is
            // left out.
            foreach (ApplicationNodeItemViewModel item in this.Instances.Where(item => item.IsChecked == true))
            {
                ApplicationInstanceInfo instance = new ApplicationInstanceInfo
                {
                    Identifier = item.Identifier,
                    Description = item.Description,
                    FullPath = item.Location,
                    IsSelected = true,
                    TemplateIdentifier = item.TemplateIdentifier,
                    TemplateVersion = item.TemplateVersion,
                    Key = item.Key,
                    Area = item.Area,
                    InterfaceLinks = this.ShowInterfaceLinks ? item.InterfaceLinks.ToList() : null,
                    ModifiedParameters = this.ShowParameters ? item.ModifiedParameters.ToList() : null
                };

                applicationExplorerReplyItems.SelectedInstanceRecords.Add(instance);
            }

            // Only listed folders are sent, so empty folders never appear in the reply.
            foreach (ApplicationNodeItemViewModel item in this.Folders.Where(item => item.IsChecked == true))
            {
                FolderInfo folder = new FolderInfo
                {
                    Identifier = item.Identifier,
                    Description = item.Description,
                    FullPath = item.Location,
                    IsSelected = true,
                    Alias = item.Alias,
                    Area = item.Area
                };

                applicationExplorerReplyItems.SelectedFolderRecords.Add(folder);
            }

            return applicationExplorerReplyItems;
        }
    }
}
