/*
 * Drives the genie-selection pane of a template editor. It fetches an include root folder and
 * wraps its contents in a TemplatizerCollectionAdapter. For each generated content node it queries
 * a catalog XML stream, which OnLoadCatalog turns into library and genie nodes with their
 * parameters. It then preselects a genie, either from the edited template's GenieElement or from
 * the remembered includeProject, library and genie fields. Those three fields are shared by
 * GetIncludeRootResult, OnLoadCatalog, SetCurrentProject, SetProjectAndLibrary and SwitchMode, so
 * whichever runs last decides what is reselected after a reload or sent to the wrap container.
 * AddGenie sends a SetGenieElement command, and a SupervisionIncludeSaved notification reloads the
 * whole root.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;
using System.Xml.XPath;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.Controls;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.ServiceCommunication;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.Utilities.WPF;
using JaldeMex.ProcessExpert.Vjc.Templatization;
using JaldeMex.ProcessExpert.Vjc.Templatization.Commands;
using JaldeMex.ProcessExpert.Vjc.Templatization.Notifications;
using JaldeMex.ProcessExpert.Vjc.Templatization.Queries;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Components;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Resources.Views.Templatizer;
using Folder = JaldeMex.ProcessExpert.Repository.Folder;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.ViewModels
{
    using Application = System.Windows.Application;

    /// <summary>
    /// Has two entry paths: the wizard constructor and the facet-editor constructor. Only the
    /// facet-editor path sets OwnerFrameViewModel, hooks editor events and subscribes to
    /// notifications.
    /// </summary>
    public class TemplatizerViewModel : FrameContent, IContextualHelpProvider, ITemplatizable
    {
        #region Fields

        private const string Expression = "//Library[@Identifier='{0}']/Genie[@Identifier='{1}']//Property/@Identifier";
        /// <summary>
        /// Backing field for MasterSelected: the library or content node whose DetailCollection is
        /// shown in the detail pane.
        /// </summary>
        private TemplatizerNodeViewModel masterSelected;
        /// <summary>
        /// Used as the command target when UpdateMenu resolves MenuCommands. MenuToolBarCommands
        /// are resolved against this instance instead.
        /// </summary>
        private VjcTemplatizerViewModel callenixTemplatizerViewModel;
        /// <summary>
        /// The WrapParameters last built by SwitchMode. OnSaveCompletion reads its IconResourceKey
        /// and changes its CloseCommand and IsTerminateAfterFailure after a failed save.
        /// </summary>
        private WrapParameters wrapInfo;
        private bool isLoading;
        /// <summary>
        /// Stored as written, but the IsLoadingCatalog getter returns its negation.
        /// </summary>
        private bool isLoadingCatalog;
        private string closeButtonTooltip;
        private bool isLoadingDetail;
        private IWorkspace innerWorkSpace;
        private string loadingInformation = string.Empty;
        private ClientCommand openParticipantCommand;
        /// <summary>
        /// Remembered project, library and genie identifiers of the current or wanted selection.
        /// They are written by SetProjectAndLibrary, SetCurrentProject and GetIncludeRootResult.
        /// OnLoadCatalog uses them to reselect nodes, and SwitchMode uses them when no genie is
        /// selected.
        /// </summary>
        private string includeProject;
        private string library;
        private string genie;
        /// <summary>
        /// Passed to OpenIncludeProject.IsNewInclude by SwitchMode, and reset to false at the start
        /// of every GetIncludeRootResult.
        /// </summary>
        private bool isNewInclude = false;

        /// <summary>
        /// Collection tha provide the Browse Genies.
        /// </summary>
        private TemplatizerCollectionAdapter adapter;

        /// <summary>
        /// Folder Contents.
        /// </summary>
        protected Folder FolderContents;

        private RelayCommand<object> addGenieCommand;
        /// <summary>
        /// When set, SetGenieExecuted reports MessageBoxResult.OK through it after the genie
        /// element command completes.
        /// </summary>
        private readonly IModalDialogFeedback dialog;

        /// <summary>
        /// Represents the list of commands of the menu
        /// </summary>
        private IEnumerable<IContextMenuCommand> menuCommands = new List<IContextMenuCommand>();

        /// <summary>
        /// Represents the list of commands of the menutoolbar
        /// </summary>
        private List<IContextMenuCommand> menuToolBarCommands = new List<IContextMenuCommand>();

        /// <summary>
        /// Flipped only through SwitchMode. A container is built only on the flip to true while
        /// VjcWrapViewModel is null.
        /// </summary>
        private bool isInWrapMode;
        private VjcWrapContainerViewModel callenixWrapViewModel;
        private TemplatizerDetailCollectionViewModel detailCollectionViewModel;
       
        private string facetEditorTitle;

        /// <summary>
        /// The DetailView switching button
        /// </summary>
        private RelayCommand buttonSwitchViewClickCommand;

        private RelayCommand cancelCommand;

        private RelayCommand<object> clearCommand;
        private RelayCommand<object> clearAllCommand;
       

        #endregion

        #region Constructors

        /// <summary>
        /// Instantiate the TemplatizerViewModel for the Wizard.
        /// </summary>
        public TemplatizerViewModel(IViewFrame frame, TemplatizationContext context)            
        {
            // Frame must be assigned before IsLoading is set below, because the IsLoading setter
            // calls UpdateMenu, which reads Frame.DomainObjectService.
            Frame = frame;
            IsForWizard = true;

            callenixTemplatizerViewModel = new VjcTemplatizerViewModel(frame, this);
            // The detail collection is marked for wizard use as well, matching IsForWizard on this
            // instance.
            DetailCollectionViewModel = new TemplatizerDetailCollectionViewModel(frame) { IsForWizard = true };

            // Stays true until GetIncludeRootResult clears it when the root command completes.
            IsLoading = true;

            CommandInvocation command = frame.DomainObjectService.ExecuteCommand(new GetIncludeRoot());

            // The continuation receives the same invocation and no arguments. GetIncludeRootResult
            // only reads invocation.Result.
            command.ProceedWith(() => GetIncludeRootResult(command, null));
            ClearAllCommand = new RelayCommand<object>(ClearAllGenieParameters, CanExecuteClearAll);
            ClearCommand = new RelayCommand<object>(ClearGenieParameters, CanExecuteClear);
        }

        /// <summary>
        /// Constructor of TemplatizerViewModel.
        /// </summary>
        /// <param name="target">Facet Editor</param>
        public TemplatizerViewModel(FacetEditorViewModel target, bool loadRoot)
        {
            // Both child view models share the editor's owner frame, which also becomes Frame
            // below.
            callenixTemplatizerViewModel = new VjcTemplatizerViewModel(target.Owner, this);
            DetailCollectionViewModel = new TemplatizerDetailCollectionViewModel(target.Owner);

            this.Frame = target.Owner;

            // Closing the template is vetoed while templatizer mode is on or a wrap container is
            // extracted. Closed unsubscribes this instance from notifications.
            target.Context.Editor.CanCloseTemplateHandler += this.Editor_CanCloseTemplateHandler;
            target.Context.Editor.Closed += this.Editor_Closed;
            SetFrameContentOwner(Frame);
            this.OwnerFrameViewModel = target;
            // While this flag stays true, Editor_CanCloseTemplateHandler cancels every close
            // request.
            this.OwnerFrameViewModel.IsTemplatizerMode = true;
            // string.Replace is ordinal and case-sensitive, so a title such as "Facet Editor - T1"
            // becomes "Select Genie - T1". A title without that exact phrase is kept unchanged.
            this.FacetEditorTitle = target.TitleBarText.Replace("Facet Editor", "Select Genie");
            this.LoadingInformation = TextResources.ActionLoadingWithEllipsis;
            this.TooltipCloseButton = TextResources.ToolTipClose;
            this.AddGenieCommand = new RelayCommand<object>(this.AddGenie);
            this.WrapConnectionLost = false;
            this.ClearAllCommand = new RelayCommand<object>(this.ClearAllGenieParameters, this.CanExecuteClearAll);
            this.ClearCommand = new RelayCommand<object>(this.ClearGenieParameters, this.CanExecuteClear);
            
            // When loadRoot is false, no root is fetched here. MenuToolBarCommands then stays at
            // its empty initial list until UpdateMenu next runs.
            if (loadRoot)
            {
                // Context is derived from Frame's ContextInfo, so this call has to follow the
                // Frame assignment above.
                Context.Execute(new GetIncludeRoot(), GetIncludeRootResult);

                this.MenuToolBarCommands =
                    Frame.DomainObjectService.GetCommandTriggersCommands(
                            null,
                            this,
                            null,
                            CommandTriggers.Toolbar,
                            true,
                            "Tws.$MainMenu").ToList();


            }

            // Notify reloads the root when a SupervisionIncludeSaved arrives.
            // CloseTemplatizerWindow and Editor_Closed both remove this subscription.
            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Subscribe<SupervisionIncludeSaved>(this);
        }

        private void Editor_CanCloseTemplateHandler(object sender, EventArgs e)
        {
            // The event args are expected to be CancellableEventArgs, because the result of the
            // as-cast is dereferenced directly.
            if (this.OwnerFrameViewModel.IsTemplatizerMode || (this.VjcWrapViewModel != null && this.VjcWrapViewModel.Extracted))
            {
                (e as CancellableEventArgs).Cancel = true;
            }
        }

        #endregion

        #region Properties

        public Size WrapSize { get; set; }

        public bool WrapConnectionLost { get; set; }

        public IWorkspace InnerWorkspace
        {
            get
            {
                // Created on first access and cached. InitializeWrap is the first caller, through
                // InnerWorkspace.FirstOrDefaultWorkArea.
                return innerWorkSpace ?? (innerWorkSpace = Frame.CreateInnerWorkspace("callenixTemplatizerWrapWorkArea"));
            }
        }

        public BaseTemplateEditorContext Context
        {
            // Throws if Frame does not implement IContextProvider. Yields null if its ContextInfo
            // is not a BaseTemplateEditorContext.
            get { return ((IContextProvider)Frame).ContextInfo as BaseTemplateEditorContext; }
        }

        public Content CurrentProject { get; set; }


        public Result InitializeWrap(WrapParameters wrapParameters)
        {
            // The container is placed in the inner workspace's first work area and receives the
            // editor aggregate cast to Entity. The returned Result is always a new, empty one.
            this.VjcWrapViewModel = WrapContainerViewModel.Create<VjcWrapContainerViewModel>(this, wrapParameters, InnerWorkspace.FirstOrDefaultWorkArea, (Entity)Context.Aggregate, Frame);
            this.VjcWrapViewModel.ParentViewModel = this;
            return new Result();
        }

        /// <summary>
        /// Detaches and disposes the container and then toggles the mode. If IsInWrapMode was
        /// already false, SwitchMode flips it to true and, with the container now null, builds a
        /// new one.
        /// </summary>
        public void CloseWrapContainer()
        {
            if (this.VjcWrapViewModel != null)
            {
                this.VjcWrapViewModel.ParentViewModel = null;
                this.VjcWrapViewModel.Dispose();
                this.VjcWrapViewModel = null;
            }

            this.SwitchMode();
        }

        public bool IsInWrapMode
        {
            get
            {
                return this.isInWrapMode;
            }

            set
            {
                if (this.isInWrapMode != value)
                {
                    this.isInWrapMode = value;
                    RaiseViewModelPropertyChanged("IsInWrapMode");
                }
            }
        }

        public VjcWrapContainerViewModel VjcWrapViewModel
        {
            get
            {
                return this.callenixWrapViewModel;
            }

            set
            {
                if (this.callenixWrapViewModel != value)
                {
                    this.callenixWrapViewModel = value;
                    RaiseViewModelPropertyChanged("VjcWrapViewModel");
                }
            }
        }

        /// <summary>
        /// Raises PropertyChanged on every assignment, even when the same adapter is assigned
        /// again.
        /// </summary>
        public TemplatizerCollectionAdapter Adapter
        {
            get { return adapter; }
            set
            {
                adapter = value;
                RaiseViewModelPropertyChanged("Adapter");
            }
        }

        [RaisePropertyChanged]
        public TemplatizerDetailCollectionViewModel DetailCollectionViewModel 
        { 
            get
            {
                return detailCollectionViewModel;
            }
            private set
            {
                if (detailCollectionViewModel != value)
                {
                    detailCollectionViewModel = value;
                    RaiseViewModelPropertyChanged("DetailCollectionViewModel");
                }
            }
        }

        /// <summary>
        /// Gets or sets selected Master.
        /// </summary>
        public TemplatizerNodeViewModel MasterSelected
        {
            get { return masterSelected; }
            // With a node that has a DetailCollection, the setter shows that collection, selects
            // its first genie and records it through SetCurrentProject. Otherwise it only clears
            // the selected genie. In both cases it raises the change and regenerates the menus.
            set
            {
                masterSelected = value;
                if (this.masterSelected != null && this.MasterSelected.DetailCollection != null)
                {
                    this.DetailCollectionViewModel.DetailCollection = masterSelected.DetailCollection;
                    // FirstOrDefault yields null for an empty collection. SetCurrentProject then
                    // leaves the remembered identifiers untouched.
                    this.DetailCollectionViewModel.SelectedGenie = this.DetailCollectionViewModel.DetailCollection.FirstOrDefault();

                    // SetCurrentProject looks up FolderContents, so a node must not be selected
                    // before GetIncludeRootResult has stored a root folder.
                    SetCurrentProject();

                    this.RaiseViewModelPropertyChanged(() => this.DetailCollectionViewModel.SelectedGenie);
                }
                else
                {
                    this.DetailCollectionViewModel.SelectedGenie = null;
                }
 
                RaiseViewModelPropertyChanged("MasterSelected");

                // UpdateMenu disposes and regenerates both command lists on every assignment,
                // including null.
                UpdateMenu();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is loading.
        /// </summary>
        public bool IsLoading
        {
            get { return isLoading; }
            set
            {
                // Only a real change raises PropertyChanged and regenerates the menus, so repeated
                // StartLoading calls cost nothing extra.
                if (isLoading != value)
                {
                    isLoading = value;
                    RaiseViewModelPropertyChanged("IsLoading");
                    UpdateMenu();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is loadingCatalog.
        /// </summary>
        public bool IsLoadingCatalog
        {
            // Inverted: after IsLoadingCatalog = true, the getter returns false.
            get { return !isLoadingCatalog; }
            set
            {
                isLoadingCatalog = value;
                RaiseViewModelPropertyChanged("IsLoadingCatalog");
            }
        }

        /// <summary>
        /// Gets or sets Button Close ToolTip message.
        /// </summary>
        public string TooltipCloseButton
        {
            get { return closeButtonTooltip; }
            set
            {
                closeButtonTooltip = value;
                RaiseViewModelPropertyChanged("TooltipCloseButton");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether detail collection is being loaded.
        /// </summary>
        public bool IsLoadingDetail
        {
            get
            {
                return isLoadingDetail;
            }
            set
            {
                isLoadingDetail = value;
                RaiseViewModelPropertyChanged("IsLoadingDetail");
            }
        }

        /// <summary>
        /// Gets or sets AssociatedTarget.
        /// </summary>
        public BaseTemplate AssociatedTarget { get; set; }

        /// <summary>
        /// Gets or sets ModifiedTarget.
        /// </summary>
        public BaseTemplate ModifiedTarget { get; set; }

        public string LoadingInformation
        {
            get
            {
                return loadingInformation;
            }
            set
            {
                if (loadingInformation != value)
                {
                    loadingInformation = value;
                    RaiseViewModelPropertyChanged("LoadingInformation");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets list of current templatizer commands.
        /// </summary>
        public IEnumerable<IContextMenuCommand> MenuCommands
        {
            get
            {
                return this.menuCommands;
            }

            private set
            {
                this.menuCommands = value;
                this.RaiseViewModelPropertyChanged("MenuCommands");
            }
        }

        /// <summary>
        /// Gets or sets list of current templatizer commands.
        /// </summary>
        public List<IContextMenuCommand> MenuToolBarCommands
        {
            get
            {
                return this.menuToolBarCommands;
            }

            private set
            {
                this.menuToolBarCommands = value;
                this.RaiseViewModelPropertyChanged("MenuToolBarCommands");
            }
        }

        public RelayCommand<object> AddGenieCommand
        {
            get
            {
                return addGenieCommand;
            }

            private set
            {
                addGenieCommand = value;
                RaiseViewModelPropertyChanged("AddGenieCommand");
            }
        }

        public IViewFrame Frame { get; set; }

        [RaisePropertyChanged]
        public string FacetEditorTitle
        {
            get
            {
                return facetEditorTitle;
            }

            set
            {
                if (facetEditorTitle != value)
                {
                    facetEditorTitle = value;
                    RaiseViewModelPropertyChanged("FacetEditorTitle");
                }
            }
        }

        public FacetEditorViewModel OwnerFrameViewModel { get; set; }

        public bool IsForWizard { get; private set; }

        /// <summary>
        /// The DetailView switching button command
        /// </summary>
        public RelayCommand ButtonSwitchViewClickCommand
        {
            get
            {
                if (buttonSwitchViewClickCommand == null)
                {
                    buttonSwitchViewClickCommand = new RelayCommand(ChangeViewOnClick);
                }

                return buttonSwitchViewClickCommand;
            }
        }

        /// <summary>
        /// Followed by the DetailView switching button command
        /// </summary>
        private void ChangeViewOnClick()
        {
            // Flips between icon view and the other detail layout each time the button command
            // runs.
            DetailCollectionViewModel.IsIconView = !DetailCollectionViewModel.IsIconView;
        }

        public RelayCommand CancelCommand
        {
            get
            {
                if (cancelCommand == null)
                {
                    // Created lazily once. Running it only removes the notification subscription.
                    cancelCommand = new RelayCommand(CloseTemplatizerWindow);
                }

                return cancelCommand;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Update the list of Menu/menu toolbar.
        /// </summary>
        public void UpdateMenu()
        {
            // The old commands are disposed before the list is replaced, then MenuCommands is
            // regenerated against callenixTemplatizerViewModel, and finally the toolbar list is
            // regenerated against this instance.
            CleanCommands();
            MenuCommands =
                Frame.DomainObjectService.GetCommandTriggersCommands(
                        null,
                        this.callenixTemplatizerViewModel,
                        null,
                        CommandTriggers.Toolbar,
                        true,
                        "Tws.$MainMenu").ToList();

            DisableShowControlParticipantMenu();
        }

        private void CleanCommands()
        {
            if (MenuCommands != null)
            {
                // Only entries that implement IDisposable are disposed. Other entries are simply
                // dropped.
                foreach (IDisposable dis in MenuCommands.OfType<IDisposable>())
                    dis.Dispose();
                // Setting null raises PropertyChanged, so bindings briefly see no menu before the
                // new list arrives.
                MenuCommands = null;
            }
        }

        public void ShowConnectionLostDialogHandler( WrapVmConnectionLostViewModel viewModel )
        {
            // The icon comes from the frame's named resource. Its Data is null if that resource is
            // not a Geometry.
            System.Windows.Shapes.Path resultImage = new System.Windows.Shapes.Path() { Data = Frame.GetNamedResource( viewModel.IconResourceKey ) as Geometry };
            WrapVmConnectionLostDialog dlg = new WrapVmConnectionLostDialog()
            {
                DataContext = viewModel,
                IconPath = resultImage
            };
            // Any result from the dialog marks the wrap connection as lost. The chosen button is
            // not inspected.
            dlg.ResultFeedback += OnConnectionLostDialogResultAvailable;
            ClientContext.Instance.Host.MessageService.ShowDialogBlockingAll (Frame, dlg);
        }

        private void OnConnectionLostDialogResultAvailable()
        {
            this.WrapConnectionLost = true;
        }


        /// <summary>
        /// Disables the menu and menuToolbar entry for show Control Participant Frame.
        /// </summary>
        private void DisableShowControlParticipantMenu()
        {
            // Builds a fresh toolbar list with the same query the facet-editor constructor uses,
            // replacing whatever list was there before.
            MenuToolBarCommands =
                Frame.DomainObjectService.GetCommandTriggersCommands(
                        null,
                        this,
                        null,
                        CommandTriggers.Toolbar,
                        true,
                        "Tws.$MainMenu").ToList();
        }

        /// <summary>
        /// This method invokes the command to close the templatizer windows (close or cancel the include project work flow). 
        /// </summary>
        public void CloseTemplatizerWindow()
        {
            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Unsubscribe(this);
        }

        /// <summary>
        /// Initialize the library structure with catalog informations.
        /// </summary>
        public virtual void GetIncludeRootResult(CommandInvocation invocation, object[] arg)
        {
            // Runs after the constructors' root fetch and after each SupervisionIncludeSaved
            // notification. If the invocation result is not a ResultObject<Folder>, it only clears
            // the loading state.
            isNewInclude = false;
            IsLoading = false;
            var result = (invocation.Result as ResultObject<Folder>);

            if (result != null)
            {
                FolderContents = result.Result;
                // Captures the current selection before the adapter is rebuilt. For genie G under
                // library L under content P, this yields includeProject P, library L and genie G.
                // With no genie selected, earlier values such as those from SetProjectAndLibrary
                // are kept.
                includeProject = DetailCollectionViewModel.SelectedGenie == null ? includeProject : DetailCollectionViewModel.SelectedGenie.ParentNode.ParentNode.Identifier;
                library = DetailCollectionViewModel.SelectedGenie == null ? library : DetailCollectionViewModel.SelectedGenie.ParentNode.Identifier;
                genie = DetailCollectionViewModel.SelectedGenie == null ? genie : DetailCollectionViewModel.SelectedGenie.Identifier;

                if(!String.IsNullOrEmpty(includeProject))
                {
                    // Null when no content carries the remembered project identifier.
                    CurrentProject = FolderContents.Contents.FirstOrDefault(x => x.Identifier == includeProject);
                }
                
                // The adapter is a bound property, so it is created on the UI dispatcher. The call
                // runs inline when the code is already on that thread.
                DispatchHelper.MarshalIfNeeded(Application.Current.Dispatcher, () =>
                {
                    // The adapter gets a new observable copy of the folder contents.
                    // GetViewModelArguments hands this instance to each generated node, and
                    // CollectionViewModelGenerated then loads that node's catalog.
                    Adapter = new TemplatizerCollectionAdapter(Frame, new System.Collections.ObjectModel.ObservableCollection<Content>(FolderContents.Contents), GetViewModelArguments, CollectionViewModelGenerated);
                });
            }
        }
        
        /// <summary>
        /// Every node generated by the adapter receives this templatizer as its argument, whatever
        /// the sender.
        /// </summary>
        protected object GetViewModelArguments(object sender)
        {
            return this;
        }

        protected virtual void CollectionViewModelGenerated(ObservableViewModelBase sender, ViewModelGeneratedEventArgs e)
        {
            // Senders that are not TemplatizerNodeViewModel are ignored. For node senders, the
            // catalog query's result goes to OnLoadCatalog, with the node captured by the lambda
            // and the query's own arguments unused.
            TemplatizerNodeViewModel nodeViewModel = sender as TemplatizerNodeViewModel;
            if (nodeViewModel != null)
            {
                IsLoading = true;
                LoadingInformation = VjcTemplatizationTexts.LoadingCatalog;

                Context.Query(new GetIncludeCatalog { Content = nodeViewModel.Model as Content }, (Stream stream, object[] arguments) => this.OnLoadCatalog(stream, nodeViewModel));
            }
        }

        public virtual void StartLoading()
        {
            IsLoading = true;
            // StartLoading also switches the close tooltip to the disabled text. StopLoading does
            // not restore it.
            this.TooltipCloseButton = VjcTemplatizationTexts.DisabledButton;
        }

        public virtual void StopLoading()
        {
            IsLoading = false;
        }

        public void UpdateStatus(string status)
        {
            LoadingInformation = status;
        }

        public Content GetContent(string name)
        {
            // Case-insensitive match on Identifier in the adapter's collection. Adapter must
            // already exist. Returns null when nothing matches or the matched model is not a
            // Content.
            var temp = Adapter.Collection.FirstOrDefault(i => string.Compare(i.Identifier, name, StringComparison.OrdinalIgnoreCase) == 0);
            return temp == null ? null : temp.Model as Content;
        }

        [SuppressMessage("PESRules.PESStyleRules", "SE2003:MaxNestedLevel", Justification = "Reviewed. Suppression is OK here.")]
        protected void OnLoadCatalog(Stream stream, TemplatizerNodeViewModel contentViewModel, TemplatizationContext context = null)
        {
            // The node starts collapsed and is expanded again only when one of its genies is
            // preselected below.
            contentViewModel.IsExpanded = false;

            XDocument document = System.Xml.Linq.XDocument.Load(stream);
            // The whole document is read into memory here, so the stream is closed at once and the
            // caller does not dispose it.
            stream.Close();

            if (document.Root != null)
            {
                if (document.Root.Elements("Library").Any())
                {
                    // Libraries are visited in Identifier order, using the default string
                    // comparer. Every Library element needs an Identifier attribute, or the Value
                    // read throws.
                    foreach (XElement library in document.Root.Elements("Library").OrderBy(i => i.Attribute("Identifier").Value))
                    {
                        string libraryName = library.Attribute("Identifier").Value;
                        // Wizard nodes receive the optional context, which is null when the call
                        // comes from CollectionViewModelGenerated.
                        TemplatizerNodeViewModel libraryViewModel = IsForWizard ?
                            new WizardTemplatizerNodeViewModel(contentViewModel, libraryName, Frame, this, context) :
                            new TemplatizerNodeViewModel(contentViewModel, libraryName, Frame, this);

                        DispatchHelper.MarshalIfNeeded(Application.Current.Dispatcher, () =>
                        {
                            contentViewModel.ItemsCollection.Add(libraryViewModel);
                        });

                        // Genie nodes are created lazily during this loop, in Identifier order
                        // within the library.
                        foreach (TemplatizerNodeViewModel genieViewModel in library.Elements("Genie").OrderBy(i => i.Attribute("Identifier").Value).Select(genie => genie.Attribute("Identifier").Value).Select(genieName => IsForWizard ? new WizardTemplatizerNodeViewModel(libraryViewModel, genieName, Frame, context) : new TemplatizerNodeViewModel(libraryViewModel, genieName, Frame)))
                        {
                            TemplatizerNodeViewModel model = genieViewModel;
                            DispatchHelper.MarshalIfNeeded(
                                Application.Current.Dispatcher,
                                () =>
                                {
                                    libraryViewModel.DetailCollection.Add(model);
                                },
                                false);

                            // Following code handle the genie contraint for selecting the appropriete genie with the parameters setup. 
                            Element elem = ModifiedTarget != null && ModifiedTarget.Elements != null ? ModifiedTarget.Elements.FirstOrDefault(x => x.GetType() == typeof(GenieElement)) : null;
                            // Looked up again for each genie. The first GenieElement in
                            // ModifiedTarget's elements wins.
                            if (elem != null)
                            {
                                // The type must hold exactly three parts: content, library and
                                // genie. For "P/L/G" all three are compared. A value like "L/G"
                                // splits into two parts, so that genie is neither selected nor
                                // given GenieParameters.
                                string[] type = ((GenieElement)elem).Type.Split('/');
                                if (type.Count() == 3)
                                {
                                    // All three identifiers must match before the content is
                                    // expanded and the library and genie are selected.
                                    if (model.Identifier == type[2] && libraryViewModel.Identifier == type[1] && contentViewModel.Identifier == type[0])
                                    {
                                        contentViewModel.IsExpanded = true;
                                        libraryViewModel.IsSelected = true;
                                        MasterSelected = libraryViewModel;
                                        model.IsSelected = true;
                                        DetailCollectionViewModel.SelectedGenie = model;

                                        SetCurrentProject();
                                    }

                                    // Marks from the GenieElement go to every genie whose
                                    // identifier equals the third part, whatever its library.
                                    // Other genies get unmarked parameters.
                                    model.GenieParameters = model.Identifier == type[2] 
                                        ? GetPropertyNames(document, libraryName, genieViewModel.Identifier, elem as GenieElement) 
                                        : GetPropertyNames(document, libraryName, genieViewModel.Identifier);
                                }
                            }
                            else
                            {
                                // Fallback when the template has no GenieElement. Selection
                                // happens only inside the remembered project.
                                if (!String.IsNullOrEmpty(this.includeProject) && contentViewModel.Identifier == this.includeProject)
                                {
                                    // An empty remembered library is filled with the first library
                                    // visited. With libraries A and B, A is chosen, and its first
                                    // genie likewise fills an empty remembered genie.
                                    if (String.IsNullOrEmpty(this.library))
                                    {
                                        this.library = libraryViewModel.Identifier;
                                    }

                                    if (libraryViewModel.Identifier == this.library)
                                    {
                                        if (String.IsNullOrEmpty(this.genie))
                                        {
                                            this.genie = model.Identifier;
                                        }

                                        if (model.Identifier == this.genie)
                                        {
                                            contentViewModel.IsExpanded = true;
                                            this.MasterSelected = libraryViewModel;
                                            libraryViewModel.IsSelected = true;
                                            model.IsSelected = true;
                                            DetailCollectionViewModel.SelectedGenie = model;

                                            SetCurrentProject();
                                        }
                                    }
                                } 

                                // Without a GenieElement every genie gets its property list with
                                // no equipment or cluster marks.
                                model.GenieParameters = this.GetPropertyNames(document, libraryName, genieViewModel.Identifier);
                            }
                        }
                    }
                }
                else
                {
                    // A content whose catalog has no libraries can still be selected when it is
                    // the remembered project. MasterSelected then shows its DetailCollection or
                    // clears the selected genie.
                    if (!String.IsNullOrEmpty(this.includeProject) && contentViewModel.Identifier == this.includeProject)
                    {
                        this.MasterSelected = contentViewModel;
                    }
                }
            }

            // Clearing the loading flag also regenerates the menus through the IsLoading setter.
            IsLoading = false;

            if (this.OwnerFrameViewModel != null) 
            {
                // Only the facet-editor path has an owner frame view model, so in the wizard path
                // nothing is made closable here.
                this.OwnerFrameViewModel.Owner.IsClosable = true;
            }
        }

        public ObservableCollection<GenieParameter> GetPropertyNames(XDocument document, string library, string genie, GenieElement genieElement = null)
        {
            // Formats Expression with the invariant culture. The result selects attributes, so
            // XPathEvaluate returns a sequence of XAttribute, which the Cast relies on.
            string path = string.Format(CultureInfo.InvariantCulture, Expression, library, genie);
            IEnumerable ie = (IEnumerable)document.XPathEvaluate(path);
            ObservableCollection<GenieParameter> names = new ObservableCollection<GenieParameter>();
            foreach (XAttribute param in ie.Cast<XAttribute>())
            {
                bool isEquipment = false;
                bool isCluster = false;
                // Each property starts unmarked and copies its marks from the first element
                // parameter whose ParameterIdentifier equals the property name. Example:
                // properties Speed and Tag, with Tag marked as equipment in the element, give
                // Speed (false, false) and Tag (true, false).
                if (genieElement != null && genieElement.GenieParameters != null)
                {
                    var genieParameter = genieElement.GenieParameters.FirstOrDefault(x => x.ParameterIdentifier == param.Value);
                    if (genieParameter != null)
                    {
                        isEquipment = genieParameter.IsMarkedAsEquipment;
                        isCluster = genieParameter.IsMarkedAsCluster;
                    }
                }

                names.Add(new GenieParameter(Frame) { Identifier = param.Value, IsMarkedAsEquipment = isEquipment, IsMarkedAsCluster = isCluster });
            }

            return names;
        }

        /// <summary>
        /// Add a Genie to the current process. 
        /// </summary>
        /// <param name="parameter"> The parameter passed to the AddGenieCommand. </param>
        public void AddGenie(object parameter = null)
        {
            // Nothing happens without a selected genie.
            if (this.DetailCollectionViewModel.SelectedGenie == null)
            {
                return;
            }

            // Check that the current templatization doesn't not contains an genie that to illustrate the asset
            if (((Genie)((DefaultFrameContext)this.Context).Aggregate).Elements.OfType<GenieElement>().FirstOrDefault() != null)
            {
                // If there is such genie, show the message that this replace the current.
                if (this.Context.ShowMessageBlockingAll(
                        VjcTemplatizationTexts.GenieFound, 
                        new MessageDialog { CommandHeader = VjcTemplatizationTexts.ReplaceGenieTitle, AssociatedTargets = new List<object> { this.Context.Editor.Original } }, 
                        System.Windows.MessageBoxButton.YesNo, 
                        MessageBoxImage.Exclamation, 
                        MessageBoxResult.No) == MessageBoxResult.No)
                {
                    // if it is rejected nothing is changed.
                    return;
                }
            }

            // Get the information of the add genie for the set genie element command.
            TemplatizerNodeViewModel selectedGenie = this.DetailCollectionViewModel.SelectedGenie; 
            string genieName = selectedGenie.Identifier;
            string libraryName = selectedGenie.ParentNode.Identifier;
            // The genie node's parent is its library node and its grandparent is the content node.
            // The content is null if that model is not a Content.
            Content content = selectedGenie.ParentNode.ParentNode.Model as Content;
            
            string equipmentParameter = string.Empty;
            string clusterParameter = string.Empty;
            
            // Only the first parameter marked as equipment and the first marked as cluster are
            // sent. An unmarked kind is sent as an empty string.
            GenieParameter markedAsEquipment = this.DetailCollectionViewModel.SelectedGenie.GenieParameters.FirstOrDefault(param => param.IsMarkedAsEquipment);

            GenieParameter markedAsCluster = this.DetailCollectionViewModel.SelectedGenie.GenieParameters.FirstOrDefault(param => param.IsMarkedAsCluster);

            if (markedAsEquipment != null)
            {
                equipmentParameter = markedAsEquipment.Identifier;
            }

            if (markedAsCluster != null)
            {
                clusterParameter = markedAsCluster.Identifier;
            }

            // Make the Command call to set the genie element
            BaseTemplateEditorContext context = (BaseTemplateEditorContext)((IContextProvider)this.Context.Editor.Owner).ContextInfo;
            // The command runs through the context of the editor's owner frame rather than
            // this.Context. SetGenieExecuted is called when it completes.
            SetGenieElement command = new SetGenieElement();
            command.Aggregate = ((DefaultFrameContext)this.Context).Aggregate as BaseTemplate;
            command.Content = content;
            command.Library = libraryName;
            command.Genie = genieName;
            command.EquipmentParameter = equipmentParameter;
            command.ClusterParameter = clusterParameter;

            context.ExecuteExpectedCommand(command, true, true, this.SetGenieExecuted);
        }

        private void SetGenieExecuted(CommandInvocation invocation, object[] e)
        {
            if (this.dialog != null)
            {
                this.dialog.Invoked(MessageBoxResult.OK);
            }

            // Raising the change again makes bindings re-read the selected genie after the element
            // was set.
            this.RaiseViewModelPropertyChanged(() => this.DetailCollectionViewModel.SelectedGenie);
        }
        
        public override void LoadDataContext()
        {
        }

        protected override void OnNotification(NotificationItemBase message)
        {
        }

        protected override void CleanUpmanagedResources()
        {
            // The adapter's event handler is detached before base cleanup, so the adapter can no
            // longer trigger catalog loads on this instance.
            if (Adapter != null)
            {
                Adapter.ViewModelGeneratedEventHandler -= CollectionViewModelGenerated;
            }

            base.CleanUpmanagedResources();
        }

        /// <summary>
        /// Gets a value indicating whether the given data can be handled by this instance..
        /// </summary>
        /// <param name="item"> The contextual help invoke item. </param>
        /// <param name="invokeContext">The invoke context.</param>
        /// <returns> <c>true</c> if the given data can be handled by this instance; otherwise, <c>false</c>.</returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Every help request is accepted, and GetHelpContext always answers with the same
            // fixed topic.
            return true;
        }

        /// <summary>
        /// Create the appropriete help context according to the help item and info respectively.
        /// </summary>
        /// <param name="item"> The contextual help invoke item. </param>
        /// <param name="invokeContext">The invoke context.</param>
        /// <returns> The link topic id. </returns>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {          
            return new HelpContext("GT.SelectGenie");
        }

        public RelayCommand<object> ClearCommand
        {
            get
            {
                return clearCommand;
            }

            private set
            {
                clearCommand = value;
                RaiseViewModelPropertyChanged("ClearCommand");
            }
        }

        public RelayCommand<object> ClearAllCommand
        {
            get
            {
                return clearAllCommand;
            }

            private set
            {
                clearAllCommand = value;
                RaiseViewModelPropertyChanged("ClearAllCommand");
            }
        }

        private bool CanExecuteClearAll(object parameter)
        {
            //Check for the item existence in the collection
            if (this.DetailCollectionViewModel.SelectedGenie != null && this.DetailCollectionViewModel.SelectedGenie.GenieParameters != null)
            {
                foreach (GenieParameter selectedItem in this.DetailCollectionViewModel.SelectedGenie.GenieParameters)
                {
                    if (selectedItem.IsMarkedAsCluster || selectedItem.IsMarkedAsEquipment)
                    {
                        return true;
                    }
                }

                return false;
            }

            return false;
        }

        private bool CanExecuteClear(object parameter)
        {
            // Enabled only when the selected genie's current parameter carries a cluster or
            // equipment mark.
            if (this.DetailCollectionViewModel.SelectedGenie != null && this.DetailCollectionViewModel.SelectedGenie.SelectedGenieParameter != null)
            {
                if (this.DetailCollectionViewModel.SelectedGenie.SelectedGenieParameter.IsMarkedAsCluster || this.DetailCollectionViewModel.SelectedGenie.SelectedGenieParameter.IsMarkedAsEquipment)
                {
                    return true;
                }

                return false;
            }

            return false;
        }

        private void ClearAllGenieParameters(object parameter)
        {
            // Relies on the SelectedGenie and GenieParameters checks made by CanExecuteClearAll.
            // Both marks are cleared on every parameter.
            foreach (GenieParameter selectedItem in this.DetailCollectionViewModel.SelectedGenie.GenieParameters)
            {
                selectedItem.IsMarkedAsCluster = false;
                selectedItem.IsMarkedAsEquipment = false;
            }
        }

        private void ClearGenieParameters(object parameter)
        {
            // Relies on CanExecuteClear for a non-null selected genie. Only the current parameter
            // loses its marks.
            TemplatizerNodeViewModel selectedGenie = this.DetailCollectionViewModel.SelectedGenie;
            if (selectedGenie.SelectedGenieParameter != null)
            {
                selectedGenie.SelectedGenieParameter.IsMarkedAsEquipment = false;
                selectedGenie.SelectedGenieParameter.IsMarkedAsCluster = false;
            }
        }

        public void SwitchMode()
        {
           
                // Leaving wrap mode does not dispose the container. CloseWrapContainer and
                // ResetWrapContainer do that.
                this.IsInWrapMode = !this.IsInWrapMode;

                if (this.IsInWrapMode && this.VjcWrapViewModel == null)
                {
                    WrapParameters wrapParameters = new WrapParameters();

                    // With no selected genie, the remembered project and library are used and
                    // GenieName is empty. Otherwise all three identifiers come from the selected
                    // genie and its parent and grandparent nodes.
                    wrapParameters.OpenCommand = new OpenIncludeProject
                    {
                        Aggregate = (Entity)Context.Aggregate,
                        Identifier = DetailCollectionViewModel.SelectedGenie == null ? includeProject : DetailCollectionViewModel.SelectedGenie.ParentNode.ParentNode.Identifier,
                        LibraryName = DetailCollectionViewModel.SelectedGenie == null ? library : DetailCollectionViewModel.SelectedGenie.ParentNode.Identifier,
                        GenieName = DetailCollectionViewModel.SelectedGenie == null ? string.Empty : DetailCollectionViewModel.SelectedGenie.Identifier,
                        IsNewInclude = isNewInclude
                    };

                    // Save and close target the same project identifier as the open command.
                    wrapParameters.SaveCommand = new SaveIncludeProject
                    {
                        Aggregate = (Entity)Context.Aggregate,
                        Identifier = DetailCollectionViewModel.SelectedGenie == null ? includeProject : DetailCollectionViewModel.SelectedGenie.ParentNode.ParentNode.Identifier 
                    };

                    wrapParameters.CloseCommand = new CloseIncludeProject
                    {
                        Aggregate = (Entity)Context.Aggregate,
                        Identifier = DetailCollectionViewModel.SelectedGenie == null ? includeProject : DetailCollectionViewModel.SelectedGenie.ParentNode.ParentNode.Identifier 
                    };

                    // OwnerFrameViewModel is read here and for the title below, so building the
                    // container needs it to be set.
                    wrapParameters.IsDirtyQuery = new IsTemplatizationContentModified
                    {
                        Target = OwnerFrameViewModel.Aggregate
                    };

                    wrapParameters.Title = OwnerFrameViewModel.Title;
                    wrapParameters.Identifier = GetFacetEditorFrameTitle;
                    wrapParameters.IconResourceKey = Frame.IconResourceKey;

                    InitializeWrap(wrapParameters);
                  
                    // Stored so OnSaveCompletion can read and change the parameters after a save.
                    wrapInfo = wrapParameters;
                }
        }

        public string GetFacetEditorFrameTitle
        {
            get
            {
                // Example: with aggregate identifier T1 and version 3, this gives the
                // global-template text, then " : 'T1 (3)' ", then the select-elements text.
                return string.Format(CultureInfo.InvariantCulture, "{0} : '{1} ({2})' {3}", VjcTemplatizationTexts.GlobalTemplate, OwnerFrameViewModel.Aggregate.Identifier, OwnerFrameViewModel.Original.Version, VjcTemplatizationTexts.SelectElementsTitle);
            }
        }

        private void OnSaveCompletion(Result result)
        {
            // A result without a Fault is ignored. On a fault, the error is shown on the UI thread
            // and waited for, then the stored parameters lose their CloseCommand and are marked to
            // terminate after failure. SelectedGenie and wrapInfo must both be set.
            if (result.Fault != null)
            {
                string caption = String.Format(CultureInfo.InvariantCulture, TextResources.SaveRefinementOf, this.DetailCollectionViewModel.SelectedGenie.Identifier);

                Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(Frame, VjcTemplatizationTexts.ErrorOnSaveRefinement, result.Fault.Message, caption, this.wrapInfo.IconResourceKey, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.None, true);
                    }));

                this.wrapInfo.CloseCommand = null;
                this.wrapInfo.IsTerminateAfterFailure = true;
            }
        }

        public void SetProjectAndLibrary(string projectName, string libraryName, string genieName, bool isNewIncludeProject = false, bool isNewGenie = false)
        {
            // The stored identifiers steer the next OnLoadCatalog reselection and SwitchMode,
            // unless a later GetIncludeRootResult overwrites them from a selected genie.
            this.includeProject = projectName;
            this.library = libraryName;
            this.genie = genieName;
            this.isNewInclude = isNewIncludeProject;
            // With isNewGenie, SwitchMode is called at once. It builds a wrap container with these
            // identifiers when wrap mode was off and no container exists.
            if (isNewGenie)
            {
                this.SwitchMode();
            }
        }

        public override void Notify(NotificationItemBase message)
        {
            // A saved include causes a full root reload, which rebuilds the adapter and, through
            // OnLoadCatalog, reselects the remembered genie. Other messages go to the base class.
            if (message is SupervisionIncludeSaved)
            {
                this.Context.Execute(new GetIncludeRoot(), this.GetIncludeRootResult);
            }
            else
            {
                base.Notify(message);
            }
        }

        private void SetCurrentProject()
        {
            // Without a selected genie the remembered identifiers stay as they are. FolderContents
            // must already be loaded for the project lookup.
            if (this.DetailCollectionViewModel.SelectedGenie != null)
            {
                includeProject = DetailCollectionViewModel.SelectedGenie.ParentNode.ParentNode.Identifier;
                library = DetailCollectionViewModel.SelectedGenie.ParentNode.Identifier;
                genie = DetailCollectionViewModel.SelectedGenie.Identifier;

                CurrentProject = FolderContents.Contents.FirstOrDefault(x => x.Identifier == includeProject);
            }
        }

        private void Editor_Closed(object sender, EventArgs e)
        {
            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Unsubscribe(this);
        }

        private void ResetWrapContainer()
        {
            // Once the container is cleared, flipping an active wrap mode off cannot rebuild it,
            // because SwitchMode builds only when entering wrap mode.
            if (this.VjcWrapViewModel != null)
            {
                this.VjcWrapViewModel.ParentViewModel = null;
                this.VjcWrapViewModel.Dispose();
                this.VjcWrapViewModel = null;
            }

            if (this.IsInWrapMode)
            {
                this.SwitchMode();
            }
        }
        #endregion
    }
}
