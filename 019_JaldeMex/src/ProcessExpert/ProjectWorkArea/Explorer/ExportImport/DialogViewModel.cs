using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Globalization;
using System.Xml.Linq;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ProjectWorkArea.Resources;
using JaldeMex.ProcessExpert.FoundationUtils;
using System.IO;
using System.IO.Packaging;
using System.Diagnostics;
using Ionic.Zip;
using System.Windows;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Explorer.ExportImport
{
    public class DialogViewModel : ObservableViewModelBase, IContextualHelpProvider
    {
        // Member Variable
        private readonly IViewFrame frame;
        private readonly IViewModel projectViewModel;
        private bool isRootSelected;
        private string filepath;
        private bool close;
        private int selectedInvalidNodes;
        private bool showWarningMessage;
        private string warningMessageForpassword;
        private string errorMessage;
        private bool hasCommunicationSections;
        private bool includeCommunicationSections;
        private bool showIncludeCommunicationWarning;
        private bool okButtonEnable;
        private NodeItemViewModel rootNodeItem;
        private bool isExportHolder;
        private NodeItem nodeItemInfo;
        private readonly List<NodeItemViewModel> allItems = new List<NodeItemViewModel>();
        // commands
        private RelayCommand<object> incldueSectionsCommand;
        // property 
        /// <summary>
        /// Gets the OkCommand.
        /// </summary>
        public RelayCommand OkCommand { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [close].
        /// </summary>
        /// <value><c>true</c> if [close]; otherwise, <c>false</c>.</value>
        [RaisePropertyChanged]
        public bool Close
        {
            get
            {
                return close;
            }

            set
            {
                if (this.close != value)
                {
                    close = value;
                    RaiseViewModelPropertyChanged("Close");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show warning message].
        /// </summary>
        /// <value><c>true</c> if [show warning message]; otherwise, <c>false</c>.</value>
        [RaisePropertyChanged]
        public bool ShowWarningMessage
        {
            get
            {
                return showWarningMessage;
            }

            set
            {
                if (showWarningMessage != value)
                {
                    showWarningMessage = value;
                    RaiseViewModelPropertyChanged("ShowWarningMessage");
                }
            }
        }

        /// <summary>
        /// Gets the warning message that needs to be displayed on the import regarding the password
        /// </summary>
        /// <value>
        /// The warning message for password
        /// </value>
        [RaisePropertyChanged]
        public string WarningMessageForPassword
        {
            get
            {
                return warningMessageForpassword;
            }
            set
            {
                if (warningMessageForpassword != value)
                {
                    warningMessageForpassword = value;
                    RaiseViewModelPropertyChanged("WarningMessageForPassword");
                }
            }
        }

        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        /// <value>The error message.</value>
        [RaisePropertyChanged]
        public string ErrorMessage
        {
            get
            {
                return errorMessage;
            }

            set
            {
                if (errorMessage != value)
                {
                    errorMessage = value;
                    RaiseViewModelPropertyChanged("ErrorMessage");
                }
            }
        }

        /// <summary>
        /// Gets or sets the message for an empty file.
        /// </summary>
        /// <value>The empty tree list message.</value>
        public string EmptyTreeListMessage { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [show column header].
        /// </summary>
        /// <value><c>true</c> if [show column header]; otherwise, <c>false</c>.</value>
        public bool ShowColumnHeader { get; set; }

        /// <summary>
        /// A value indicating whether the import or export involves communication sections.
        /// </summary>
        [RaisePropertyChanged]
        public bool HasCommunicationSections
        {
            get
            {
                return hasCommunicationSections;
            }

            private set
            {
                if (this.hasCommunicationSections != value)
                {
                    hasCommunicationSections = value;
                    RaiseViewModelPropertyChanged("HasCommunicationSections");
                }
            }
        }

        /// <summary>
        /// A value indicating whether to include or exclude communication sections.
        /// </summary>
        [RaisePropertyChanged]
        public bool IncludeCommunicationSections
        {
            get
            {
                return includeCommunicationSections;
            }

            set
            {
                if (this.includeCommunicationSections != value)
                {
                    includeCommunicationSections = value;
                    RaiseViewModelPropertyChanged("IncludeCommunicationSections");
                }
            }
        }

        /// <summary>
        /// A value indicating whether the communication sections update warning is to be shown.
        /// </summary>
        [RaisePropertyChanged]
        public bool ShowIncludeCommunicationWarning
        {
            get
            {
                return showIncludeCommunicationWarning;
            }

            set
            {
                if (showIncludeCommunicationWarning != value)
                {
                    showIncludeCommunicationWarning = value;
                    RaiseViewModelPropertyChanged("ShowIncludeCommunicationWarning");
                }
            }
        }

        /// <summary>
        /// Gets the IncludeCommunicationSectionsCommand.
        /// </summary>
        public RelayCommand<object> IncludeCommunicationSectionsCommand
        {
            get
            {
                if (incldueSectionsCommand == null)
                {
                    incldueSectionsCommand = new RelayCommand<object>(ToggleCommunicationNodeItem);
                }

                return incldueSectionsCommand;
            }
        }

        /// <summary>
        /// Gets or sets the invalid nodes selection count
        /// </summary>
        /// <value>
        /// The invalid nodes selection count.
        /// </value>
        public int SelectedInvalidNodes
        {
            get
            {
                return selectedInvalidNodes;
            }

            set
            {
                // Values below zero are stored as zero. OK is enabled only when no invalid node is
                // selected and the root is selected. This setter raises no change notification of
                // its own; the view is updated through OkButtonEnable.
                if (selectedInvalidNodes != value)
                {
                    if (value < 0)
                    {
                        value = 0;
                    }

                    selectedInvalidNodes = value;
                    OkButtonEnable = value > 0 ? false : isRootSelected;
                }
            }
        }

        /// <summary>
        /// Indicates whether Ok button is enable or not
        /// </summary>
        /// <value>
        /// <c>true</c> if [Ok Button] is Enabled; otherwise, <c>false</c>.
        /// </value>
        [RaisePropertyChanged]
        public bool OkButtonEnable
        {
            get
            {
                return okButtonEnable;
            }

            set
            {
                if (okButtonEnable != value)
                {
                    okButtonEnable = value;
                    RaiseViewModelPropertyChanged("OkButtonEnable");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [execute command].
        /// </summary>
        /// <value>
        /// <c>true</c> if [execute command]; otherwise, <c>false</c>.
        /// </value>
        public bool ExecuteCommand { get; set; }

        /// <summary>
        /// Gets the item info.
        /// </summary>
        /// <value>The item info.</value>
        public ObservableCollection<NodeItemViewModel> Items { get; private set; }

        /// <summary>
        /// Gets or sets the AccessWizard file path
        /// </summary>
        /// <value>The file path.</value>
        public string Filepath
        {
            get
            {
                return filepath;
            }

            set
            {
                if (filepath != value)
                {
                    filepath = value;
                    // The control-project warning is re-evaluated each time a new, non-null file
                    // path is set.
                    if (value != null)
                    {
                        NodeItemViewModel root = this.Items.FirstOrDefault();
                        if (root != null)
                        {
                            // The warning is shown when any project under the root derives from
                            // ControlProject, whether or not it is selected.
                            this.ShowWarningMessage = root.ChildrenList.Any(node => TypeCache.Current.GetEntityType(node.NodeItem.TypeId).IsSubclassOf(typeof(ControlProject)));
                        }
                    }

                    RaiseViewModelPropertyChanged<string>(() => Filepath);
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DialogViewModel"/> class.
        /// </summary>
        /// <param name="projectViewModel">The view model.</param>
        /// <param name="nodeItem">NodeItem object</param>
        /// <param name="isExport">Boolean value to check if it is for export</param>
        public DialogViewModel(IViewModel projectViewModel, NodeItem nodeItem, bool isExport)
        {
            // InitializeObject runs while isRootSelected is still false. Any invalid node counted
            // during the build therefore disables OK through the SelectedInvalidNodes setter.
            this.frame = projectViewModel.Frame;
            this.projectViewModel = projectViewModel;
            this.OkButtonEnable = true;
            this.Items = new ObservableCollection<NodeItemViewModel>();
            this.OkCommand = new RelayCommand(ExecuteOkCommand);
            this.ShowColumnHeader = true;
            this.isExportHolder = isExport;
            InitializeObject(nodeItem);
            this.nodeItemInfo = nodeItem;
            // The root counts as selected at start. Only OnRootNodeSelectionChanged changes this
            // flag later.
            this.isRootSelected = true;

            // The flag is reset before the scan, and the scan can only set it to true.
            HasCommunicationSections = false;
            CheckForCommunicationNodeItems(nodeItemInfo);

            if (isExportHolder)
            {
                ShowIncludeCommunicationWarning = false;
            }
            else
            {
                // On import the overwrite warning is shown as soon as communication sections
                // exist, because the scan turns IncludeCommunicationSections on.
                ShowIncludeCommunicationWarning = IncludeCommunicationSections;
            }
        }

        #region Implicit Methods

        /// <summary>
        /// Checks for Error in the Selected AccessWizard File.
        /// </summary>
        [System.Security.SecurityCritical]
        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
        public void CheckForError()
        {
            try
            {
                // The package is opened first for its Description and the Sbk validation, then
                // closed before DotNetZip reads the same file.
                using (Package package = Package.Open(Filepath))
                {
                    string fileDescription = package.PackageProperties.Description;
                    string fileName = Path.GetFileName(Filepath);
                    string selectedItem = ProjectTextResources.ProjectID;
                    ValidateSbkHelper.ValidateSbk(Filepath, fileDescription, fileName, selectedItem);
                }

                using (ZipFile zip = ZipFile.Read(Filepath))
                {
                    MemoryStream domainXmlMs = new MemoryStream();

                    // A package without Domain.xml is treated as a version conflict, so the error
                    // is set and OK is disabled in the else branch.
                    ZipEntry domainZipEntry = zip["Domain.xml"];
                    if (domainZipEntry != null)
                    {
                        domainZipEntry.Extract(domainXmlMs);

                        // locate the beginning of the memory stream before loading the XDocument
                        domainXmlMs.Seek(0, SeekOrigin.Begin);

                        XElement domainXml = XDocument.Load(domainXmlMs).Elements().FirstOrDefault();

                        // An empty document returns without an error, so OK keeps whatever state
                        // the selection gave it.
                        if (domainXml == null)
                        {
                            return;
                        }
                        
                        // Version verification
                        Version version = new Version(FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion);

                        string domainVersion = XCatalog.GetValue(domainXml, "Version");

                        // The Version constructor throws on a null, empty or malformed value, so
                        // the IsNullOrEmpty branch below is reached only if that call succeeded.
                        Version domainXmlVersion = new Version(domainVersion);

                        // Only Major, Minor and MajorRevision must match; Build and MinorRevision
                        // are ignored. MajorRevision is the high 16 bits of Revision, so
                        // 4.2.10.65537 has MajorRevision 1 and matches 4.2.99.65540 but not
                        // 4.2.10.5.
                        if (version.Major != domainXmlVersion.Major || version.Minor != domainXmlVersion.Minor || version.MajorRevision != domainXmlVersion.MajorRevision)
                        {
                            if (string.IsNullOrEmpty(domainVersion))
                            {
                                this.ErrorMessage = ProjectTextResources.MsgxImportxVersionConflict;
                            }
                            else
                            {
                                this.ErrorMessage = string.Format(CultureInfo.CurrentCulture, ProjectTextResources.VersionInformation, ProjectTextResources.MsgxImportxVersionConflict, domainVersion);
                            }

                            this.OkButtonEnable = false;
                        }
                    }
                    else
                    {
                        this.ErrorMessage = ProjectTextResources.MsgxImportxVersionConflict;
                        this.OkButtonEnable = false;
                    }
                }
            }
            catch (FileFormatException exception)
            {
                throw new FileFormatException(string.Format(CultureInfo.CurrentCulture, exception.Message));
            }
            catch (IOException)
            {
                throw new IOException(string.Format(CultureInfo.CurrentCulture, ProjectTextResources.FilePathIssue));
            }
        }

        /// <summary>
        /// Executes the Okcommand change delegate
        /// </summary>
        private void ExecuteOkCommand()
        {
            // First() throws when Items is empty. Items stays empty when the root had no children,
            // so this command and GetHelpContext expect at least one project.
            NodeItemViewModel nodeItemViewModel = this.Items.First();
            // Declining the container warning cancels only an import. On export the warning is
            // still shown, but the answer is ignored.
            if (!ShowContainerWarningMessage(nodeItemViewModel) && !isExportHolder)
            {
                return;
            }

            // The communication-section confirmation is asked only on import. Answering No keeps
            // the dialog open.
            if (IncludeCommunicationSections && !isExportHolder && ShowImportInfoForCommunicationSections(projectViewModel) == MessageBoxResult.No)
            {
                return;
            }

            bool isSupervisionProject = nodeItemViewModel.ChildrenList.Any(node => node.NodeItem.IsSelected && TypeCache.Current.GetEntityType(node.NodeItem.TypeId).IsSubclassOf(typeof(SupervisionProject)));

            // Project conflicts are resolved only when a selected supervision project is involved
            // and a file has been chosen. If the user does not resolve them, the dialog stays
            // open.
            if (nodeItemViewModel.NodeItem.ProjectConflicts.Any() && isSupervisionProject && Filepath != null)
            {
                NodeItemViewModel childNodeItemViewModel = this.Items.FirstOrDefault();
                if (childNodeItemViewModel != null && CommandProcessing.ExecuteProjectConflict(projectViewModel, childNodeItemViewModel.NodeItem.ProjectConflicts))
                {
                    CheckForImportwarnings();
                }
            }
            else
            {
                CheckForImportwarnings();
            }
        }

        /// <summary>
        /// Shows the warning message for password.
        /// </summary>
        /// <param name="nodeItem">The node item.</param>
        public void ShowWarningMessageForPassword(NodeItem nodeItem)
        {
            // The password warning is only ever set here and is never cleared for nodes without a
            // password.
            if (nodeItem.IsPasswordProtected)
            {
                WarningMessageForPassword = nodeItem.WarningMessage;
            }
        }

        /// <summary>
        /// Method to Show the Container warning message while Exporting or Importing the Child nodes of the selected Root Node
        /// </summary>
        /// <param name="nodeItemViewModel">nodeitemviewmodel of the selected Root Node</param>
        /// <returns>Boolean Value</returns>
        private bool ShowContainerWarningMessage(NodeItemViewModel nodeItemViewModel)
        {
            // At most one prompt is shown: the first selected child with a partial-import
            // container mismatch decides the result.
            foreach (NodeItemViewModel childNodeItemViewModel in nodeItemViewModel.ChildrenList)
            {
                if ((childNodeItemViewModel.NumberOfContainersThatExists != childNodeItemViewModel.NodeItem.NumberOfContainersThatExists) && childNodeItemViewModel.NodeItem.ContainerExistsForPartialImport && childNodeItemViewModel.NodeItem.IsSelected)
                {
                    return ShowMessage();
                }
            }

            return true;
        }

        /// <summary>
        /// Shows the message.
        /// </summary>
        /// <returns>Boolean Value</returns>
        private bool ShowMessage()
        {
            // The default button is No, so dismissing the box counts as declining.
            MessageBoxResult messageResults = ViewModelMessageServiceHelper.ShowMessageBlockingAll(this.projectViewModel, ProjectTextResources.ImportContainerWarningMessage, string.Format(CultureInfo.CurrentUICulture, "{0}: {1}", ((ProjectRootViewModel)this.projectViewModel).Identifier, TextResources.Import), "IxImport", MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.No, false);

            if (messageResults == MessageBoxResult.No)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Method to check the other Warning Messages while Exporting or Importing an Item
        /// </summary>
        private void CheckForImportwarnings()
        {    
            if (!isExportHolder)
            {
                // On import the dialog closes only after the import confirmation returns true. On
                // export it closes at once.
                if (CommandProcessing.ExecuteProjectImportConfirmation(projectViewModel, nodeItemInfo))
                {
                    this.CloseDialog();
                }
            }
            else
            {
                this.CloseDialog();
            }
        }

        /// <summary>
        /// Method to close the Export/Import Window
        /// </summary>
        private void CloseDialog()
        {
            // Close raises its change notification before ExecuteCommand becomes true, so a
            // handler that reacts to Close still reads ExecuteCommand as false.
            this.Close = true;
            ExecuteCommand = true;
        }

        /// <summary>
        /// Method to Initlaize all the Object for the Project Window
        /// </summary>
        /// <param name="nodeItem">Selected System Node from the treeview</param>
        private void InitializeObject(NodeItem nodeItem)
        {
            // Create root node to provide collective check box for all. This node is not visible in the window.
            NodeItemViewModel rootNodeItem = new NodeItemViewModel(nodeItem, this.frame) { IsExpanded = true, IsExport = isExportHolder };
            // The hidden root is counted by the same rule as child nodes: a selected Executable
            // counts as invalid on export, and on import only if it is not an executable type.
            if (nodeItem.IsSelected)
            {
                if (nodeItem.Validity == Validity.Invalid)
                {
                    if (isExportHolder || !this.IsExecutable(rootNodeItem))
                    {
                        SelectedInvalidNodes = SelectedInvalidNodes + 1;
                    }
                }
            }

            // Directly creates Project Node ViewModel for all Projects
            foreach (NodeItem projectNodeItem in nodeItem.Children)
            {
                this.CreateProjectNodeViewModel(rootNodeItem, projectNodeItem);
            }

            // The handler is attached after all project nodes are built, so building the tree does
            // not fire it.
            rootNodeItem.CheckBoxSelected += OnRootNodeSelectionChanged;

            // The root is shown only when it has children. Otherwise the empty-tree message
            // replaces the tree, the column header is hidden and OK is disabled.
            if (rootNodeItem.ChildrenList.Count > 0)
            {
                this.Items.Add(rootNodeItem);
            }
            else
            {
                if (isExportHolder)
                {
                    this.EmptyTreeListMessage = ProjectTextResources.EmptyExport;
                }
                else
                {
                    //// Message shown when Root doesnot contain items is the ImportWindow
                    this.EmptyTreeListMessage = ProjectTextResources.EmptyImport;
                }

                this.ShowColumnHeader = false;
                this.OkButtonEnable = false;
            }

            // Only the first project is expanded initially.
            NodeItemViewModel selectedObject = rootNodeItem.ChildrenList.FirstOrDefault();

            if (selectedObject != null)
            {
                selectedObject.IsExpanded = true;
            }

            this.rootNodeItem = rootNodeItem;
        }

        /// <summary>
        /// Method to Invokes on Root Node Selection Change
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">List changed Event Args</param>
        private void OnRootNodeSelectionChanged(object sender, EventArgs e)
        {
            NodeItemViewModel nodeItemViewModel = sender as NodeItemViewModel;

            if (nodeItemViewModel != null)
            {
                this.isRootSelected = nodeItemViewModel.NodeItem.IsSelected;
                this.OkButtonEnable = nodeItemViewModel.NodeItem.IsSelected && !(this.SelectedInvalidNodes > 0);
            }
        }

        /// <summary>
        /// Method to Invokes on NodeSelection Change
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">List changed Event Args</param>
        private void OnNodeSelectionChanged(object sender, EventArgs e)
        {
            NodeItemViewModel nodeItemViewModel = sender as NodeItemViewModel;
            SelectionChangedEventArgs args = e as SelectionChangedEventArgs;

            if (args != null)
            {
                // On import, executables are never counted as invalid, so their selection changes
                // leave the count unchanged.
                if (!isExportHolder && this.IsExecutable(nodeItemViewModel))
                {
                    return;
                }

                // The event args decide the direction: when the parent is not selected the count
                // goes down, otherwise it goes up.
                if (!args.IsParentSelected)
                {
                    // The prefix decrement already runs the setter once; the assignment then
                    // passes the same value, which the equality guard ignores.
                    SelectedInvalidNodes = --SelectedInvalidNodes;
                }
                else
                {
                    SelectedInvalidNodes = ++SelectedInvalidNodes;
                }

                // This guards against the count going negative, although the setter already clamps
                // values below zero.
                if (SelectedInvalidNodes < 0)
                {
                    SelectedInvalidNodes = 0;
                }
            }
            else
            {
                // Without SelectionChangedEventArgs, only export nodes that are Executable are
                // counted. An indeterminate (null) check state leaves the count unchanged.
                if (nodeItemViewModel != null && nodeItemViewModel.Validity == Validity.Invalid && nodeItemViewModel.IsExport)
                {
                    if (nodeItemViewModel.IsSelected != null)
                    {
                        if (!nodeItemViewModel.IsSelected.Value)
                        {
                            SelectedInvalidNodes = --SelectedInvalidNodes;
                        }
                        else
                        {
                            SelectedInvalidNodes = ++SelectedInvalidNodes;
                        }

                        if (SelectedInvalidNodes < 0)
                        {
                            SelectedInvalidNodes = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Method to Invokes on Node Selection Change
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Selection changed Event Args</param>
        private void OnProjectNodeSelectionChanged(object sender, EventArgs e)
        {
            // On import the count is rebuilt from scratch over the project nodes and all nodes
            // below them, by the rule used when the tree is built: selected invalid nodes that
            // are not executables. This replaces any count kept by the incremental handler.
            if (!isExportHolder && this.rootNodeItem != null)
            {
                int count = 0;
                foreach (NodeItemViewModel nodeItemViewModel in this.allItems)
                {
                    if (nodeItemViewModel.Validity == Validity.Invalid && !this.IsExecutable(nodeItemViewModel))
                    {
                        if (nodeItemViewModel.NodeItem.IsSelected)
                        {
                            count++;
                        }
                    }
                }

                this.SelectedInvalidNodes = count;
            }

            // The include-communication flag follows the current selection, so it becomes false
            // once no communication item is selected.
            IncludeCommunicationSections = EnableDisableIncludeCommunicationCheckbox(rootNodeItem);

            if (isExportHolder)
            {
                ShowIncludeCommunicationWarning = false;
            }
            else
            {
                ShowIncludeCommunicationWarning = IncludeCommunicationSections;
            }
        }

        /// <summary>
        /// To determine whether a node item in an executable or not
        /// </summary>
        /// <param name="nodeItemViewModel">The node item.</param>
        /// <returns>executable node or not</returns>
        private bool IsExecutable(NodeItemViewModel nodeItemViewModel)
        {
            bool isExecutable = false;

            // On export this always returns false, so every selected Executable counts as invalid
            // there.
            if (!isExportHolder)
            {
                // Get the type name of node item whether its an Executable
                Type nodeTypeName = TypeCache.Current.GetEntityType(nodeItemViewModel.NodeItem.TypeId);

                if (nodeTypeName != null)
                {
                    // Executables are recognised by type name alone, case-insensitively.
                    if (string.Equals(nodeTypeName.Name, "VjcExecutable", StringComparison.OrdinalIgnoreCase) ||
                        string.Equals(nodeTypeName.Name, "UnityExecutable", StringComparison.OrdinalIgnoreCase))
                    {
                        isExecutable = true;
                    }
                }
            }

            return isExecutable;
        }

        /// <summary>
        /// Creates the child node view model.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="nodeItem">The node item.</param>
        private void CreateChildNodeViewModel(NodeItemViewModel parent, NodeItem nodeItem)
        {
            NodeItemViewModel nodeItemViewModel = new NodeItemViewModel(nodeItem, this.frame) { IsExport = isExportHolder };
            if (nodeItem.IsSelected)
            {
                if (nodeItem.Validity == Validity.Invalid)
                {
                    // Child nodes use the same invalid-node rule as the root.
                    if (isExportHolder || !this.IsExecutable(nodeItemViewModel))
                    {
                        SelectedInvalidNodes = SelectedInvalidNodes + 1;
                    }
                }
            }

            // The item is registered before AddDependentItems runs, so its dependents can be
            // resolved against all items created so far, including itself.
            this.allItems.Add(nodeItemViewModel);
            parent.AddChild(nodeItemViewModel);
            nodeItemViewModel.AddDependentItems(nodeItem, this.allItems);
            foreach (NodeItem childNode in nodeItem.Children)
            {
                //// Recursively processes all Child Nodes created on each Project level
                this.CreateChildNodeViewModel(nodeItemViewModel, childNode);
            }

            // The handler is attached after the subtree is built, so the children's initial state
            // raises no selection events.
            nodeItemViewModel.CheckBoxSelected += OnNodeSelectionChanged;
        }

        /// <summary>
        /// Method to Create Project Node ViewModel
        /// </summary>
        /// <param name="parent">Parent Node</param>
        /// <param name="nodeItem">Project Node Item Object</param>
        private void CreateProjectNodeViewModel(NodeItemViewModel parent, NodeItem nodeItem)
        {
            NodeItemViewModel nodeItemViewModel = new NodeItemViewModel(nodeItem, this.frame) { IsExport = isExportHolder };
            // The safety-controller flag is set only for physical projects whose type name is
            // UnitySafetyProject.
            if (nodeItem.ProjectCategory == ProjectType.ControlProject)
            {
                Type typeName = TypeCache.Current.GetEntityType(nodeItemViewModel.NodeItem.TypeId);

                if (typeName != null)
                {
                    if (string.Equals(typeName.Name, "UnitySafetyProject", StringComparison.OrdinalIgnoreCase))
                    {
                        nodeItemViewModel.IsSafetyController = true;
                    }
                }
            }

            // Project nodes are counted as invalid only on import. A selected Executable project
            // on export is not counted at this level.
            if (nodeItem.IsSelected && (nodeItem.Validity == Validity.Invalid) && (!isExportHolder && !this.IsExecutable(nodeItemViewModel)))
            {
                SelectedInvalidNodes = SelectedInvalidNodes + 1;
            }

            this.allItems.Add(nodeItemViewModel);
            parent.AddChild(nodeItemViewModel);
            nodeItemViewModel.AddDependentItems(nodeItem, this.allItems);

            foreach (NodeItem childItemNodeItem in nodeItem.Children)
            {
                //// Recursively processes all Child Nodes created on each Project level
                this.CreateChildNodeViewModel(nodeItemViewModel, childItemNodeItem);
            }

            // Project-level nodes use the handler that recounts the whole selection and refreshes
            // the communication flags.
            nodeItemViewModel.CheckBoxSelected += OnProjectNodeSelectionChanged;
        }

        #endregion

        #region Help

        /// <inheritdoc />
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            NodeItemViewModel parent = Items.First();

            // Supervision takes precedence over control project when the tree contains both.
            var supervision = parent.ChildrenList.Any(node => TypeCache.Current.GetEntityType(node.NodeItem.TypeId).IsSubclassOf(typeof(SupervisionProject)));
            var controlProject = parent.ChildrenList.Any(node => TypeCache.Current.GetEntityType(node.NodeItem.TypeId).IsSubclassOf(typeof(ControlProject)));

            HelpContext returnContext = null;

            if (isExportHolder)
            {
                returnContext = supervision ? new HelpContext("PE.ExportSupervisionProjectDialog") : new HelpContext("PE.ExportControlProjectProjectDialog");
            }
            else
            {
                string helpKeyword = string.Empty;

                if (supervision)
                {
                    helpKeyword = "PE.SystemRootImportControlDialog";
                }
                else if (controlProject)
                {
                    helpKeyword = "PE.SystemRootfolderEntityImport Control Project Dialog";
                }

                // On import, when the tree has neither a supervision nor a control project, no
                // help context is returned.
                if (!string.IsNullOrEmpty(helpKeyword))
                {
                    returnContext = new HelpContext(helpKeyword);
                }
            }

            return returnContext;
        }

        /// <inheritdoc />
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }
        #endregion implicit methods

        private void CheckForCommunicationNodeItems(NodeItem nodeItem)
        {
            foreach (NodeItem childNode in nodeItem.Children)
            {
                // The search stops descending once a communication item is found, but the
                // remaining siblings at the current level are still checked.
                if (childNode.IsCommunicationItem)
                {
                    HasCommunicationSections = true;
                }

                if (!HasCommunicationSections)
                {
                    CheckForCommunicationNodeItems(childNode);
                }
            }

            // Finding communication sections selects the include option. Finding none leaves its
            // previous value.
            if (HasCommunicationSections)
            {
                IncludeCommunicationSections = true;
            }
        }

        /// <summary>
        /// Toggles the communication node items.
        /// </summary>
        /// <param name="arg">The selection state to apply.</param>
        private void ToggleCommunicationNodeItem(object arg)
        {
            // The command parameter must be a bool; any other value, including null, makes this
            // cast throw.
            bool selection = (bool)arg;

            // Communication items are selected or cleared at every depth, starting at the hidden
            // root.
            foreach (NodeItemViewModel nodeItem in Items)
            {
                if (nodeItem.IsCommunicationItem)
                {
                    nodeItem.IsSelected = selection;
                }

                ToggleCommunicationNodeItems(nodeItem, selection);
            }

            // The overwrite warning follows the checkbox only on import and is never shown on
            // export.
            if (!isExportHolder)
            {
                ShowIncludeCommunicationWarning = selection;
            }
        }

        /// <summary>
        /// Toggles the communication node items.
        /// </summary>
        /// <param name="nodeItem">The node item.</param>
        /// <param name="selection">if set to <c>true</c> [selection].</param>
        private void ToggleCommunicationNodeItems(NodeItemViewModel nodeItem, bool selection)
        {
            foreach (NodeItemViewModel childNode in nodeItem.ChildrenList)
            {
                if (childNode.IsCommunicationItem)
                {
                    childNode.IsSelected = selection;
                }

                ToggleCommunicationNodeItems(childNode, selection);
            }
        }

        /// <summary>
        /// Shows the import info for communication sections.
        /// </summary>
        /// <param name="projectRootViewModel">The project root view model.</param>
        /// <returns>A value indicating whether to include or exclude communication sections on exit of this dialog.</returns>
        private MessageBoxResult ShowImportInfoForCommunicationSections(IViewModel projectRootViewModel)
        {
            MessageBoxResult messageResults = ViewModelMessageServiceHelper.ShowDetailedMessageBlockingAll(
                                                          projectRootViewModel,
                                                          ProjectTextResources.ImportConfirmationForCommSections,
                                                          ProjectTextResources.OverwiteCommunicationSectionWarning,
                                                          string.Format(CultureInfo.CurrentUICulture, "{0}: {1}", ((ProjectRootViewModel)projectRootViewModel).Identifier, TextResources.Import),
                                                          "IxImport",
                                                          MessageBoxButton.YesNo,
                                                          MessageBoxImage.Exclamation,
                                                          MessageBoxResult.No);

            return messageResults;
        }

        private bool EnableDisableIncludeCommunicationCheckbox(NodeItemViewModel root)
        {
            bool selected = false;
            // The search is depth-first and stops descending once a selected communication item is
            // found. An indeterminate (null) check state does not count as selected.
            foreach (NodeItemViewModel child in root.ChildrenList)
            {
                if (child.IsCommunicationItem)
                {
                    if (child.IsSelected == true)
                    {
                        selected = true;
                    }
                }

                if (!selected)
                {
                    selected = EnableDisableIncludeCommunicationCheckbox(child);
                }
            }

            return selected;
        }
    }
}
