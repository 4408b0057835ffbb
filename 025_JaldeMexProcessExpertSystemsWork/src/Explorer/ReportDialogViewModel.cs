/*
 * Drives a three-page report wizard whose current page is SelectedTabIndex: 0 holds the report
 * settings, 1 holds the four domain check boxes (application, project, topology, global template),
 * and 2 holds explorer trees where the user picks root items. The Generate/Next command moves
 * forward page by page. Leaving page 1 queues a FetchReportData command that builds the trees for
 * checked domains on worker threads. On page 2 it runs GenerateReport, which gathers one reply per
 * tree, uploads the logo and executes the GenerateReport command. While that command runs,
 * feedback requests can ask the user for a save path; on success the result files are downloaded
 * and their folder is opened. When the invocation completes, the lock on the model is released and
 * the parent's dialog view model is disposed. Button state, tooltips and visibility are all
 * recomputed through EnableDisableControls whenever the page changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Reporting;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.Systems.Commands;
using JaldeMex.ProcessExpert.Systems.Feedback;
using JaldeMex.ProcessExpert.Systems.ReportGeneration;
using JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.ViewModels.Reporting.Project;
using JaldeMex.ProcessExpert.SystemsWorkArea.Source.Resources;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Utilities.MVVM;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer
{
    using Application = System.Windows.Application;

    /// <summary>
    /// ViewModel class for the report generation dialog
    /// </summary>
    public class ReportDialogViewModel : InteractiveViewModelBase, IContextualHelpProvider
    {
        #region Private Members

        /// <summary>
        /// Tooltip for the Next/Generate button: the code sets it to an empty string whenever that
        /// button is enabled and to an explanatory resource text whenever it is disabled.
        /// </summary>
        private string nextTooltip;
        /// <summary>
        /// Filled once in the constructor from a resource text; nothing else in this class changes
        /// it.
        /// </summary>
        private string lockMessage;
        /// <summary>
        /// Enabled state of the Next/Generate button and of the Cancel button, recomputed per page
        /// by EnableDisableControls and by the selection handlers.
        /// </summary>
        private bool enableOkButton;
        private bool enableCancelButton;
        /// <summary>
        /// Button caption: LabelNext on pages 0 and 1, LabelGenerate on page 2.
        /// </summary>
        private string buttonOkContent;
        /// <summary>
        /// The Reload button is visible only on page 0 and the Previous button only on pages 1 and
        /// 2.
        /// </summary>
        private Visibility buttonReloadVisibility;
        private Visibility buttonPreviousVisibility;
        /// <summary>
        /// Set to false in the constructor and never changed here.
        /// </summary>
        private bool showTabHeaders;
        /// <summary>
        /// Holds the cover-page settings (report path, logo, customer, page layout); it is created
        /// in the constructor and read when the report is built.
        /// </summary>
        private ReportSettingsViewModel reportSettings;
        /// <summary>
        /// Set to true when a cancel is confirmed and when report generation starts, and set to
        /// false when the user declines to cancel.
        /// </summary>
        private bool close;
        /// <summary>
        /// Current wizard page: 0 is settings, 1 is domain selection, 2 is explorer selection;
        /// other values match no branch in the page logic.
        /// </summary>
        private int selectedTabIndex;
        /// <summary>
        /// Domain check boxes from page 1; all start checked and decide which trees are fetched and
        /// which replies go into the report.
        /// </summary>
        private bool isAppExplorerTabChecked;
        private bool isProjExplorerTabChecked;
        private bool isTopoExplorerTabChecked;
        private bool isGlobalTemplateTabChecked;
        /// <summary>
        /// Which explorer tab is shown on page 2; ActivateExplorerTab sets exactly one of these
        /// when at least one domain is checked.
        /// </summary>
        private bool isAppExplorerTabActive;
        private bool isProjExplorerTabActive;
        private bool isTopoExplorerTabActive;
        private bool isGlobalTemplateTabActive;
        /// <summary>
        /// True once the tree for that domain has been built from a FetchReportData result, so a
        /// later visit to page 2 does not request it again.
        /// </summary>
        private bool isAppExplorerTabLoaded;
        private bool isProjExplorerTabLoaded;
        private bool isTopoExplorerTabLoaded;
        private bool isGlobalTemplateTabLoaded;

        /// <summary>
        /// Backing fields for lazily created commands; each getter below creates its command on
        /// first read and then returns the cached instance.
        /// </summary>
        private RelayCommand<CancellableRoutedEventArgs> closingCommand;
        private RelayCommand cancelCommand;
        private RelayCommand generatecommand;
        private RelayCommand previousCommand;
        private RelayCommand selectExplorerCommand;

        #endregion

        #region Public Members

        /// <summary>
        /// Gets or sets the next tooltip.
        /// </summary>
        [RaisePropertyChanged]
        public string NextTooltip
        {
            get
            {
                return this.nextTooltip;
            }

            set
            {
                // Only a real change stores the value and raises the notification, so the many
                // repeated assignments of the same tooltip make no extra UI updates.
                if (this.nextTooltip != value)
                {
                    this.nextTooltip = value;
                    this.RaiseViewModelPropertyChanged(() => this.NextTooltip);
                }
            }
        }

        /// <summary>
        /// Plain flag with no change notification. It is set to true just before the GenerateReport
        /// command is executed and back to false when that invocation completes. DialogClosing
        /// reads it to decide whether it must release the lock and dispose itself.
        /// </summary>
        public bool IsReportGenerationInProgress { get; set; }

        /// <summary>
        /// Get or Sets Lock Message
        /// </summary>
        [RaisePropertyChanged]
        public string LockMessage
        {
            get
            {
                return this.lockMessage;
            }

            set
            {
                if (this.lockMessage != value)
                {
                    this.lockMessage = value;
                    this.RaiseViewModelPropertyChanged(() => LockMessage);
                }
            }
        }

        /// <summary>
        /// Bound state of the Next/Generate button; the setter raises a notification only when the
        /// value differs.
        /// </summary>
        [RaisePropertyChanged]
        public bool EnableOkButton
        {
            get
            {
                return this.enableOkButton;
            }

            set
            {
                if (enableOkButton != value)
                {
                    enableOkButton = value;
                    this.RaiseViewModelPropertyChanged(() => EnableOkButton);
                }
            }
        }

        /// <summary>
        /// Every page branch of EnableDisableControls sets this to true.
        /// </summary>
        [RaisePropertyChanged]
        public bool EnableCancelButton
        {
            get
            {
                return this.enableCancelButton;
            }

            set
            {
                if (enableCancelButton != value)
                {
                    enableCancelButton = value;
                    this.RaiseViewModelPropertyChanged(() => EnableCancelButton);
                }
            }
        }

        /// <summary>
        /// Caption text for the Next/Generate button, switched by page in EnableDisableControls.
        /// </summary>
        [RaisePropertyChanged]
        public string ButtonOkContent
        {
            get
            {
                return this.buttonOkContent;
            }

            set
            {
                if (this.buttonOkContent != value)
                {
                    this.buttonOkContent = value;
                    this.RaiseViewModelPropertyChanged(() => ButtonOkContent);
                }
            }
        }

        /// <summary>
        /// Shown only on the settings page (index 0).
        /// </summary>
        [RaisePropertyChanged]
        public Visibility ButtonReloadVisibility
        {
            get
            {
                return this.buttonReloadVisibility;
            }

            set
            {
                if (this.buttonReloadVisibility != value)
                {
                    this.buttonReloadVisibility = value;
                    this.RaiseViewModelPropertyChanged(() => ButtonReloadVisibility);
                }
            }
        }

        /// <summary>
        /// Collapsed on page 0 because HandlePreviousButtonClick has no earlier page to go back to
        /// from there.
        /// </summary>
        [RaisePropertyChanged]
        public Visibility ButtonPreviousVisibility
        {
            get
            {
                return this.buttonPreviousVisibility;
            }

            set
            {
                if (this.buttonPreviousVisibility != value)
                {
                    this.buttonPreviousVisibility = value;
                    this.RaiseViewModelPropertyChanged(() => ButtonPreviousVisibility);
                }
            }
        }

        /// <summary>
        /// Notified when changed; this class only ever assigns false.
        /// </summary>
        [RaisePropertyChanged]
        public bool ShowTabHeaders
        {
            get
            {
                return this.showTabHeaders;
            }

            set
            {
                if (this.showTabHeaders != value)
                {
                    this.showTabHeaders = value;
                    this.RaiseViewModelPropertyChanged(() => ShowTabHeaders);
                }
            }
        }

        /// <summary>
        /// The constructor subscribes to this object's OnEnableOkButton, so its validation result
        /// drives the button on the settings page.
        /// </summary>
        [RaisePropertyChanged]
        public ReportSettingsViewModel ReportSettings
        {
            get
            {
                return this.reportSettings;
            }

            set
            {
                if (this.reportSettings != value)
                {
                    this.reportSettings = value;
                    this.RaiseViewModelPropertyChanged(() => ReportSettings);
                }
            }
        }

        /// <summary>
        /// Raising this property is how the view model asks the dialog to close; it is marshalled
        /// to the dispatcher wherever the code sets it.
        /// </summary>
        [RaisePropertyChanged]
        public bool Close
        {
            get
            {
                return this.close;
            }

            set
            {
                if (this.close != value)
                {
                    this.close = value;
                    this.RaiseViewModelPropertyChanged(() => Close);
                }
            }
        }

        /// <summary>
        /// Gets or sets the index of the tab those is selected in Setting windows 
        /// </summary>
        public int SelectedTabIndex
        {
            // Returns the page index that every command and help lookup branches on.
            get
            {
                return this.selectedTabIndex;
            }

            set
            {
                // Unlike the other setters, this one always raises the notification, even when the
                // same index is assigned again.
                this.selectedTabIndex = value;
                this.RaiseViewModelPropertyChanged(() => this.SelectedTabIndex);
                // Each page change recomputes button enablement, captions and visibility, so any
                // code that moves between pages gets consistent button state without extra calls.
                this.EnableDisableControls();
            }
        }

        /// <summary>
        /// The owning system view model; it supplies the identifier used in message titles, the
        /// model namespace used as the system name, and the reference to this dialog that is
        /// disposed and cleared when work ends.
        /// </summary>
        public PeSystemViewModel ParentViewModel { get; set; }

        /// <summary>
        /// Set from the application check box on page 1. GenerateReport and LoadExplorerDataContext
        /// read it to include or skip the application domain.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsAppExplorerTabChecked
        {
            get
            {
                return this.isAppExplorerTabChecked;
            }

            set
            {
                if (this.isAppExplorerTabChecked != value)
                {
                    this.isAppExplorerTabChecked = value;
                    this.RaiseViewModelPropertyChanged(() => IsAppExplorerTabChecked);
                }
            }
        }

        /// <summary>
        /// Project domain check box; when it is checked, either the control or the supervision
        /// project root being selected can enable Generate.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsProjExplorerTabChecked
        {
            get
            {
                return this.isProjExplorerTabChecked;
            }

            set
            {
                if (this.isProjExplorerTabChecked != value)
                {
                    this.isProjExplorerTabChecked = value;
                    this.RaiseViewModelPropertyChanged(() => IsProjExplorerTabChecked);
                }
            }
        }

        /// <summary>
        /// Topology domain check box; its tree comes from FetchReportData's topology catalog.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsTopoExplorerTabChecked
        {
            get
            {
                return this.isTopoExplorerTabChecked;
            }

            set
            {
                if (this.isTopoExplorerTabChecked != value)
                {
                    this.isTopoExplorerTabChecked = value;
                    this.RaiseViewModelPropertyChanged(() => IsTopoExplorerTabChecked);
                }
            }
        }

        /// <summary>
        /// Global template domain check box; its tree comes from FetchReportData's template
        /// catalog.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsGlobalTemplateTabChecked
        {
            get
            {
                return this.isGlobalTemplateTabChecked;
            }

            set
            {
                if (this.isGlobalTemplateTabChecked != value)
                {
                    this.isGlobalTemplateTabChecked = value;
                    this.RaiseViewModelPropertyChanged(() => IsGlobalTemplateTabChecked);
                }
            }
        }

        /// <summary>
        /// Active-tab flags are set together so that the first checked domain, in the order
        /// application, project, topology, global template, becomes the visible tab.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsAppExplorerTabActive
        {
            get
            {
                return this.isAppExplorerTabActive;
            }

            set
            {
                if (this.isAppExplorerTabActive != value)
                {
                    this.isAppExplorerTabActive = value;
                    this.RaiseViewModelPropertyChanged(() => IsAppExplorerTabActive);
                }
            }
        }

        [RaisePropertyChanged]
        public bool IsProjExplorerTabActive
        {
            get
            {
                return this.isProjExplorerTabActive;
            }

            set
            {
                if (this.isProjExplorerTabActive != value)
                {
                    this.isProjExplorerTabActive = value;
                    this.RaiseViewModelPropertyChanged(() => IsProjExplorerTabActive);
                }
            }
        }

        [RaisePropertyChanged]
        public bool IsTopoExplorerTabActive
        {
            get
            {
                return this.isTopoExplorerTabActive;
            }

            set
            {
                if (this.isTopoExplorerTabActive != value)
                {
                    this.isTopoExplorerTabActive = value;
                    this.RaiseViewModelPropertyChanged(() => IsTopoExplorerTabActive);
                }
            }
        }

        [RaisePropertyChanged]
        public bool IsGlobalTemplateTabActive
        {
            get
            {
                return this.isGlobalTemplateTabActive;
            }

            set
            {
                if (this.isGlobalTemplateTabActive != value)
                {
                    this.isGlobalTemplateTabActive = value;
                    this.RaiseViewModelPropertyChanged(() => IsGlobalTemplateTabActive);
                }
            }
        }

        /// <summary>
        /// Loaded flags are set from thread-pool tasks in LoadExplorerDataContext after the
        /// matching tree has been initialized.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsAppExplorerTabLoaded
        {
            get
            {
                return this.isAppExplorerTabLoaded;
            }

            set
            {
                if (this.isAppExplorerTabLoaded != value)
                {
                    this.isAppExplorerTabLoaded = value;
                    this.RaiseViewModelPropertyChanged(() => IsAppExplorerTabLoaded);
                }
            }
        }

        [RaisePropertyChanged]
        public bool IsProjExplorerTabLoaded
        {
            get
            {
                return this.isProjExplorerTabLoaded;
            }

            set
            {
                if (this.isProjExplorerTabLoaded != value)
                {
                    this.isProjExplorerTabLoaded = value;
                    this.RaiseViewModelPropertyChanged(() => IsProjExplorerTabLoaded);
                }
            }
        }

        [RaisePropertyChanged]
        public bool IsTopoExplorerTabLoaded
        {
            get
            {
                return this.isTopoExplorerTabLoaded;
            }

            set
            {
                if (this.isTopoExplorerTabLoaded != value)
                {
                    this.isTopoExplorerTabLoaded = value;
                    this.RaiseViewModelPropertyChanged(() => IsTopoExplorerTabLoaded);
                }
            }
        }

        [RaisePropertyChanged]
        public bool IsGlobalTemplateTabLoaded
        {
            get
            {
                return this.isGlobalTemplateTabLoaded;
            }

            set
            {
                if (this.isGlobalTemplateTabLoaded != value)
                {
                    this.isGlobalTemplateTabLoaded = value;
                    this.RaiseViewModelPropertyChanged(() => IsGlobalTemplateTabLoaded);
                }
            }
        }

        /// <summary>
        /// Gets the OnClosing Command </summary>
        public ICommand DialogClosingCommand
        {
            get
            {
                // Created on first read and cached, so every binding gets the same command
                // instance; it routes the dialog's closing event to DialogClosing.
                this.closingCommand = closingCommand ?? new RelayCommand<CancellableRoutedEventArgs>(this.DialogClosing);
                return this.closingCommand;
            }
        }

        /// <summary>
        /// Gets the command to launch handle cancel button click .
        /// </summary>
        public RelayCommand CancelCommand
        {
            get
            {
                // Lazily created command for the Cancel button, which asks for confirmation before
                // closing.
                this.cancelCommand = cancelCommand ?? new RelayCommand(HandleCancelButtonClick);
                return this.cancelCommand;
            }
        }

        /// <summary>
        /// Command behind the Next/Generate button; HandleGenerateButtonClick decides from the
        /// current page whether to advance, fetch data or generate.
        /// </summary>
        public RelayCommand GenerateCommand
        {
            get
            {
                this.generatecommand = generatecommand ?? new RelayCommand(HandleGenerateButtonClick);
                return this.generatecommand;
            }
        }

        /// <summary>
        /// Command behind the Previous button; it steps the page index back by one from page 1 or
        /// 2.
        /// </summary>
        public RelayCommand PreviousCommand
        {
            get
            {
                this.previousCommand = previousCommand ?? new RelayCommand(HandlePreviousButtonClick);
                return this.previousCommand;
            }
        }

        /// <summary>
        /// Bound to the domain check boxes so that every change re-runs the page 1 rule that needs
        /// at least one domain checked.
        /// </summary>
        public RelayCommand SelectExplorerCommand
        {
            get
            {
                this.selectExplorerCommand = selectExplorerCommand ?? new RelayCommand(HandleExplorerSelectionChanged);
                return this.selectExplorerCommand;
            }
        }
        #endregion Commands

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the class 
        /// </summary>
        /// <param name="viewModel"></param>
        public ReportDialogViewModel(PeSystemViewModel viewModel)
            : base(viewModel.Model, viewModel.Frame)
        {
            // Stored first because ReportSettingsViewModel and the later report steps rely on the
            // parent's model and identifier.
            ParentViewModel = viewModel;
            ShowTabHeaders = false;
            ReportSettings = new ReportSettingsViewModel(viewModel);
            // Settings validation now drives the button: a valid state clears the tooltip, and an
            // invalid state shows ValidDataTooltip.
            ReportSettings.OnEnableOkButton += ReportSettings_OnEnableOkButton;
            // Runs while SelectedTabIndex still has its default 0, so the button starts enabled
            // with the Next caption, Previous collapsed and Reload visible; none of the domain
            // flags below are read on that page.
            EnableDisableControls();

            // Every domain starts checked, so by default the fetch and the report include all
            // four.
            IsAppExplorerTabChecked = true;
            IsProjExplorerTabChecked = true;
            IsTopoExplorerTabChecked = true;
            IsGlobalTemplateTabChecked = true;

            // Matches what ActivateExplorerTab yields when all domains are checked: the
            // application tab is active and the others are not.
            IsAppExplorerTabActive = true;
            IsProjExplorerTabActive = false;
            IsTopoExplorerTabActive = false;
            IsGlobalTemplateTabActive = false;

            // Nothing is loaded yet, so the first move from page 1 to page 2 always queues a
            // FetchReportData request.
            IsAppExplorerTabLoaded = false;
            IsProjExplorerTabLoaded = false;
            IsTopoExplorerTabLoaded = false;
            IsGlobalTemplateTabLoaded = false;

            this.LockMessage = SystemsTextResources.LockMessage;
            // Nothing is running yet, so closing the dialog now releases the lock and disposes it
            // directly.
            this.IsReportGenerationInProgress = false;
        }
        #endregion

        #region ExplorerData
        /// <summary>
        /// Tree view model for the application domain, built by InitializeApplicationTree and read
        /// when collecting the application reply.
        /// </summary>
        private ApplicationViewModel _appViewModel;
        [RaisePropertyChanged]
        public ApplicationViewModel ApplicationViewModel
        {
            get
            {
                return this._appViewModel;
            }

            set
            {
                if (this._appViewModel != value)
                {
                    this._appViewModel = value;
                    this.RaiseViewModelPropertyChanged(() => this.ApplicationViewModel);
                }
            }
        }

        /// <summary>
        /// A null items argument leaves the current ApplicationViewModel as it was (initially
        /// null). When it is called from LoadExplorerDataContext, it runs on a thread-pool thread.
        /// </summary>
        public void InitializeApplicationTree(ApplicationReportItems items)
        {
            if (items != null)
            {
                this.ApplicationViewModel = new ApplicationViewModel(this.Frame, items);
                // Each root selection change in the tree re-runs the page 2 rule that decides
                // whether Generate is enabled.
                this.ApplicationViewModel.OnRootNodeSelectionChanged += Explorer_OnEnableOkButton;
            }
        }

        private ProjectViewModel _projViewModel;
        [RaisePropertyChanged]
        public ProjectViewModel ProjectViewModel
        {
            get
            {
                return this._projViewModel;
            }

            set
            {
                if (this._projViewModel != value)
                {
                    this._projViewModel = value;
                    this.RaiseViewModelPropertyChanged(() => this.ProjectViewModel);
                }
            }
        }

        /// <summary>
        /// Same pattern as the application tree. The project view model exposes separate control
        /// and supervision root selections, and either one can enable Generate.
        /// </summary>
        public void InitializeProjectTree(ProjectReportItems items)
        {
            if (items != null)
            {
                this.ProjectViewModel = new ProjectViewModel(Frame, items);
                this.ProjectViewModel.OnRootNodeSelectionChanged += Explorer_OnEnableOkButton;
            }
        }

        private CatalogViewModel _catalogViewModel;
        [RaisePropertyChanged]
        public CatalogViewModel CatalogViewModel
        {
            get
            {
                return this._catalogViewModel;
            }

            set
            {
                if (this._catalogViewModel != value)
                {
                    this._catalogViewModel = value;
                    this.RaiseViewModelPropertyChanged(() => this.CatalogViewModel);
                }
            }
        }

        /// <summary>
        /// Builds the global template tree from the template catalog XML; a null element leaves the
        /// existing view model unchanged.
        /// </summary>
        public void InitializeGlobalTemplateTree(System.Xml.Linq.XElement Catalog)
        {
            if (Catalog != null)
            {
                this.CatalogViewModel = new CatalogViewModel(this.Frame, Catalog);
                this.CatalogViewModel.OnRootNodeSelectionChanged += Explorer_OnEnableOkButton;
            }
        }

        /// <summary>
        /// Holds the Topology namespace's CatalogViewModel, a different type from the global
        /// template CatalogViewModel held in _catalogViewModel, despite the similar field name.
        /// </summary>
        JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Topology.CatalogViewModel catalogViewModel;
        [RaisePropertyChanged]
        public JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Topology.CatalogViewModel TopologyViewModel
        {
            get
            {
                return this.catalogViewModel;
            }

            set
            {
                if (this.catalogViewModel != value)
                {
                    this.catalogViewModel = value;
                    this.RaiseViewModelPropertyChanged(() => this.TopologyViewModel);
                }
            }
        }

        /// <summary>
        /// Builds the topology tree from the topology catalog XML and hooks its root selection into
        /// the Generate button rule.
        /// </summary>
        public void InitializeTopologyTree(System.Xml.Linq.XElement Catalog)
        {
            if (Catalog != null)
            {
                this.TopologyViewModel = new JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Topology.CatalogViewModel(this.Frame, Catalog);
                this.TopologyViewModel.OnRootNodeSelectionChanged += Explorer_OnEnableOkButton;
            }
        }

        /// <summary>
        /// Picks the first checked domain in a fixed priority order and makes its tab the only
        /// active one. For example, with application and project unchecked and topology checked,
        /// only IsTopoExplorerTabActive becomes true. If nothing is checked, no branch matches and
        /// the active flags keep their previous values.
        /// </summary>
        private void ActivateExplorerTab()
        {
            if (IsAppExplorerTabChecked)
            {
                IsAppExplorerTabActive = true;
                IsProjExplorerTabActive = false;
                IsTopoExplorerTabActive = false;
                IsGlobalTemplateTabActive = false;
            }
            else if (!IsAppExplorerTabChecked && IsProjExplorerTabChecked)
            {
                IsAppExplorerTabActive = false;
                IsProjExplorerTabActive = true;
                IsTopoExplorerTabActive = false;
                IsGlobalTemplateTabActive = false;
            }
            else if (!IsAppExplorerTabChecked && !IsProjExplorerTabChecked && IsTopoExplorerTabChecked)
            {
                IsAppExplorerTabActive = false;
                IsProjExplorerTabActive = false;
                IsTopoExplorerTabActive = true;
                IsGlobalTemplateTabActive = false;
            }
            else if (!IsAppExplorerTabChecked && !IsProjExplorerTabChecked && !IsTopoExplorerTabChecked && IsGlobalTemplateTabChecked)
            {
                IsAppExplorerTabActive = false;
                IsProjExplorerTabActive = false;
                IsTopoExplorerTabActive = false;
                IsGlobalTemplateTabActive = true;
            }
        }

        /// <summary>
        /// Checks only whether the report file already exists. If it does, it asks a Yes/No
        /// question with No as the default, and any answer other than Yes returns false. If the
        /// file is absent, it returns true without asking.
        /// </summary>
        private bool IsFileAndDirectoryPathValid()
        {
            string dialogTitle = string.Format(CultureInfo.CurrentCulture, SystemsTextResources.ReportGeneration);
            if (File.Exists(ReportSettings.ReportPath))
            {
                if (ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(null,
                    string.Format(CultureInfo.CurrentCulture, CommonResources.Resources.TextResources.FileAlreadyExists,
                        ReportSettings.ReportPath), dialogTitle, "IxRpxRtsxDocument",
                    MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) != MessageBoxResult.Yes)
                {
                    return false;
                }
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Runs from page 2. It confirms overwriting, gathers the per-domain replies in parallel
        /// and adds the cover details. It then marks the parent busy, closes the dialog and
        /// executes GenerateReport with subscriptions for feedback, faults, results and completion.
        /// </summary>
        private void GenerateReport()
        {
            // Declining to overwrite an existing file stops here, and the dialog stays open on
            // page 2.
            if (IsFileAndDirectoryPathValid() == false)
            {
                return;
            }

            // Message title, for example "<identifier>: <GenerateReport text>", reused by every
            // result and failure message below.
            string title = string.Format(CultureInfo.CurrentCulture, "{0}: {1}",
                ParentViewModel.Identifier, SystemsTextResources.GenerateReport);

            // Shown before any work starts, and it blocks until the user presses OK.
            ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(null,
                string.Format(CultureInfo.CurrentCulture,
                SystemsTextResources.SaveFileDialogMessage), title, "IxRpxRtsxDocument",
                MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK);

            // When no domain is checked, nothing is generated after the message above, and the
            // dialog remains open.
            if (IsAppExplorerTabChecked || IsProjExplorerTabChecked || IsTopoExplorerTabChecked || IsGlobalTemplateTabChecked)
            {
                // One reply object is shared by the four tasks, and each task writes only its own
                // property of it.
                ReportFeedbackReply reply = new ReportFeedbackReply();
                var task1 = Task.Run(() =>
                {
                    // A domain that is unchecked, or whose tree was never built, leaves its reply
                    // property unset.
                    if (IsAppExplorerTabChecked && ApplicationViewModel != null)
                    {
                        reply.ApplicationReply = ApplicationViewModel.GetApplicationReply();
                    }
                });

                var task2 = Task.Run(() =>
                {
                    if (IsProjExplorerTabChecked && ProjectViewModel != null)
                    {
                        reply.ProjectReply = ProjectViewModel.GetProjectReply();
                    }
                });

                var task3 = Task.Run(() =>
                {
                    if (IsTopoExplorerTabChecked && TopologyViewModel != null)
                    {
                        reply.TopologyReply = TopologyViewModel.GetTopologyReply();
                    }
                });

                var task4 = Task.Run(() =>
                {
                    if (IsGlobalTemplateTabChecked && CatalogViewModel != null)
                    {
                        reply.CatalogReply = CatalogViewModel.GetCatalogReply();
                    }
                });

                // Blocks the calling thread until all four collectors finish; an exception thrown
                // in any of them surfaces here as an AggregateException.
                Task.WaitAll(task1, task2, task3, task4);

                // This step also uploads the logo file, so the upload finishes before the command
                // is sent.
                reply.SystemReportDetails = FillSystemReportDetails();

                // Set before Close so that DialogClosing, when the dialog closes, leaves the lock
                // release and disposal to the OnInvocationCompleted handler below.
                this.IsReportGenerationInProgress = true;
                // Invoke runs synchronously on the UI thread, so the parent's busy indicator and
                // the close request take effect before the command is executed.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ((ExplorerTreeItemViewModel)ParentViewModel).IsBusy = true;
                    this.Close = true;
                });

                // Sends the collected replies with the model cast to PeSystem as the target; the
                // returned invocation is then configured with the handlers below.
                var invocation = this.Frame.DomainObjectService.ExecuteCommand(new GenerateReport()
                {
                    Target = this.Model as PeSystem,
                    Reply = reply
                });

                //Always subscribe before calling HandleFaults and ProceedWith methods!!
                invocation.Subscribe(this.ProcessCommandFeedback);
                // Faults are reported on the UI thread via BeginInvoke: an AbortFault gives an
                // "aborted" message, and any other fault gives "failed". Both include
                // ReasonForFailure as detail. A null Result shows nothing.
                invocation.HandleFaults(result =>
                {
                    // The detail text is read from invocation.Result, not from the handler's
                    // argument.
                    if (invocation.Result != null)
                    {
                        if (invocation.Result.Fault is AbortFault)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(
                                    null,
                                    string.Format(CultureInfo.CurrentCulture,
                                        "Report generation aborted."),
                                    invocation.Result.ReasonForFailure, title, "IxRpxRtsxDocument",
                                    MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.None, true)));
                        }
                        else
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(
                                    null,
                                    string.Format(CultureInfo.CurrentCulture,
                                        "Report generation failed."),
                                    invocation.Result.ReasonForFailure, title, "IxRpxRtsxDocument",
                                    MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.None, true)));
                        }
                    }
                });

                // On success, the typed GenerateReportResult starts the downloads and then shows a
                // success message. When the outer result succeeds but the cast fails or the inner
                // IsSuccess is false, no message is shown. An unsuccessful result shows "failed"
                // with its reason.
                invocation.ProceedWith(result =>
                {
                    if (result.IsSuccess)
                    {
                        GenerateReportResult generateReportResult = invocation.Result as GenerateReportResult;
                        if (generateReportResult != null && generateReportResult.IsSuccess)
                        {
                            // Runs before the success message is queued, so the downloads are
                            // already started when the user sees it.
                            StartFileTransfer(generateReportResult);
                            Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(null,
                                    string.Format(CultureInfo.CurrentCulture, "Report generated successfully."), title,
                                    "IxRpxRtsxDocument",
                                    MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK);
                            }));
                        }
                    }
                    else
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(null,
                                string.Format(CultureInfo.CurrentCulture, "Report generation failed."),
                                result.ReasonForFailure, title, "IxRpxRtsxDocument",
                                MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.None, true)));
                    }
                });

                // Runs after the command finishes: it releases the model lock, clears the
                // in-progress flag and disposes the parent's dialog view model, then drops that
                // reference so a later report creates a fresh dialog.
                invocation.OnInvocationCompleted(() =>
                {
                    if (this.Frame != null)
                    {
                        this.Frame.DomainObjectService.ExecuteCommand(new ReleaseLock()
                        {
                            Target = this.Model,
                        });
                    }
                    // Cleared before disposal so that any later DialogClosing call would again
                    // perform its own cleanup.
                    IsReportGenerationInProgress = false;
                    if (ParentViewModel != null && ParentViewModel.ReportDialogViewModel != null)
                    {
                        ParentViewModel.ReportDialogViewModel.Dispose();
                        ParentViewModel.ReportDialogViewModel = null;
                    }
                });

                // Set busy status false on explorer
                invocation.PostInvocationCompleteHandleBusyStatus(() =>
                {
                    ((ExplorerTreeItemViewModel)ParentViewModel).IsBusy = false;
                }, false);

            }
        }

        /// <summary>
        /// Answers the server's request for a save location on the UI thread. An existing directory
        /// is accepted as it is. Otherwise the user may supply a new path through ReportSettings or
        /// fall back to the personal documents folder. The chosen path and a success flag are then
        /// posted back under the same request GUID.
        /// </summary>
        private void HandleReportFeedback(GenerateReportFeedback feedback)
        {
            // Mutable because the lambda below may replace it with a corrected path before
            // replying.
            string userSelectedPath = feedback.PathInfo;
            // Stays false only when the user agrees to change the path but SetSelectedPath returns
            // null or empty; the reply then reports failure with the original path.
            bool isSucess = false;
            (Application.Current.Dispatcher).BeginInvoke(new Action (() =>
            {
                // Only the directory part is tested, so a path whose folder exists succeeds even
                // when the file itself is new.
                if (Directory.Exists(Path.GetDirectoryName(userSelectedPath)))
                {
                    isSucess = true;
                }
                else
                {
                    //ask user
                    if (ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(null,
                        string.Format(
                            CultureInfo.CurrentCulture,
                            "{0} {1}",
                            CommonResources.Resources.TextResources.PathNotFound,
                            CommonResources.Resources.TextResources.PathMyDocuments),
                       SystemsTextResources.GenerateReport, "IxRpxRtsxDocument",
                       MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes) ==
                        MessageBoxResult.Yes)
                    {
                        // A non-empty return value replaces the path; an empty one keeps the
                        // original path and leaves the reply unsuccessful.
                        string newPath = ReportSettings.SetSelectedPath(userSelectedPath);
                        if (!string.IsNullOrEmpty(newPath))
                        {
                            userSelectedPath = newPath;
                            isSucess = true;
                        }
                    }
                    else
                    {

                        //User doesnt want to change the directory. So save the generated file to documents
                        userSelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) +
                                            @"\" + Path.GetFileNameWithoutExtension(userSelectedPath) +
                                            Path.GetExtension(userSelectedPath);
                        // Example: "X:\missing\Report.pdf" becomes the Personal folder followed by
                        // "\Report.pdf", keeping the original file name and extension.
                        isSucess = true;
                    }
                }

                // Written back so that StartFileTransfer later downloads the result to the same
                // path the server was told about.
                ReportSettings.ReportPath = userSelectedPath;
                // Echoing the request GUID lets the service match this answer to the feedback
                // request that asked for it.
                GenerateReportFeedbackReply reply = new GenerateReportFeedbackReply
                {
                    RequestGuid = feedback.RequestGuid,
                    PathInfo = userSelectedPath,
                    IsSuccess = isSucess
                };

                this.Frame.DomainObjectService.PostFeedback(reply);
            }));
        }

        /// <summary>
        /// Subscribed to the GenerateReport invocation; feedback of any type other than
        /// GenerateReportFeedback is ignored.
        /// </summary>
        public override void ProcessCommandFeedback(FeedbackRequest feedback)
        {
            GenerateReportFeedback reportGenerationFeedback = feedback as GenerateReportFeedback;
            if (reportGenerationFeedback != null)
            {
                this.HandleReportFeedback(reportGenerationFeedback);
            }

        }

        /// <summary>
        /// Downloads the main report to ReportSettings.ReportPath and each participant list into
        /// its own subfolder beside it, deleting every server temp copy once its transfer
        /// completes. It then opens the report folder. The transfers are started asynchronously, so
        /// the folder can open before they finish.
        /// </summary>
        public void StartFileTransfer(GenerateReportResult result)
        {
            if (result != null)
            {
                // An empty server path skips the main report transfer, but the participant reports
                // below are still fetched.
                if (!string.IsNullOrEmpty(result.ReportPath))
                {
                    var serverToClientFileTransferReportSearch = FilesHelper.GetFileFromServerTemp(result.ReportPath, ReportSettings.ReportPath);
                    // The server temp file is deleted only from the completion handler, so it is
                    // kept until its transfer has finished.
                    serverToClientFileTransferReportSearch.RunWorkerCompleted += (sender,args) => FilesHelper.DeleteTempFileFromServer(result.ReportPath);
                    serverToClientFileTransferReportSearch.RunWorkerAsync();
                }

                //Unity
                GetReportsFromServer(result.UnityParticipantReports, "UnityReports");
                //Citect Tag and Page
                GetReportsFromServer(result.CitectParticipantPageReports, "CitectPageReports");
                // Each participant list gets a fixed subfolder name next to the main report; lists
                // that are null or empty create no folder.
                GetReportsFromServer(result.CitectParticipantTagReports, "CitectTagReports");
                //Advantys
                GetReportsFromServer(result.AdvantysParticipantReports, "AdvantysReports");
                //Controller
                GetReportsFromServer(result.ControllerParticipantReports, "ControllerReports");

                // The folder is opened only if it exists on the client; starting a process with a
                // directory path opens it in the shell's file browser.
                string directoryPath = Path.GetDirectoryName(ReportSettings.ReportPath);
                if (directoryPath != null && Directory.Exists(directoryPath))
                {
                    System.Diagnostics.Process.Start(directoryPath);
                }
            }
        }

        private void GetReportsFromServer(List<string> participantReports, string folderName)
        {
            if (participantReports != null && participantReports.Any())
            {
                string participantReportDirPath = Path.Combine(Path.GetDirectoryName(ReportSettings.ReportPath), folderName);

                if (Directory.Exists(participantReportDirPath))
                {
                    // A recursive delete first, so files from an earlier run do not stay mixed
                    // with the new ones.
                    Directory.Delete(participantReportDirPath, true);
                }

                Directory.CreateDirectory(participantReportDirPath);

                foreach (string filePath in participantReports)
                {
                    var serverToClientFileTransfer = FilesHelper.GetFileFromServerTemp(filePath, Path.Combine(participantReportDirPath, Path.GetFileName(filePath)));
                    serverToClientFileTransfer.RunWorkerCompleted += (sender, args) => FilesHelper.DeleteTempFileFromServer(filePath);
                    serverToClientFileTransfer.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// Queued from page 1 when any tree is missing. It disables the button with a loading
        /// tooltip, requests only the checked domains that are not yet loaded, and builds those
        /// trees in parallel. On completion it re-evaluates the page 2 button.
        /// </summary>
        private void LoadExplorerDataContext()
        {
            //Disable Ok button
            EnableOkButton = false;
            NextTooltip = SystemsTextResources.DataLoadingTooltip;

            // Each flag is "checked and not loaded", so a domain that was already fetched or is
            // unchecked is not requested again.
            var invocation = this.Frame.DomainObjectService.ExecuteCommand(new FetchReportData()
            {
                IsAppExplorerSelected = this.IsAppExplorerTabChecked && !this.IsAppExplorerTabLoaded,
                IsProjExplorerSelected = this.IsProjExplorerTabChecked && !this.IsProjExplorerTabLoaded,
                IsTopoExplorerSelected = this.IsTopoExplorerTabChecked && !this.IsTopoExplorerTabLoaded,
                IsGlobalTemplateSelected = this.IsGlobalTemplateTabChecked && !this.IsGlobalTemplateTabLoaded,
                PeSystem = this.Model as PeSystem
            });

            // Trees are built only for a successful FetchReportDataResult; on failure no loaded
            // flag changes, so the next move to page 2 requests the same domains again.
            invocation.ProceedWith(result =>
            {
                var response = result as FetchReportDataResult;
                if (response != null && response.IsSuccess)
                {
                    var task1 = Task.Run(() =>
                    {
                        // Flags are re-read when the task runs. A domain gets marked loaded even
                        // when its response section was null and no tree was created.
                        if (IsAppExplorerTabChecked && !IsAppExplorerTabLoaded)
                        {
                            InitializeApplicationTree(response.ApplicationReportItems);
                            IsAppExplorerTabLoaded = true;
                        }
                    });

                    var task2 = Task.Run(() =>
                    {
                        if (IsProjExplorerTabChecked && !IsProjExplorerTabLoaded)
                        {
                            InitializeProjectTree(response.ProjectReportItems);
                            IsProjExplorerTabLoaded = true;
                        }
                    });

                    var task3 = Task.Run(() =>
                    {
                        if (IsTopoExplorerTabChecked && !IsTopoExplorerTabLoaded)
                        {
                            this.InitializeTopologyTree(response.TopologyCatalog);
                            IsTopoExplorerTabLoaded = true;
                        }
                    });

                    var task4 = Task.Run(() =>
                    {
                        if (IsGlobalTemplateTabChecked && !IsGlobalTemplateTabLoaded)
                        {
                            InitializeGlobalTemplateTree(response.TemplateCatalog);
                            IsGlobalTemplateTabLoaded = true;
                        }
                    });

                    // Waits for all four builders, so the completion handler below sees every tree
                    // that was built.
                    Task.WaitAll(task1, task2, task3, task4);
                }
            });

            // If the user is still on page 2, this applies the root selection rule, which enables
            // Generate only when a checked domain's root is selected; otherwise the button keeps
            // its current state.
            invocation.OnInvocationCompleted(() =>
            {
                if (SelectedTabIndex == 2)
                {
                    Explorer_OnEnableOkButton(this, true);
                }                
            });
        }

        /// <summary>
        /// Settings validation callback: a valid state enables the button and clears the tooltip,
        /// and an invalid state disables it with ValidDataTooltip.
        /// </summary>
        private void ReportSettings_OnEnableOkButton(object sender, bool enable)
        {
            EnableOkButton = enable;
            NextTooltip = enable ? string.Empty : SystemsTextResources.ValidDataTooltip;
        }

        /// <summary>
        /// Ignores both of its arguments and acts only on page 2. Generate is enabled when at least
        /// one checked domain has a built tree whose root is selected. For example, if only
        /// topology is checked and its root is selected, the button is enabled; a checked domain
        /// whose view model is still null counts as not selected.
        /// </summary>
        private void Explorer_OnEnableOkButton(object sender, bool enable)
        {
            if (SelectedTabIndex == 2)
            {
                if ((IsAppExplorerTabChecked && ApplicationViewModel != null && ApplicationViewModel.IsApplicationRootSelected)
                    || (IsProjExplorerTabChecked && ProjectViewModel != null && (ProjectViewModel.IsControlProjectRootSelected || ProjectViewModel.IsSupervisionProjectRootSelected))
                    || (IsTopoExplorerTabChecked && TopologyViewModel != null && TopologyViewModel.IsTopologyRootSelected)
                    || (IsGlobalTemplateTabChecked && CatalogViewModel != null && CatalogViewModel.IsCatalogRootSelected))
                {
                    EnableOkButton = true;
                    NextTooltip = string.Empty;
                }
                else
                {
                    EnableOkButton = false;
                    NextTooltip = SystemsTextResources.SelectItemTooltip;
                }
            }
        }

        /// <summary>
        /// Sets the buttons per page. Page 0 always allows Next, page 1 defers to the domain check
        /// rule, and page 2 starts enabled until the explorer rule runs. Any other index changes
        /// nothing.
        /// </summary>
        private void EnableDisableControls()
        {
            if (SelectedTabIndex == 0)
            {
                EnableOkButton = true;
                NextTooltip = string.Empty;
                ButtonOkContent = SystemsTextResources.LabelNext;
                EnableCancelButton = true;
                ButtonPreviousVisibility = Visibility.Collapsed;
                ButtonReloadVisibility = Visibility.Visible;
            }
            else if (SelectedTabIndex == 1)
            {
                // Page 1's OK state comes from the check boxes, so with every domain unchecked the
                // button arrives disabled with SelectDomainTooltip.
                HandleExplorerSelectionChanged();
                ButtonOkContent = SystemsTextResources.LabelNext;
                EnableCancelButton = true;
                ButtonPreviousVisibility = Visibility.Visible;
                ButtonReloadVisibility = Visibility.Collapsed;
            }
            else if (SelectedTabIndex == 2)
            {
                // This default is revised right after the switch by Explorer_OnEnableOkButton, and
                // again once LoadExplorerDataContext completes.
                EnableOkButton = true;
                NextTooltip = string.Empty;
                ButtonOkContent = SystemsTextResources.LabelGenerate;
                EnableCancelButton = true;
                ButtonPreviousVisibility = Visibility.Visible;
                ButtonReloadVisibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Acts only on page 1: it disables the button when no domain is checked and enables it
        /// otherwise.
        /// </summary>
        private void HandleExplorerSelectionChanged()
        {
            if (SelectedTabIndex == 1)
            {
                if (!IsAppExplorerTabChecked && !IsProjExplorerTabChecked && !IsTopoExplorerTabChecked && !IsGlobalTemplateTabChecked)
                {
                    //disable finish button and show tooltip
                    EnableOkButton = false;
                    NextTooltip = SystemsTextResources.SelectDomainTooltip;
                }
                else
                {
                    //enable finish button and hide tooltip
                    EnableOkButton = true;
                    NextTooltip = string.Empty;
                }
            }
        }

        #region OnPreviousButtonClick
        /// <summary>
        /// handles the previous button click. 
        /// </summary>
        private void HandlePreviousButtonClick()
        {
            // Steps back one page, which also re-runs EnableDisableControls through the
            // SelectedTabIndex setter; on page 0 it does nothing.
            if (SelectedTabIndex == 1)
            {
                SelectedTabIndex = 0;
            }
            else if (SelectedTabIndex == 2)
            {
                SelectedTabIndex = 1;
            }
        }
        #endregion

        #region OnGenerateButtonClick
        /// <summary>
        /// handles the ok button click. 
        /// </summary>
        private void HandleGenerateButtonClick()
        {
            // Page 2 generates the report, page 1 prepares the explorer data and moves to page 2,
            // and page 0 validates the settings before moving to page 1.
            if (SelectedTabIndex == 2)
            {
                GenerateReport();
            }
            else if (SelectedTabIndex == 1)
            {
                // The fetch is queued whenever any of the four loaded flags is false, checked or
                // not; LoadExplorerDataContext narrows the request itself. Background priority
                // lets the page switch below be processed first.
                if (!IsAppExplorerTabLoaded || !IsProjExplorerTabLoaded || !IsTopoExplorerTabLoaded || !IsGlobalTemplateTabLoaded)
                {
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background,
                        new Action(() =>
                        {
                            LoadExplorerDataContext();
                        }));
                }

                // Chooses the visible explorer tab before the page changes, so page 2 opens on the
                // first checked domain.
                ActivateExplorerTab();
                SelectedTabIndex = 2;
                // Re-evaluates Generate against trees already loaded on an earlier visit,
                // overriding the enabled default that EnableDisableControls set for page 2.
                this.Explorer_OnEnableOkButton(null, true);
            }
            else if (SelectedTabIndex == 0)
            {
                // A logo path that is not blank and points to a missing file is cleared, and the
                // wizard stays on page 0, so the user has to press Next again.
                if (!string.IsNullOrWhiteSpace(ReportSettings.LogoClientPath) && !File.Exists(ReportSettings.LogoClientPath))
                {
                    ReportSettings.LogoClientPath = string.Empty;
                    return;
                }
                // Page 1 is reached only when ReportSettings accepts the report path.
                if (ReportSettings.ValidateReportPath())
                {
                    SelectedTabIndex = 1;
                }
            }
        }
        #endregion

        #region OnCancelButtonClick
        /// <summary>
        /// handles the cancel button click. 
        /// </summary>
        private void HandleCancelButtonClick()
        {
            string dialogMessage = string.Format(CultureInfo.CurrentCulture,
                SystemsTextResources.CancelReportGeneration);
            // The first argument is the title parameter, so the CancelReportGeneration text
            // becomes the window title and CancelConfirmation the message body; the box has Yes/No
            // buttons with No as the default.
            MessageBoxResult result = GetUserConfirmationResult(dialogMessage, SystemsTextResources.CancelConfirmation, false);

            if (result == MessageBoxResult.Yes)
            {
                // Yes closes the dialog; No sets Close to false, and any other result leaves it
                // unchanged.
                Application.Current.Dispatcher.Invoke(() => { Close = true; });
            }
            else if (result == MessageBoxResult.No)
            {
                Application.Current.Dispatcher.Invoke(() => { Close = false; });
            }
        }
        #endregion

        #region OnDialogClosing
        /// <summary>
        /// handles popup closing. 
        /// </summary>
        /// <param name="args">Conatains information about how the popup was closed.</param>
        private void DialogClosing(CancellableRoutedEventArgs args)
        {
            // Only when no report is running does this release the lock and dispose here; during
            // generation the invocation's completion handler does both.
            if (IsReportGenerationInProgress == false)
            {
                if (this.Frame != null)
                {
                    this.Frame.DomainObjectService.ExecuteCommand(new ReleaseLock()
                    {
                        Target = this.Model,
                    });
                }

                if (ParentViewModel != null && ParentViewModel.ReportDialogViewModel != null)
                {
                    ParentViewModel.ReportDialogViewModel.Dispose();
                    ParentViewModel.ReportDialogViewModel = null;
                }
            }
        }
        #endregion

        /// <summary>
        /// Shows a question box that defaults to Cancel when a Cancel button is offered, and to No
        /// otherwise.
        /// </summary>
        private MessageBoxResult GetUserConfirmationResult(string title, string dialogMessage, bool showCancelButton)
        {
            MessageBoxResult dialogResult = ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                null, dialogMessage, title, "IxRpxRtsxDocument",
                showCancelButton ? MessageBoxButton.YesNoCancel : MessageBoxButton.YesNo, MessageBoxImage.Question,
                showCancelButton ? MessageBoxResult.Cancel : MessageBoxResult.No);
            return dialogResult;
        }

        #region Report_Generation

        /// <summary>
        /// Copies the cover-page settings into a SystemReportDetails object. It first uploads the
        /// logo file into the "$Temp" server location and stores the returned name in
        /// ReportSettings.LogoPath and ImageLogo.
        /// </summary>
        private SystemReportDetails FillSystemReportDetails()
        {
            SystemReportDetails reportDetails = new SystemReportDetails();
            reportDetails.CustomerName = ReportSettings.CustomerName;
            reportDetails.CustomerSiteName = ReportSettings.SiteName;

            // Send the report information first.

            JaldeMex.ProcessExpert.ServiceCommunication.IFileTransferClient client = ClientContext.Instance.Host.FileTransferClient;
            // A server file with the same name is deleted before the upload.
            if (client.FileExists("$Temp", Path.GetFileName(ReportSettings.LogoClientPath)))
            {
                client.DeleteFile("$Temp",
                    Path.GetFileName(ReportSettings.LogoClientPath));
            }
            // The returned name is what the server uses to find the logo, while LogoClientPath
            // keeps the local path alongside it.
            ReportSettings.LogoPath = client.PutFileNewName(
                ReportSettings.LogoClientPath,
                 "$Temp",
                             string.Empty,
                             Path.GetExtension(ReportSettings.LogoClientPath));

            reportDetails.ImageLogo = ReportSettings.LogoPath;
            reportDetails.LogoClientPath = ReportSettings.LogoClientPath;
            reportDetails.Description = ReportSettings.ReportDescription;
            reportDetails.Header = ReportSettings.ReportHeader;
            reportDetails.Footer = ReportSettings.ReportFooter;
            reportDetails.PageOrientation = ReportSettings.Orientation;
            reportDetails.PageSize = ReportSettings.PageSize;
            // The report path chosen on the settings page, possibly already corrected by an
            // earlier feedback round.
            reportDetails.FileName = ReportSettings.ReportPath;
            reportDetails.FileFormat = ReportSettings.FileFormat;
            reportDetails.Author = ReportSettings.ReportAuthor;
            // The system name is taken from the parent's model namespace, not from any setting the
            // user entered.
            reportDetails.SystemName = ParentViewModel.Model.Namespace;
            return reportDetails;
        }

        #endregion Report_Generation

        /// <summary>
        /// Maps the current page to its help topic: cover page, domain page or explorer page; any
        /// other index returns null.
        /// </summary>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            HelpContext helpContext = null;
            if (SelectedTabIndex == 0)
            {
                helpContext = new HelpContext("SE.SystemReportCoverPage");
            }
            else if (SelectedTabIndex == 1)
            {
                helpContext = new HelpContext("SE.SystemReportDomainPage");
            }
            else if (SelectedTabIndex == 2)
            {
                helpContext = new HelpContext("SE.SystemReportExplorerPage");
            }
            return helpContext;
        }

        /// <summary>
        /// Claims every help request for this dialog, and GetHelpContext then picks the topic from
        /// the current page.
        /// </summary>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }
    }
}
