/*
 * Builds and drives the explorer tree node for a supervision project. The constructor fills the
 * node with containers, pages, one node per cluster and executables, then keeps the cluster nodes
 * in step with the project's Clusters collection until CleanUpUnmanagedResources unhooks it.
 * Editor wraps for refining the project and for its advanced settings open in the project
 * explorer's inner workspace; their handlers retitle them when the identifier changes and tear
 * them down on close. Dialog frames for included projects, user files and properties open in the
 * same workspace, and flags track whether they are open. Empty pages move as CSV files through the
 * server temp area: import uploads, runs a command and shows a summary, while export runs a
 * command, downloads the result and deletes the server copy.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;

using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Data;

using JaldeMex.ProcessExpert.ClientEssentials;
using JaldeMex.ProcessExpert.ClientEssentials.CustomCollections;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.SearchControlHandling;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Core.Services;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core.DataContracts;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Core.Queries;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.DataContracts;
using JaldeMex.ProcessExpert.Data.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Repository;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Vjc.Client;
using JaldeMex.ProcessExpert.Vjc.Client.Model;
using JaldeMex.ProcessExpert.Vjc.Client.Resources;
using JaldeMex.ProcessExpert.Vjc.Project;
using JaldeMex.ProcessExpert.Vjc.Project.Commands;
using JaldeMex.ProcessExpert.Vjc.Project.Queries;
using JaldeMex.ProcessExpert.ProjectWorkArea;
using JaldeMex.ProcessExpert.ProjectWorkArea.Resources;
using Microsoft.Win32;
using JaldeMex.ProcessExpert.Core;
using Helpers = JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;

namespace JaldeMex.ProcessExpert.Vjc.Client
{
    /// <summary>
    /// Tree view model for a VjcProject that also answers contextual help requests, choosing the
    /// help topic by whether the properties view is showing.
    /// </summary>
    public class VjcProjectViewModel : ProjectViewModel, IContextualHelpProvider
    {
        #region Fields

        /// <summary>
        /// Model this node is bound to. The same instance is passed to the base constructor inside
        /// the project information, and its Clusters event is subscribed in the constructor and
        /// unsubscribed in CleanUpUnmanagedResources.
        /// </summary>
        private readonly VjcProject project;

        /// <summary>
        /// Parameters of the last refine wrap built by InitializeWrap. OnSaveCompletion changes
        /// them after a failed save, and the field is null until InitializeWrap has run.
        /// </summary>
        private WrapParameters wrapInfo;

        /// <summary>
        /// The open advanced settings editor, or null when none is open. Being non-null is what
        /// IsAdvancedSettingsEditorOpen reports and what CanDelete uses to block deletion.
        /// </summary>
        private ProjectAdvancedSettingsEditorViewModel advancedSettingsEditorViewModel;

        #endregion Fields
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the ProjectViewModel class.
        /// Calls the LoadChildren method to add the pages, containers
        /// and other project elements.
        /// </summary>
        /// <param name="project">The project to which the view model is bound.</param>
        /// <param name="parent">Parent of view model.</param>
        /// <param name="viewFrame">Frame to which the view model is attached.</param>
        public VjcProjectViewModel(VjcProject project, ITreeListViewItemViewModel parent, IViewFrame viewFrame)
            : base(parent, viewFrame, new SupervisionProjectInformation { IconBrushKey = "BR_SE_Honeysuckle_orange", Project = project })
        {
            // Stored first because the Clusters subscription below and the later members read this
            // field.
            this.project = project;
            this.IconResourceKey = "Project";
            this.IconBrushKey = "BR_SE_Honeysuckle_orange";
            this.BackgroundBrushKey = "FolderSpecial";

            // Both dialogs start closed. The Load methods set these flags to true and the frame
            // Closing handlers set them back to false.
            IsUserFilesDialogExpanded = false;
            IsIncludeProjectsDialogExpanded = false;

            // Children are built before subscribing to Clusters changes. Existing clusters are
            // therefore added once by AddClusters, and only later additions go through
            // ClustersCollectionChanged.
            this.LoadChildren(project);

            this.project.Clusters.CollectionChanged += ClustersCollectionChanged;
        }
        #endregion Constructors

        /// <summary>
        /// Adds a node for each new cluster and removes the nodes whose model is a removed cluster.
        /// Other actions, such as Reset, Replace or Move, are ignored, so after those the tree may
        /// not match the collection.
        /// </summary>
        private void ClustersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Handling collection notification
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // OfType skips items that are not Cluster, while the Remove branch uses Cast
                    // and throws on such items.
                    e.NewItems.OfType<Cluster>().ToList().ForEach(cluster =>
                    {
                        var clusterViewModel = (ITreeListViewItemViewModel)Frame.ViewModelFactory.CreateViewModel(
                            cluster,
                            Frame,
                            null,
                            new ViewModelExtraConstructionStateInfo { Owner = this });
                        // Places the new node after the last existing cluster node so clusters
                        // stay grouped. Example: with Containers(0), Pages(1), ClusterA(2),
                        // Executables(3) the index is 2, so the new node goes to 3, before
                        // Executables. With no cluster nodes, LastOrDefault yields null, IndexOf
                        // returns -1 and the node goes to index 0.
                        var lastClusterIndex = Children.IndexOf(Children.LastOrDefault(item => item is ClusterViewModel));
                        Children.Insert(lastClusterIndex + 1, clusterViewModel);
                        // When the frame shows the project explorer, the new cluster node becomes
                        // its supervision selection.
                        var projectExplorerViewModel = Frame.Content as ProjectExplorerViewModel;
                        if (projectExplorerViewModel != null)
                        {
                            projectExplorerViewModel.SupervisionSelectedItem = clusterViewModel;
                        }
                    });
                    break;

                case NotifyCollectionChangedAction.Remove:
                    // The lambda parameter named project shadows the field and holds a removed
                    // Cluster.
                    e.OldItems.Cast<Cluster>().ToList().ForEach(project =>
                    {
                        // Matches children by reference to their model. Every child is cast to
                        // InteractiveViewModelBase, so this assumes all children derive from it.
                        var clusterViewModel = Children.FirstOrDefault(x => ((InteractiveViewModelBase)x).Model == project);
                        // A removed cluster with no matching node is skipped without error.
                        if (clusterViewModel != null)
                        {
                            Children.Remove(clusterViewModel);
                        }
                    });
                    break;
            }
        }

        /// <summary>
        /// Load Containers collection
        /// </summary>
        /// <param name="project">Vjc Project</param>
        private void LoadChildren(VjcProject project)
        {
            var children = new SuspendableObservableCollection<ProjectTreeItemViewModel>();
            // One Pages object, keyed to the project and identified as Containers, is shared by
            // the containers node and the pages node.
            var pages = new Vjc.Project.Pages { TargetKey = project.Key, Identifier = "Containers" };
            var containers = new VjcContainersViewModel(pages, this, Frame);

            // The tree order is containers, pages, the clusters, then executables.
            // ClustersCollectionChanged relies on the clusters sitting together when it inserts
            // new ones after the last.
            children.Add(containers);
            Children.Add(containers);

            var pagesViewModel = new VjcPagesViewModel(pages, this, Frame);

            children.Add(pagesViewModel);
            Children.Add(pagesViewModel);
            AddClusters(project);
            Children.Add(new VjcExecutablesViewModel(this, Frame));
        }

        /// <summary>
        /// Add Clusters to ExplorerRepositoryItem
        /// </summary>
        /// <param name="vjcProject">Vjc Project</param>
        private void AddClusters(VjcProject vjcProject)
        {
            // Each cluster node is made by the frame's view model factory with this node as Owner,
            // the same way ClustersCollectionChanged creates nodes for clusters added later.
            vjcProject.Clusters.ForEach(cluster =>
            {
                Children.Add((ITreeListViewItemViewModel)Frame.ViewModelFactory.
                    CreateViewModel(cluster, Frame, null,
                        new ViewModelExtraConstructionStateInfo { Owner = this }));
            });
        }

        /// <summary>
        /// Gets the compiler error tooltip.
        /// </summary>
        public override string CompileErrorToolTip
        {
            get
            {
                // Reads the project's CompileErrors flag each time the getter runs; the getter
                // itself raises no change notification.
                return project.CompileErrors
                    ? ProjectTextResources.Uncompiled
                    : ProjectTextResources.Compiled;
            }
        }

        /// <summary>
        /// Indicates if this item can be deleted.
        /// </summary>
        public override DeleteConfirmationData CanDelete()
        {
            // Deletion is refused while the advanced settings editor is open, but the delete
            // option stays visible.
            return new DeleteConfirmationData { CanDelete = !this.IsAdvancedSettingsEditorOpen, IsVisible = true };
        }

        /// <summary>
        /// Opens the advanced settings editor as a wrap in the first work area of the inner
        /// workspace. Its open, save, close and dirty-check commands all target this node's Model.
        /// </summary>
        internal void InitializeAdvancedSettingsWrap()
        {
            // Uses the invariant culture to produce "<Identifier>: <AdvancedSettings text>". This
            // text becomes the wrap identifier, while the project identifier becomes its title.
            var title =
                string.Format(CultureInfo.InvariantCulture, "{0}: {1}", Identifier,
                    VjcTextResources.AdvancedSettings);

            var wrapParameters = new WrapParameters
            {
                EntityModel = EntityModel,
                OpenCommand = new OpenProjectAdvancedSettings { Target = Model },
                SaveCommand =
                    new SaveProjectAdvancedSettings { Target = Model, IsEnabled = true, IsVisible = true },
                CloseCommand = new CloseProjectAdvancedSettings { Target = Model },
                IsDirtyQuery = new CheckAdvancedSettingChanges { Target = Model },
                IconResourceKey = IconResourceKey,

                Identifier = title,
                Title = project.Identifier,
                IsClosable = true,
                FrameInternalName = "SupervisionAdvancedSettingsEditor",
                QuestionMessageSaveOnClose = string.Format(CultureInfo.InvariantCulture, "{0}: {1}", Identifier, VjcTextResources.SaveAdvancedSettings),
                OnTerminate = () =>
                                  {
                                      // Runs when the wrap terminates. It unhooks the title
                                      // handler before disposing the editor, then nulls the field
                                      // so IsAdvancedSettingsEditorOpen becomes false and deletion
                                      // is allowed again.
                                      advancedSettingsEditorViewModel.EntityModelPropertyChanged -= UpdateWrapContainerTitle;
                                      advancedSettingsEditorViewModel.Dispose();
                                      advancedSettingsEditorViewModel = null;
                                  }
            };
            // Create may return null. In that case no handler is attached, the field stays null
            // and the editor counts as closed.
            advancedSettingsEditorViewModel = WrapContainerViewModel.Create<ProjectAdvancedSettingsEditorViewModel>(this, wrapParameters, GetInnerWorkSpace().FirstOrDefaultWorkArea);
            if (advancedSettingsEditorViewModel != null)
            {
                advancedSettingsEditorViewModel.EntityModelPropertyChanged += UpdateWrapContainerTitle;
            }
        }

        /// <summary>
        /// True while an advanced settings editor exists. It becomes false only through the wrap's
        /// OnTerminate callback.
        /// </summary>
        public bool IsAdvancedSettingsEditorOpen
        {
            get { return advancedSettingsEditorViewModel != null; }
        }

        /// <summary>
        /// Initializes the wrap.
        /// </summary>
        /// <param name="wrapParameters">The wrap parameters.</param>
        /// <returns><see cref="Result"/>.</returns>
        public override Result InitializeWrap(WrapParameters wrapParameters)
        {
            // Hides the save command and offers Yes, No and Cancel on close, so saving is driven
            // by the close question built below.
            wrapParameters.SaveCommand.IsVisible = false;
            wrapParameters.OnCloseButtons = MessageBoxButton.YesNoCancel;

            // The close question holds the close warning and a blank line, then the confirmation
            // warning, then the Yes, No and Cancel explanations, each followed by a blank line.
            var sb = new StringBuilder();
            sb.AppendLine(VjcTextResources.RefineCloseWarning);
            sb.AppendLine();
            sb.AppendLine(VjcTextResources.RefineConfirmationWarning);
            sb.Append("\n");
            sb.AppendLine(VjcTextResources.RefineConfirmationActionYes);
            sb.AppendLine();
            sb.AppendLine(VjcTextResources.RefineConfirmationActionNo);
            sb.AppendLine();
            sb.AppendLine(VjcTextResources.RefineConfirmationActionCancel);
            sb.AppendLine();
            // Failed saves go to OnSaveCompletion, which reads wrapInfo; wrapInfo is assigned
            // below, before the wrap is created.
            wrapParameters.OnSaveFailure = OnSaveCompletion;
            wrapParameters.QuestionMessageToBeAskedOnClose = sb.ToString();
            wrapParameters.IsClosable = true;
            // The base setup runs on the finished parameters before they are stored and passed to
            // Create.
            InitializeWrapParameters(wrapParameters);
            wrapInfo = wrapParameters;
            // The created wrap is kept as RefineViewModel. The as cast leaves it null if Create
            // returns nothing or another type, and then no title handler is attached.
            RefineViewModel = WrapContainerViewModel.Create<VjcProjectEditViewModel>(this, wrapParameters,
                                                                                     GetInnerWorkSpace()
                                                                                    .FirstOrDefaultWorkArea) as
                VjcProjectEditViewModel;
            //Adding PropertyChanged Event handler for changes in entity identifier
            if (RefineViewModel != null)
            {
                RefineViewModel.EntityModelPropertyChanged += UpdateWrapContainerTitle;
            }

            // Always reports success here; save failures are reported later through OnSaveFailure.
            return new Result();
        }

        private void OnSaveCompletion(Result result)
        {
            // Only a SaveRefineFault is handled. Other faults cause no message and no change to
            // the wrap.
            var saveFault = result.Fault as SaveRefineFault;
            if (saveFault != null)
            {
                var title = string.Format(CultureInfo.InvariantCulture, TextResources.SaveRefinementOf, project.Identifier);
                // Dispatcher.Invoke runs the blocking message box on the UI thread and waits for
                // it, so the wrap changes below happen after the user dismisses it.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                     ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(Frame,
                                                                        VjcTextResources.ErrorOnSaveRefinement,
                                                                        result.Fault.Message,
                                                                        title, wrapInfo.IconResourceKey, MessageBoxButton.OK,
                                                                        MessageBoxImage.Hand,
                                                                        MessageBoxResult.None,
                                                                        true));
                // Clears the close command and marks the wrap to terminate after this failure.
                wrapInfo.CloseCommand = null;
                wrapInfo.IsTerminateAfterFailure = true;
            }
        }

        public bool IsIncludeProjectsDialogExpanded { get; set; }
        /// <summary>
        /// Opens the include projects frame in the inner workspace's first work area, locked on the
        /// project. The dialog stays marked as expanded until the frame's Closing event fires.
        /// </summary>
        internal void LoadIncludeProjectsDialog()
        {
            IWorkArea innerSpace = GetInnerWorkSpace().FirstOrDefaultWorkArea;
            // The initial height is set before the frame is opened.
            GetInnerWorkSpace().InitialHeight = 263;
            var projectKey = project.Key;

            // The factory lambda builds an IncludeContentFrameViewModel for this project and node,
            // and the project key identifies the frame.
            var frameCreationParameters = new FrameCreationParameters(Frame.System, Frame.Domain, "FileManagementExplorer",
                                                                      typeof(IncludeContentFrameViewModel), projectKey,
                                                                      () => new IncludeContentFrameViewModel(project, this));

            IViewFrame frame = innerSpace.OpenFrame(frameCreationParameters);
            frame.LockForViewing(project, VjcTextResources.IncludeProjects);
            // The Closing handler clears the expanded flag and unsubscribes itself, so a frame
            // holds the handler only while it is open.
            frame.Closing += IncludeContentFrameOnClosing;
            frame.TitleToolTip = string.Format(CultureInfo.CurrentCulture, "'{0}' {1}", Identifier, VjcTextResources.IncludeProjects);
            frame.Content.Title = string.Format(CultureInfo.CurrentCulture, ProjectTextResources.PropertiesTitleWithProjectName, VjcTextResources.IncludeProjects, Identifier);
            frame.LoadData();

            IsIncludeProjectsDialogExpanded = true;
        }

        void IncludeContentFrameOnClosing(object sender, CancellableEventArgs cancellableEventArgs)
        {
            // Resets the flag and detaches from the closing frame. The cast below assumes the
            // sender is an IViewFrame.
            IsIncludeProjectsDialogExpanded = false;
            ((IViewFrame)sender).Closing -= IncludeContentFrameOnClosing;
        }

        public bool IsUserFilesDialogExpanded { get; set; }
        /// <summary>
        /// Follows the same steps as LoadIncludeProjectsDialog, but opens a UserFilesFrameViewModel
        /// and tracks IsUserFilesDialogExpanded.
        /// </summary>
        internal void LoadUserFilesDialog()
        {
            IWorkArea innerSpace = GetInnerWorkSpace().FirstOrDefaultWorkArea;
            GetInnerWorkSpace().InitialHeight = 263;
            var projectKey = project.Key;

            var frameCreationParameters = new FrameCreationParameters(Frame.System, Frame.Domain, "FileManagementExplorer",
                                                                      typeof(UserFilesFrameViewModel), projectKey,
                                                                      () => new UserFilesFrameViewModel(project, this));

            IViewFrame frame = innerSpace.OpenFrame(frameCreationParameters);
            frame.LockForViewing(project, VjcTextResources.AttachUserFiles);
            frame.Closing += UserFilesFrameOnClosing;
            frame.TitleToolTip = string.Format(CultureInfo.CurrentCulture, "'{0}' {1}", Identifier, VjcTextResources.AttachUserFiles);
            frame.Content.Title = string.Format(CultureInfo.CurrentCulture, ProjectTextResources.PropertiesTitleWithProjectName, VjcTextResources.AttachUserFiles, Identifier);
            frame.LoadData();

            IsUserFilesDialogExpanded = true;
        }

        /// <summary>
        /// Asks for a single CSV file to import. It returns null when the dialog is cancelled or
        /// gives an empty name, so callers must check the result before calling ImportPages.
        /// </summary>
        internal string GetPageImportFile()
        {
            var dlg = new OpenFileDialog
            {
                Title = TextResources.Import,
                Filter = string.Format(CultureInfo.InvariantCulture, "{0}|{1}", "Import Empty Pages (*.csv)", "*.csv"),
                FilterIndex = 1,
                Multiselect = false
            };

            var result = dlg.ShowDialog();
            // ShowDialog returns a nullable bool, and comparing with true treats both false and
            // null as a cancel.
            return ((result == true) && (!string.IsNullOrEmpty(dlg.FileName))) ? dlg.FileName : null;
        }

        public void ImportPages(string filePath)
        {
            // The node stays busy until the import command's invocation completes.
            IsBusy = true;
            // Uploads the CSV to the server temp area in the background. On completion the handler
            // posts an information notice, runs ImportEmptyPages and shows the import summary.
            var uploadWorker = Helpers.FilesHelper.PutFileOnServerTemp(filePath, Path.GetExtension(filePath));
            uploadWorker.RunWorkerAsync();
            uploadWorker.RunWorkerCompleted += (sender, args) =>
            {
                var fileTransferStarted = string.Format(CultureInfo.CurrentUICulture, ProjectTextResources.ImportFileTransferStarted, filePath);
                Frame.DomainObjectService.ExecuteCommand(new NotifyCurrentClient()
                {
                    Severity = TrailSeverity.Information,
                    System = false,
                    Message = fileTransferStarted
                });
                // The command receives the local file path that was uploaded.
                var cmd = new ImportEmptyPages { Target = project, ImportCsvFile = filePath };
                var commandInvocation = Frame.DomainObjectService.ExecuteCommand(cmd);
                // ProceedWith shows the summary built from the command result, and
                // OnInvocationCompleted clears IsBusy when the invocation completes.
                commandInvocation.ProceedWith(
                    () => ShowPageImportSummary(commandInvocation.Result));
                commandInvocation.OnInvocationCompleted(() => IsBusy = false);
            };
        }

        /// <summary>
        /// Asks where to save the exported CSV. It returns null on cancel or an empty name.
        /// </summary>
        public string ExportEmptyPagesPath()
        {
            var dlg = new SaveFileDialog
            {
                Title = TextResources.Export,
                Filter = string.Format(CultureInfo.InvariantCulture, "{0}|{1}", "Export Empty pages (*.csv)", "*.csv"),
                FilterIndex = 1
            };

            var result = dlg.ShowDialog();
            return ((result == true) && (!string.IsNullOrEmpty(dlg.FileName))) ? dlg.FileName : null;
        }

        public void ExportPages(string csvFilePath)
        {
            // Runs ExportEmptyPages, then downloads to csvFilePath the server file whose path
            // comes back in the command result.
            var cmd = new ExportEmptyPages { Target = project, };
            var commandInvocation = Frame.DomainObjectService.ExecuteCommand(cmd);
            commandInvocation.ProceedWith(
                () => DownloadCsvFile((((ResultObject<string>)commandInvocation.Result)).Result, csvFilePath));
            commandInvocation.OnInvocationCompleted(() => IsBusy=false); 
        }

        public void ShowPageImportSummary(Result result)
        {
            // Nothing is shown when the result is not a PageImportSummaryResult or carries no
            // summary.
            var importResult = result as PageImportSummaryResult;
            if (importResult != null)
            {
                var header = string.Format(CultureInfo.CurrentCulture, VjcTextResources.ImportSummaryHeader, Identifier);
                var summary = importResult.Summary;

                if (summary!=null)
                {
                    var importError = VjcTextResources.ImportEmptyPages;
                    // The detailed text is built by the summary itself under a header that names
                    // this project, and it is shown in a blocking message box.
                    var msgDetailed = summary.GetDetailedMessage(header);
                    ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(Frame,
                                                                        importError,
                                                                        msgDetailed.ToString(),
                                                                        ErrorMessageCaption(), IconResourceKey,
                                                                        MessageBoxButton.OK,
                                                                        MessageBoxImage.Asterisk,
                                                                        MessageBoxResult.None,
                                                                        true);
                }
            }
        }

        public void DownloadCsvFile(string serverFilePath, string ClientPath)
        {
            // Copies the server temp file to ClientPath in the background. The completion handler,
            // attached before the worker starts, deletes the server copy.
            var downloadWorker = Helpers.FilesHelper.GetFileFromServerTemp(serverFilePath, ClientPath);
            downloadWorker.RunWorkerCompleted +=
                (s, e) =>
                {
                    Helpers.FilesHelper.DeleteTempFileFromServer(serverFilePath);
                };
            downloadWorker.RunWorkerAsync();
        }

        void UserFilesFrameOnClosing(object sender, CancellableEventArgs e)
        {
            // Resets the user files flag and detaches from the closing frame. The cast below
            // assumes the sender is an IViewFrame.
            IsUserFilesDialogExpanded = false;
            ((IViewFrame)sender).Closing -= UserFilesFrameOnClosing;
        }

        #region Overrides of ExplorerRepositoryItem

        public override void OnIsExpandedChanged()
        {
            base.OnIsExpandedChanged();
        }

        public override string DisplayTypeName
        {
            get { return VjcTextResources.SupervisionProject; }
        }

        /// <summary>
        /// Sets the advanced settings editor title to "&lt;entity identifier&gt; : &lt;Project
        /// text&gt; '&lt;project identifier&gt;' &lt;AdvancedSettings text&gt;", then lets the base
        /// method run.
        /// </summary>
        protected override void UpdateWrapContainerTitle()
        {
            if (advancedSettingsEditorViewModel != null)
            {
                advancedSettingsEditorViewModel.TitleBarText =
                    string.Format(CultureInfo.CurrentUICulture,
                        "{0} : {1} '{2}' {3}",
                        advancedSettingsEditorViewModel.EntityIdentifier, ProjectTextResources.Project,
                        ProjectInformation.Project.Identifier, VjcTextResources.AdvancedSettings);
            }
            base.UpdateWrapContainerTitle();
        }

        public override IWorkspace GetInnerWorkSpace()
        {
            // Returns the inner workspace of the project explorer shown in this node's frame. The
            // cast assumes the frame content is a ProjectExplorerViewModel.
            return  (Frame.Content as ProjectExplorerViewModel).SupervisionInnerWorkspace;   
        }

        public override void ShowProperties()
        {
            // This local project shadows the field and is read from Model.
            var project = (VjcProject)Model;
            // Opens the project properties frame, keyed by the project, in the inner workspace's
            // first work area. The frame is locked on the project while editing.
            var frameCreationParameters = new FrameCreationParameters(Frame.System, "Project",
                                                                      "ProjectProperties",
                                                                      typeof(VjcProjectPropertiesFrameContent), project.Key,
                                                                      () => new VjcProjectPropertiesFrameContent(this));
           
            var frame = GetInnerWorkSpace().FirstOrDefaultWorkArea.OpenFrame(frameCreationParameters);
            frame.LockForViewing(project, "editing project properties");
            frame.Content.Title = project.Identifier;
            frame.TitleToolTip = string.Format(CultureInfo.CurrentCulture, "'{0}' {1}", project.Identifier, "Properties");
            frame.IconResourceKey = "EditProperties";
            // The Closing handler undoes a rename that has errors, then unsubscribes itself.
            frame.Closing += OnPropertiesFrameClosing;
            frame.LoadData();
        }

        void OnPropertiesFrameClosing(object sender, CancellableEventArgs e)
        {
            // If validation errors remain when the properties frame closes, the pending Identifier
            // change is rolled back through CancelRename.
            if (HasErrors)
            {
                CancelRename("Identifier");
            }

            var frame = sender as IViewFrame;
            if (frame != null)
            {
                frame.Closing -= OnPropertiesFrameClosing;
            }
        }

        /// <summary>
        /// Determines whether this instance can handle the specified e.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="invokeContext">The invoke context.</param>
        /// <returns>
        /// <c>true</c> if this instance can handle the specified e; otherwise, <c>false</c>.
        /// </returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Accepts help requests whose source element is bound to a VjcProjectViewModel.
            // Otherwise it accepts them only while the properties view is showing.
            var source = item.OriginalSource as FrameworkElement;
            if (source != null && source.DataContext is VjcProjectViewModel)
            {
                return true;
            }
            return IsShowingProperties;
        }

        /// <summary>
        /// Gets the help context.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="invokeContext">The invoke context.</param>
        /// <returns><see cref="HelpContext" />.</returns>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // The topic follows IsShowingProperties: the properties topic while showing, the
            // entity topic otherwise.
            if (!IsShowingProperties)
            {
                return new HelpContext("PE.SupervisionEntity", false, "");
            }
            return new HelpContext("PE.SupervisionEntityProperties", false, "");
        }

        protected override void CleanUpUnmanagedResources()
        {
            // Unhooks the Clusters handler so the project no longer calls into this node after
            // cleanup.
            project.Clusters.CollectionChanged -= ClustersCollectionChanged;
            base.CleanUpUnmanagedResources();
        }

        #endregion
    }
}
