using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.CustomCollections;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.ServiceCommunication;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.Templatization.Feedbacks;
using JaldeMex.ProcessExpert.Templatization.Queries;
using JaldeMex.ProcessExpert.Templatization.Transient;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels.Editor.Graph.Service.ConflictView;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.Utilities.WPF;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using Application = System.Windows.Application;
    public class DuplicateTemplateDialogViewModel : InteractiveViewModelBase, IContextualHelpProvider, IDataErrorInfo, IFeedbackHandler, IIdentifiable, INotifiable
    {
        private bool isShowChildInterfaceSelected;
        private List<DuplicateTemplateViewModel> allTemplates = new List<DuplicateTemplateViewModel>();
        private TreeItemCollectionComparer comparer;
        private string changeDescription;
        /// <summary>
        /// These names must equal the bound property names. IDataErrorInfo passes the binding's
        /// property name to this[...], and Validate matches on these constants.
        /// </summary>
        private const string ChangeDescriptionPropertyName = "ChangeDescriptionText";
        private const string IdentifierPrefixPropertyName = "IdentifierPrefixSuffix";
        private StateType newTemplateState = StateType.Draft;
        private string identifierPrefixSuffix;
        private bool isIdentifierPrefix;
        private bool isIdentifierSuffix;
        private bool changeDescriptionHasError;
        private RelayCommand<CancellableRoutedEventArgs> closingCommand;
        private bool closeDialog;

        /// <summary>
        /// Gets a collection of duplicate templates view models.
        /// </summary>
        /// <value>Collection of duplicate templates view models.</value>
        public SuspendableObservableCollection<DuplicateTemplateViewModel> Items { get; private set; }

        /// <summary>
        /// Gets a value that indicates if OK button is enabled.
        /// </summary>
        /// <value><c>true</c> if OK button is enabled; otherwise, <c>false</c>.</value>
        [RaisePropertyChanged]
        public bool IsOkButtonEnabled { get; set; }

        /// <summary>
        /// Gets a value that indicates if Cancel button is enabled.
        /// </summary>
        /// <value><c>true</c> if Cancel button is enabled; otherwise, <c>false</c>.</value>
        [RaisePropertyChanged]
        public bool IsCancelButtonEnabled { get; set; }

        /// <summary>
        /// Gets or sets whether duplicate all is in progress or not
        /// </summary>
        /// <value><c>true</c> if duplicate all is in progress; otherwise, <c>false</c>.</value>
        public bool DuplicateAllInProgress { get; set; }

        /// <summary>
        /// Initial index to be displayed for new identifier column
        /// </summary>
        public int NewIdentifierInitialDisplayIndex { get; set; }

        /// <summary>
        /// Initial index to be displayed for new version column
        /// </summary>
        public int NewVersionInitialDisplayIndex { get; set; }

        /// <summary>
        /// Gets or sets the visibility of Type column
        /// </summary>
        /// <value><c>true</c> if type column visible; otherwise, <c>false</c>.</value>
        public bool TypeColumnIsVisible { get; set; }

        /// <summary>
        /// Gets the context.
        /// </summary>
        /// <value>The context.</value>
        public TemplatizationContext Context
        {
            get
            {
                return (TemplatizationContext)this.Frame.ContextInfo;
            }
        }

        /// <summary>
        /// Gets or sets identifier prefix or suffix
        /// </summary>
        /// <value>Identifier prfix or suffix</value>
        public string IdentifierPrefixSuffix
        {
            get
            {
                return this.identifierPrefixSuffix;
            }

            set
            {
                // Non-blank input is trimmed and the preview is shown. Blank or whitespace-only
                // input is stored untrimmed and hides the preview. Validation treats both blank
                // forms as no prefix or suffix.
                if (!string.IsNullOrWhiteSpace(value))
                {
                    this.NewIdentifierPrefixSuffixVisibility = true;
                    this.identifierPrefixSuffix = value.Trim();
                }
                else
                {
                    this.NewIdentifierPrefixSuffixVisibility = false;
                    this.identifierPrefixSuffix = value;
                }

                // The property change is raised under the name IdentifierPrefixSuffix so that WPF
                // re-reads this[...]. Validate compares against that constant, so renaming the
                // property means updating IdentifierPrefixPropertyName.
                this.RaiseViewModelPropertyChanged(IdentifierPrefixPropertyName);
            }
        }

        /// <summary>
        /// Gets or sets identifier prefix or suffix has error
        /// </summary>
        /// <value><c>true</c> if identifier prefix or suffix has error; otherwise, <c>false</c></value>
        public bool IdentifierPrefixSuffixHasError { get; set; }

        /// <summary>
        /// Gets or sets is identifier prefix
        /// </summary>
        /// <value><c>true</c> if radio button with identifier prefix is selected; otherwise, <c>false</c>.</value>
        public bool IsIdentifierPrefix
        {
            get
            {
                return this.isIdentifierPrefix;
            }

            set
            {
                bool initialPropertyValue = false;

                // The old value is compared before assignment so the identifiers are re-applied
                // only on an actual change of the radio button, not on every set.
                if (this.isIdentifierPrefix != value)
                {
                    initialPropertyValue = true;
                }

                this.isIdentifierPrefix = value;

                this.RaiseViewModelPropertyChanged(() => IsIdentifierPrefix);
                // Validation depends on IsIdentifierPrefix, because only a prefix must start with
                // a letter, '$' or '.'. It is therefore re-run after the flag changes.
                var message = this.ValidateIdentifierPrefixSuffix();
                if (!string.IsNullOrWhiteSpace(message))
                {
                    // Re-assigning the same value sends it back through the setter, which raises
                    // the property change. The binding then re-queries the indexer, and that sets
                    // the error flag and disables OK.
                    this.IdentifierPrefixSuffix = this.identifierPrefixSuffix;
                }
                else
                {
                    this.IdentifierPrefixSuffixHasError = false;
                    if (!this.HasValidationErrors())
                    {
                        if (!this.AllDependencies.Any(x => x.HasErrors))
                        {
                            this.IsOkButtonEnabled = true;
                        }
                    }

                    this.RaiseViewModelPropertyChanged(IdentifierPrefixPropertyName);
                }

                // The identifiers are re-applied only when the prefix option became selected by
                // this set and the text validates. The matching suffix setter handles the other
                // radio button.
                if (this.isIdentifierPrefix && initialPropertyValue && string.IsNullOrWhiteSpace(message))
                {
                    this.OperationInProgress(true);
                    // The re-application is queued at Background priority, so the radio button
                    // change renders before every row is rewritten.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                    {
                        allTemplates.ForEach(x => x.ApplyIdentifierPrefixSuffixToNewIdentifier());
                    }));
                    this.OperationInProgress(false);
                }
            }
        }

        /// <summary>
        /// Gets or sets is identifier suffix
        /// </summary>
        /// <value><c>true</c> if radio button with identifier suffix is selected; otherwise, <c>false</c>.</value>
        public bool IsIdentifierSuffix
        {
            get
            {
                return this.isIdentifierSuffix;
            }

            set
            {
                bool initialPropertyValue = false;

                if (this.isIdentifierSuffix != value)
                {
                    initialPropertyValue = true;
                }

                this.isIdentifierSuffix = value;

                this.RaiseViewModelPropertyChanged(() => IsIdentifierSuffix);
                var message = this.ValidateIdentifierPrefixSuffix();
                if (!string.IsNullOrWhiteSpace(message))
                {
                    this.IdentifierPrefixSuffix = this.identifierPrefixSuffix;
                }
                else
                {
                    this.IdentifierPrefixSuffixHasError = false;

                    if (!this.HasValidationErrors())
                    {
                        if (!this.AllDependencies.Any(x => x.HasErrors))
                        {
                            this.IsOkButtonEnabled = true;
                        }
                    }

                    this.RaiseViewModelPropertyChanged(IdentifierPrefixPropertyName);
                }

                // Same rule as the prefix setter: re-apply only when suffix became selected by
                // this set and validation passed.
                if (this.isIdentifierSuffix && initialPropertyValue && string.IsNullOrWhiteSpace(message))
                {
                    this.OperationInProgress(true);
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        allTemplates.ForEach(x => x.ApplyIdentifierPrefixSuffixToNewIdentifier());
                    }));
                    this.OperationInProgress(false);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether newIdentifierPrefixSuffix visibility.
        /// </summary>
        /// <value><c>true</c> if successful; otherwise, <c>false</c>.</value>
        [RaisePropertyChanged]
        public bool NewIdentifierPrefixSuffixVisibility { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether close.
        /// </summary>
        /// <value><c>true</c> if successful; otherwise, <c>false</c>.</value>
        [RaisePropertyChanged]
        public bool Close { get; set; }

        /// <summary>
        /// Gets or sets the command for the OK button
        /// </summary>
        public RelayCommand OkCommand { get; set; }

        /// <summary>
        /// Gets or sets the command for the cancel button
        /// </summary>
        public RelayCommand CancelCommand { get; set; }

        /// <summary>
        /// Gets or sets the command for duplicate all button
        /// </summary>
        public RelayCommand DuplicateAllCommand { get; set; }

        /// <summary>
        /// Gets a value indicating whether the data is loading.
        /// </summary>
        /// <value><c>true</c> if data is loading; otherwise, <c>false</c>.</value>
        [RaisePropertyChanged]
        public bool IsBusy { get; set; }

        /// <summary>
        /// Gets the text for the busy indicator.
        /// </summary>
        /// <value>The busy indicator text.</value>
        [RaisePropertyChanged]
        public string BusyText { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the work flow details have been modified.
        /// </summary>
        /// <value><c>true</c> if the work flow details have been modified; otherwise, <c>false</c>.</value>
        public bool IsModified { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether document is open in loading in progress mode.
        /// </summary>
        /// <value>
        /// <c>true</c> if document is open in loading in progress mode; otherwise, <c>false</c>.
        /// </value>
        public bool IsLoadingInProgress { get; set; }

        /// <summary>
        /// Gets or sets a value indicating which templates to replace are selected.
        /// </summary>
        /// <value>List of templates which are to be replaced</value>
        public List<BaseTemplate> SelectedTemplatesToReplaceBy { get; set; }

        /// <summary>
        /// Gets or sets the locations selected
        /// </summary>
        public List<Entity> SelectedGroups { get; set; }

        /// <summary>
        /// Gets the dialog closing action.
        /// </summary>
        /// <value>The dialog closing command.</value>
        public ICommand DialogClosingCommand
        {
            get
            {
                return this.closingCommand ?? (this.closingCommand = new RelayCommand<CancellableRoutedEventArgs>(this.DialogClosing));
            }
        }

        /// <summary>
        /// Gets or sets show child interface option
        /// </summary>
        public bool IsShowChildInterfaceSelected
        {
            get
            {
                return this.isShowChildInterfaceSelected;
            }

            set
            {
                this.isShowChildInterfaceSelected = value;
                this.RaiseViewModelPropertyChanged("IsShowChildInterfaceSelected");
                ShowChildInterfaces(this.isShowChildInterfaceSelected);
            }
        }

        /// <summary>
        /// Gets or sets the change description.
        /// </summary>
        /// <value>Description of the change done in the template</value>
        public string ChangeDescriptionText
        {
            get => this.changeDescription;
            set
            {
                if (this.changeDescription != value)
                {
                    if (!this.IsLoadingInProgress)
                    {
                        this.IsModified = true;
                    }

                    this.changeDescription = value;
                    this.RaiseViewModelPropertyChanged(ChangeDescriptionPropertyName);
                }
            }
        }

        /// <summary>
        /// Gets or sets the new template state.
        /// </summary>
        /// <value>The new template state.</value>
        public StateType NewTemplateState
        {
            get => this.newTemplateState;
            set
            {
                if (this.newTemplateState != value && !this.IsLoadingInProgress)
                {
                    this.IsModified = true;
                }

                this.newTemplateState = value;
                this.RaiseViewModelPropertyChanged("NewTemplateState");
            }
        }

        /// <summary>
        /// Gets the identifier of the root pbject.
        /// </summary>
        /// <value>The identifier.</value>
        public string Identifier { get { return (this.Model as BaseTemplate).Identifier; } }

        /// <summary>
        /// Gets all templates and dependencies
        /// </summary>
        /// <value>All templates and dependencies</value>
        public List<DuplicateTemplateViewModel> AllDependencies { get; } = new List<DuplicateTemplateViewModel>();

        /// <summary>
        /// Initializes a new instance of the <see cref="DuplicateTemplateDialogViewModel" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="frame">Frame for the view</param>
        public DuplicateTemplateDialogViewModel(object model, IViewFrame frame)
            : base(model, frame)
        {
            // Loading stays true until the catalog is loaded, so the initial description and state
            // do not mark the dialog as modified, and OperationInProgress is ignored.
            this.IsLoadingInProgress = true;
            this.Items = new SuspendableObservableCollection<DuplicateTemplateViewModel>();

            this.OkCommand = new RelayCommand(this.ExecuteOkCommand);
            this.CancelCommand = new RelayCommand(this.ExecuteCancelCommand);
            this.DuplicateAllCommand = new RelayCommand(this.ExecuteDuplicateAllCommand);

            this.comparer = new TreeItemCollectionComparer(new SortDescription { PropertyName = string.Empty });
            // The identifier and version map shared through DuplicateTemplateViewModel is cleared
            // before loading. This keeps entries from an earlier dialog out of this one.
            DuplicateTemplateViewModel.ClearIdVersionMap();
            this.GetCatalog();
            this.BusyText = Strings.MsgxRetrievingInformation;
            this.IsBusy = true;
            // Setting prefix mode here runs the setter's validation while loading is in progress.
            // The prefix is still null at that point, so no identifiers are rewritten.
            this.IsIdentifierPrefix = true;
            this.NewIdentifierPrefixSuffixVisibility = false;
            this.IsOkButtonEnabled = true;
            this.IsCancelButtonEnabled = true;
            this.DuplicateAllInProgress = false;
            this.TypeColumnIsVisible = true;
            this.SelectedTemplatesToReplaceBy = new List<BaseTemplate>();
            this.SelectedGroups = new List<Entity>();
            // The subscription lets the server's template-count warning reach this dialog. It is
            // removed in Notify or in CleanUpmanagedResources.
            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Subscribe<TemplateCreationNotification>(this);
        }

        /// <summary>
        /// Gets the template catalog.
        /// </summary>
        private void GetCatalog()
        {
            this.Context.Query<XElement>(new GetTemplateCatalog { Target = this.Model }, this.LoadCatalog);
        }

        /// <summary>
        /// Loads the templates catalog.
        /// </summary>
        /// <param name="catalog">The catalog.</param>
        /// <param name="args">The arguments.</param>
        private void LoadCatalog(XElement catalog, object[] args)
        {
            // An empty catalog leaves the dialog busy and still in loading mode.
            if (!catalog.HasElements)
            {
                return;
            }

            // LoadTemplates yields only the root view model, or null when the root identifier is
            // not in the catalog. Dependencies hang under the root and are also collected in
            // AllDependencies.
            this.allTemplates = this.LoadTemplates(catalog) ?? new List<DuplicateTemplateViewModel>();
            foreach (var item in allTemplates)
            {
                Items.SortedAdd(item, comparer);
            }

            if (this.allTemplates.Any())
            {
                // The default change description is the resource text followed by the root's
                // "Identifier (Version)" name.
                this.ChangeDescriptionText = string.Format(CultureInfo.CurrentUICulture, "{0} {1}", Strings.DuplicateTempateChangeDescription, this.allTemplates.FirstOrDefault().Name);
            }

            Action locationLoadAction = this.LoadLocations;
            // Locations load on a thread-pool thread so that the tree appears without waiting for
            // them.
            locationLoadAction.BeginInvoke(null, null);
            this.IsLoadingInProgress = false;
            this.IsBusy = false;
        }

        /// <summary>
        /// Loads the templates.
        /// </summary>
        /// <param name="xmlCatalog">The XML catalog.</param>
        /// <returns>List of parent entity view models</returns>
        private List<DuplicateTemplateViewModel> LoadTemplates(XElement xmlCatalog)
        {
            var templateIdentifier = (this.Model as BaseTemplate).Identifier;
            // The root is matched on the first Identifier descendant of each Template element
            // against the model's identifier.
            var xmlTemplate = xmlCatalog.Descendants("Template").
                FirstOrDefault(x => x.Descendants("Identifier").FirstOrDefault().Value == templateIdentifier);
            if (xmlTemplate != null)
            {
                var rootTemplate = this.CreateTemplateViewModel(xmlCatalog, xmlTemplate, true);
                var list = new List<DuplicateTemplateViewModel> { rootTemplate };
                return list;
            }

            return null;
        }

        /// <summary>
        /// Creates the child interface template view models.
        /// </summary>
        /// <param name="xcatalog">The XML catalog.</param>
        /// <param name="xmlElement">The XML element.</param>
        /// <param name="root">if set to <c>true</c> [root].</param>
        /// <returns>Templates view model</returns>
        private DuplicateTemplateViewModel CreateTemplateViewModel(XElement xcatalog, XElement xmlElement, bool root)
        {
            var duplicateTemplateVm = new DuplicateTemplateViewModel(this.Model, Frame, this);

            // Set Attributes, must stay first because properties depend on this
            duplicateTemplateVm.Attributes = XCatalog.GetAttributes(xmlElement);

            // Check if root template
            duplicateTemplateVm.IsRootTemplate = root;

            // Set the basic properties
            duplicateTemplateVm.Id = XCatalog.GetAttributeValue(xmlElement, "ID");
            duplicateTemplateVm.Identifier = XCatalog.GetValue(xmlElement, "Identifier");
            duplicateTemplateVm.Version = XCatalog.GetValue(xmlElement, "Version");
            duplicateTemplateVm.Description = XCatalog.GetValue(xmlElement, "Description");
            duplicateTemplateVm.Signature = XCatalog.GetValue(xmlElement, "Signature");
            duplicateTemplateVm.TemplateState = XCatalog.GetValue(xmlElement, "State");
            StateType state;
            // A missing or unparsable State is treated as Closed.
            if (!Enum.TryParse(XCatalog.TryGetValue(xmlElement, "State"), out state))
            {
                state = StateType.Closed;
            }
            duplicateTemplateVm.State = state;

            duplicateTemplateVm.Name = duplicateTemplateVm.Identifier + " (" + duplicateTemplateVm.Version + ")";
            duplicateTemplateVm.SetClassName(XCatalog.GetValue(xmlElement, "Class"));
            // Only the root is set to Duplicate by default, and its action cannot be changed.
            // Dependencies start as NoAction.
            duplicateTemplateVm.Action = root ? DuplicateActionType.Duplicate : DuplicateActionType.NoAction;
            duplicateTemplateVm.ActionNonEditable = root;
            // Every created node is added to AllDependencies, including the root. A template
            // reached by two dependency paths is added once per path.
            this.AllDependencies.Add(duplicateTemplateVm);

            // Add all dependency templates
            var dependenciesList = XCatalog.TryGetValue(xmlElement, "Dependencies");
            if (!string.IsNullOrEmpty(dependenciesList))
            {
                // Dependencies is a comma-separated list of template ID attributes. IDs with no
                // matching Template element are skipped.
                string[] dependencyIDList = dependenciesList.Split(',');
                for (int i = 0; i < dependencyIDList.Length; i++)
                {
                    string dependencyId = dependencyIDList[i];
                    var xdependency = xcatalog.Descendants("Template").
                        FirstOrDefault(x => x.Attribute("ID").Value == dependencyId);
                    if (xdependency != null)
                    {
                        var child = this.CreateTemplateViewModel(xcatalog, xdependency, false);
                        child.ParentTemplate = duplicateTemplateVm;

                        // Interface-model children are kept apart from ordinary dependencies so
                        // that they can be shown or hidden by the child-interface option.
                        if (child.Type == Strings.InterfaceModel)
                        {
                            duplicateTemplateVm.InterfaceDependencies.Add(child);
                        }
                        else
                        {
                            duplicateTemplateVm.Dependencies.SortedAdd(child, comparer);
                        }
                    }
                }
            }

            return duplicateTemplateVm;
        }

        /// <summary>
        /// Load locations.
        /// </summary>
        private void LoadLocations()
        {
            this.allTemplates.ForEach(x => x.LoadLocation(false));
        }

        /// <summary>
        /// Load interface child templates locations
        /// </summary>
        private void LoadChildInterfacesLocations()
        {
            this.allTemplates.ForEach(x => x.LoadInterfaceTemplateLocation());
            this.OperationInProgress(false);
        }

        /// <summary>
        /// Show or hide child interfaces templates
        /// </summary>
        /// <param name="showOrHide">true if show false if hide</param>
        private void ShowChildInterfaces(bool showOrHide)
        {
            this.BusyText = Strings.MsgxRetrievingInformation;
            this.OperationInProgress(true);

            // Showing interfaces loads their locations in the background, and that method ends the
            // busy state. Hiding ends it right away.
            if (showOrHide)
            {
                if (this.allTemplates.FirstOrDefault() != null)
                {
                    this.allTemplates.ForEach(x => x.ShowHideChildInterfaces(showOrHide));
                }
            }
            else
            {
                this.allTemplates.ForEach(x => x.ShowHideChildInterfaces(showOrHide));
            }

            if (showOrHide)
            {
                Action locationLoadAction = this.LoadChildInterfacesLocations;
                locationLoadAction.BeginInvoke(null, null);
            }
            else
            {
                OperationInProgress(false);
            }
        }

        /// <summary>
        /// Handles Ok command
        /// </summary>
        private void ExecuteOkCommand()
        {
            var template = this.Model as BaseTemplate;

            // Change description is empty
            if (string.IsNullOrWhiteSpace(this.ChangeDescriptionText))
            {
                this.Context.ShowMessageBlockingAll(
                    string.Format(CultureInfo.CurrentCulture, Strings.EmptyValueError, Strings.ChangeDescription),
                    new MessageDialog
                    {
                        CommandHeader = TextResources.LabelError,
                        Title = string.Format(CultureInfo.CurrentCulture, Strings.TemplateFormat, template.Identifier, template.Version),
                        AssociatedTargets = new List<object> { template },
                    },
                    MessageBoxButton.OK,
                    MessageBoxImage.Hand,
                    MessageBoxResult.OK,
                    null);
                return;
            }

            // Validate for system variable usage errors
            var errorMessageSystemVariables = string.Empty;
            var catalog = this.GetDefinedCatalog();
            // Only the first template whose new identifier contains '$' and that is not a
            // replacement is checked for system-variable use. Replaced templates keep their
            // existing identifier.
            var newIdentifier = catalog.Element("Templates").Elements("Template").FirstOrDefault(a => a.Element("NewIdentifier") != null && a.Element("NewIdentifier").Value.Contains('$') && a.Element("Replace") == null)?.Element("NewIdentifier").Value;

            if (!string.IsNullOrEmpty(newIdentifier) && !Helper.CanUseDollarWithTemplate(newIdentifier, out errorMessageSystemVariables))
            {
                this.Context.ShowMessageBlockingAll(string.Format(CultureInfo.CurrentCulture, errorMessageSystemVariables), new MessageDialog { CommandHeader = TextResources.LabelError, AssociatedTargets = new List<object> { this.Model } }, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK, null);
                return;
            }

            // Validate new identifier and version
            if (this.AllDependencies.Any(x => x.HasErrors) || this.AllDependencies.Any(x => x.ValidationInProgress == true))
            {
                return;
            }

            // The combined locations of the duplicated rows are collected, but the save command is
            // sent SelectedGroups as its locations.
            List<Group> locations = new List<Group>();
            foreach (var item in this.AllDependencies.Where((DuplicateTemplateViewModel x) => x.Action == DuplicateActionType.Duplicate))
            {
                locations.AddRange(item.Locations);
            }

            if (locations.Any())
            {
                locations.Cast<Entity>().Distinct().ToList();
            }

            this.OperationInProgress(true);
            // An empty busy text is used while saving. The cancel button is disabled, which also
            // makes DialogClosing and HandleDialogClose refuse to close until DuplicateExecuted
            // runs.
            this.BusyText = string.Empty;
            this.IsCancelButtonEnabled = false;
            // The save runs with this view model as feedback handler, so conflict prompts raised
            // by the server arrive in ProcessCommandFeedback.
            this.Context.ExecuteWithFeedback(
                this,
                new SaveDuplicateTemplate { Target = this.Model, Catalog = catalog, Locations = this.SelectedGroups },
                this.DuplicateExecuted,
                TemplatizationContext.GlobalFaultSuppression);
        }

        /// <summary>
        /// Handles cancel command
        /// </summary>
        private void ExecuteCancelCommand()
        {
            this.HandleDialogClose();
        }

        /// <summary>
        /// Gets defined catalog
        /// </summary>
        /// <returns>Catalog XML</returns>
        private XElement GetDefinedCatalog()
        {
            var catalog = new XElement("Catalog");
            var templates = new XElement("Templates");
            foreach (var temp in this.allTemplates)
            {
                temp.ToCatalogElement(templates, string.Empty);
            }

            catalog.Add(templates);
            return catalog;
        }

        /// <summary>
        /// Handles duplicate all command.
        /// </summary>
        private void ExecuteDuplicateAllCommand()
        {
            // Nothing is started while any row has errors, so the busy state is never entered on
            // an invalid tree.
            if (this.AllDependencies.Any(x => x.HasErrors))
            {
                return;
            }

            this.BusyText = string.Empty;
            this.OperationInProgress(true);
            // This must be set before the completion check starts, because the check only
            // evaluates its condition while this flag is true.
            this.DuplicateAllInProgress = true;
            // DuplicateAll is queued at Background priority, so it runs after pending rendering
            // and input work on the dispatcher.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => allTemplates.ForEach(x => x.DuplicateAll())));
            // The completion check runs on a thread-pool thread through a delegate BeginInvoke, so
            // the UI thread stays free to run the queued DuplicateAll work.
            Action checkDuplicateAllItemsCompleted = this.CheckDuplicateAllComplete;
            checkDuplicateAllItemsCompleted.BeginInvoke(null, null);
        }

        /// <summary>
        /// Check and notify import all complete
        /// </summary>
        private void CheckDuplicateAllComplete()
        {
            var isCompleted = false;
            // A copy of AllDependencies is taken so the poll reads a fixed set while the
            // dispatcher work for DuplicateAll runs on the UI thread.
            var allDependencies = new List<DuplicateTemplateViewModel>(this.AllDependencies);
            // This loop polls without sleeping until every dependency is marked Duplicate and has
            // both a new identifier and a new version. While DuplicateAllInProgress is false the
            // condition is never re-evaluated, so the flag must be set before this method starts.
            do
            {
                if (this.DuplicateAllInProgress)
                {
                    // Interface templates count toward completion only when child interfaces are
                    // shown. Otherwise they are excluded, because they are not part of the visible
                    // tree.
                    if (!this.IsShowChildInterfaceSelected)
                    {
                        isCompleted = allDependencies.Where(x => !x.IsInterfaceType).
                        All(template => template.Action == DuplicateActionType.Duplicate &&
                        !string.IsNullOrWhiteSpace(template.NewIdentifier) &&
                        !string.IsNullOrWhiteSpace(template.NewVersion));
                    }
                    else
                    {
                        isCompleted = allDependencies.
                        All(template => template.Action == DuplicateActionType.Duplicate &&
                        !string.IsNullOrWhiteSpace(template.NewIdentifier) &&
                        !string.IsNullOrWhiteSpace(template.NewVersion));
                    }
                }
            }
            while (!isCompleted);
            // This runs only after completion, so dependencies dropped by a replace stay in
            // AllDependencies until then and still count in the poll above.
            this.AllDependencies.RemoveAll(d => d.RemovedDuringReplace);
            OperationInProgress(false);
            this.DuplicateAllInProgress = false;
        }

        /// <summary>
        /// Raise when the template is successfully duplicated
        /// </summary>
        /// <param name="result">Command result</param>
        /// <param name="e">Command arguments</param>
        private void DuplicateExecuted(JaldeMex.ProcessExpert.ClientEssentials.UIFramework.CommandInvocation result, object[] e)
        {
            this.OperationInProgress(false);
            this.IsCancelButtonEnabled = true;
            // ConcurrentUsageFault is not reported here and falls through to the success path,
            // which releases locks and closes the dialog.
            if (result != null && result.Result != null && !result.Result.IsSuccess && !(result.Result.Fault is ConcurrentUsageFault))
            {
                string graphicResourceKey = string.Empty;
                var template = this.Model as BaseTemplate;
                if (template != null)
                {
                    GraphicDesign design = this.Context.GetGraphicDesign(template);
                    if (design != null)
                    {
                        graphicResourceKey = design.GraphicResourceKey;
                    }

                    //// Duplication cancelled by user from conflict resolution dialog
                    if (result.Result.Fault is DuplicateTemplateCancelledFault)
                    {
                        return;
                    }

                    TemplatizationContext.Error(this, string.Format(CultureInfo.InvariantCulture, Strings.TitleFormat, template.Identifier, template.Version, TextResources.LabelError), result.Result.ReasonForFailure, graphicResourceKey);
                }

                // Locks are released after any other failure as well as after success.
                this.ReleaseLocks();
                return;
            }

            this.ReleaseLocks();
            // closeDialog is set before Close so that DialogClosing lets the resulting window
            // close through without prompting.
            this.closeDialog = true;
            this.Close = true;
        }

        /// <summary>
        /// Release locks
        /// </summary>
        private void ReleaseLocks()
        {
            // Released locks cover the root template, the templates chosen to replace, and the
            // selected location groups in one multi-target command.
            var targets = this.GetTemplateLockedEntities().Cast<object>().ToList();
            targets.AddRange(this.SelectedGroups);
            this.Frame.DomainObjectService.ExecuteCommand(new MultitargetReleaseViewFrameLock { AllTargets = targets });
            this.AllDependencies.ForEach(duplicateTemplateVm => duplicateTemplateVm.ClearSaveLocationViewModels());
        }

        /// <summary>
        /// Get Template to be locked entities
        /// </summary>
        /// <returns>Locked entities</returns>
        private List<BaseTemplate> GetTemplateLockedEntities()
        {
            var templateLockedEntities = new List<BaseTemplate> { (BaseTemplate)Model };
            templateLockedEntities.AddRange(this.SelectedTemplatesToReplaceBy);
            return templateLockedEntities;
        }

        #region IDataErrorInfo

        /// <summary>
        /// Errors associated to the view model.
        /// </summary>
        public string Error
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets the error message for the property with the given name.
        /// Language: en-US
        /// </summary>
        /// <value>The <see cref = "System.String" /> with name <paramref name = "columnName" />.</value>
        public string this[string columnName]
        {
            get { return this.Validate(columnName); }
        }

        #endregion IDataErrorInfo

        #region IValidatable

        /// <summary>
        /// Determines whether this instance has validation errors in the specified current tree node.
        /// Language: en-US
        /// </summary>
        /// <returns> True if there is errors on current tree node, otherwise false
        /// </returns>
        public bool HasValidationErrors()
        {
            if (this.changeDescriptionHasError ||
                this.IdentifierPrefixSuffixHasError)
            {
                return true;
            }

            return false;
        }

        #endregion IValidatable

        /// <summary>
        /// Validates the specified name of the member.
        /// Language: en-US
        /// </summary>
        /// <param name="memberName">Name of the member.</param>
        /// <returns>
        /// The error condition.
        /// </returns>
        private string Validate(string memberName)
        {
            string message = null;
            if (memberName == ChangeDescriptionPropertyName)
            {
                // A null description is not flagged here, only a non-null one that is empty after
                // trimming. ExecuteOkCommand separately rejects null or whitespace.
                if (this.ChangeDescriptionText != null && string.IsNullOrEmpty(this.ChangeDescriptionText.Trim()))
                {
                    message = Strings.DuplicateTemplateChangeDescriptionEmptyError;
                    this.changeDescriptionHasError = true;
                    // OK is disabled as soon as one field has an error. It is re-enabled only when
                    // neither dialog field has an error and no dependency row reports HasErrors.
                    this.IsOkButtonEnabled = false;
                }
                else
                {
                    this.changeDescriptionHasError = false;
                    if (!this.HasValidationErrors())
                    {
                        if (!this.AllDependencies.Any(x => x.HasErrors))
                        {
                            this.IsOkButtonEnabled = true;
                        }
                    }
                }
            }

            // Every time the binding validates a valid prefix or suffix, the new identifiers of
            // all templates are recomputed on the dispatcher at Background priority.
            if (memberName == IdentifierPrefixPropertyName)
            {
                this.IdentifierPrefixSuffixHasError = false;
                message = string.Empty;
                message = this.ValidateIdentifierPrefixSuffix();
                if (!string.IsNullOrWhiteSpace(message))
                {
                    this.IdentifierPrefixSuffixHasError = true;
                    this.IsOkButtonEnabled = false;
                }
                else
                {
                    if (!this.HasValidationErrors())
                    {
                        if (!this.AllDependencies.Any(x => x.HasErrors))
                        {
                            this.IsOkButtonEnabled = true;
                        }
                    }

                    this.OperationInProgress(true);
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                    {
                        allTemplates.ForEach(x => x.ApplyIdentifierPrefixSuffixToNewIdentifier());
                    }));
                    this.OperationInProgress(false);
                }
            }

            return message;
        }

        /// <summary>
        /// Validates the identifier prefix suffix.
        /// </summary>
        /// <returns>Validation error message.</returns>
        private string ValidateIdentifierPrefixSuffix()
        {
            string message = null;
            if (!string.IsNullOrWhiteSpace(this.IdentifierPrefixSuffix))
            {
                // The '$' rules are checked first. Their message is returned at once, before the
                // letter and character checks.
                if (!Helper.CanUseDollarWithTemplate(this.IdentifierPrefixSuffix, out message))
                {
                    return message;
                }

                // Allowed characters are letters, digits, space, underscore, dot and '$'. For
                // example "V2_" passes and "V2-" fails with "Character - is invalid."
                char[] specialChars = new[] { ' ', '_', '.', '$' };
                if (this.IsIdentifierPrefix)
                {
                    // Only a prefix has to start with a letter, '$' or '.'. A suffix may start
                    // with a digit, for example "2".
                    bool isFirstCharLetter = char.IsLetter(this.IdentifierPrefixSuffix[0]);

                    if (this.IdentifierPrefixSuffix[0] != '$' && this.IdentifierPrefixSuffix[0] != '.' && !isFirstCharLetter)
                    {
                        message = "The first character must be letter";
                    }
                }

                // This check runs after the first-character check and overwrites its message, so
                // an invalid character is reported in preference to a bad first character.
                foreach (var c in this.IdentifierPrefixSuffix)
                {
                    if (!specialChars.Contains(c) && !char.IsLetterOrDigit(c))
                    {
                        message = "Character " + c.ToString(CultureInfo.InvariantCulture) + " is invalid.";
                        break;
                    }
                }
            }

            return message;
        }

        /// <summary>
        /// Handler called when a close of the dialog has been requested.
        /// </summary>
        /// <param name="args">The re-usable routed event arguments.</param>
        private void DialogClosing(CancellableRoutedEventArgs args)
        {
            // Closing is let through when a close was already approved or a save is running.
            // Otherwise, for example on Alt+F4, the same confirmation as Cancel is applied and the
            // close is cancelled if not confirmed.
            if (this.closeDialog || !this.IsCancelButtonEnabled)
            {
                return;
            }

            //// Check for close button is disabled and further closing, without ok/cancel button. Eg, Alt + F4
            if (!this.HandleDialogClose())
            {
                args.Cancel = true;
            }
        }

        /// <summary>
        /// Closes the dialog is no unsaved changes, and prompts to save if the document has unsaved changes.
        /// </summary>
        /// <returns>True if the window is closed, false otherwise.</returns>
        private bool HandleDialogClose()
        {
            // While a save is running the dialog cannot be closed.
            if (!this.IsCancelButtonEnabled)
            {
                return false;
            }

            var isTemplateModified = false;
            this.allTemplates.ForEach(x => isTemplateModified = x.IsAnyChildTemplateModified());

            // With no changes the dialog closes without asking. The locks are still released.
            if (!this.IsModified && !isTemplateModified)
            {
                this.ReleaseLocks();
                this.closeDialog = true;
                this.Close = true;
                return true;
            }

            var template = this.Model as BaseTemplate;
            var result = this.Context.ShowMessageBlockingAll(
                Strings.DuplicateTemplateDlgCloseConfirmation,
                new MessageDialog { CommandHeader = Strings.Duplicate, Title = string.Format(CultureInfo.CurrentCulture, Strings.TemplateFormat, template.Identifier, template.Version), AssociatedTargets = new List<object> { template } },
                MessageBoxButton.YesNo,
                MessageBoxImage.Question,
                MessageBoxResult.No,
                null);

            // "No" is also the default result, and any result other than "Yes" keeps the dialog
            // open with locks held.
            if (result == MessageBoxResult.No)
            {
                return false;
            }
            else if (result == MessageBoxResult.Yes)
            {
                this.ReleaseLocks();
                this.closeDialog = true;
                this.Close = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Operation in the dialog is in progress
        /// disables/enabled OK button accordingly
        /// </summary>
        /// <param name="set">Whether an operation is in progress.</param>
        public void OperationInProgress(bool set)
        {
            // During the initial load this does nothing, so the busy flag set in the constructor
            // stays until LoadCatalog clears it.
            if (this.IsLoadingInProgress)
            {
                return;
            }

            this.IsBusy = set;
            // OK follows the busy state, but any dialog or row error keeps it disabled even when
            // not busy.
            this.IsOkButtonEnabled = !set;
            if (this.HasValidationErrors() || this.AllDependencies.Any(x => x.HasErrors))
            {
                this.IsOkButtonEnabled = false;
            }
        }

        #region Cotextual Help

        /// <summary>
        /// return HelpContext based on the ContextualHelpData which this UserControl / View Model has said it can handle.
        /// </summary>
        /// <param name="item">return HelpContext based on the ContextualHelpData.</param>
        /// <param name="invokeContext">In which context the help menu / key was invoked ( eg: in a popup Window / stndard element )</param>
        /// <returns>a new HelpContext that will be used to look up an HelpURI via the ContextualHelpLinker instance.</returns>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("GT.DuplicateDialog", false, string.Empty);
        }

        /// <summary>
        /// Can the IContextualHelpProvider handle a certain contextual help request ?
        /// </summary>
        /// <param name="item">Needed ContextualHelpData</param>
        /// <param name="invokeContext">In which context the help menu / key was invoked ( eg: in a popup Window / stndard element )</param>
        /// <returns> True if has been handled, otherwise false</returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }

        #endregion Cotextual Help

        #region IContextMenuCommandHandler

        public override void BeforeCommandExecution(IContextMenuCommand command)
        {
        }

        /// <summary>
        /// Method to process feedback request
        /// </summary>
        /// <param name="feedback">FeedBack Message </param>
        public override void ProcessCommandFeedback(FeedbackRequest feedback)
        {
            // Force MouseHandleAppStarting to be off and Cursor to be arrow while posting feedback.
            // Hide Busy cursor, So that user can make choice on Revert / Conflict Resolution without any hinderance.
            DispatchHelper.MarshalIfNeeded(Application.Current.Dispatcher, () =>
            {
                // Mouse.OverrideCursor is only touched on an STA thread, because WPF input APIs
                // need one.
                if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
                {
                    Mouse.OverrideCursor = null;
                }
            });

            // Only obsolete-binding feedback is answered here. Other feedback requests get no
            // reply from this handler.
            var bindings = feedback as ObsoleteBindingInformation;

            if (bindings != null)
            {
                var replaceViewModel = new ConflictReplaceViewModel();
                foreach (var item in bindings.ObsoleteBindings)
                {
                    replaceViewModel.Registry(item.BindingSource, item.BindingDestination, item.TemplateIdentifier);
                }

                var dialog = new MessageDialog { CommandHeader = Resources.Base.Strings.LxReplacexConflicts, AssociatedTargets = new List<object> { this.Model } };

                // The conflict prompt runs synchronously on the UI thread. The reply cancels the
                // save unless the user answers Yes, and it carries the request's Guid so the
                // server can match it.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    Helper.CofigureHeaderDialog(this.Context, dialog);
                    var result = ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(this.Frame, string.Format(CultureInfo.InvariantCulture, Resources.Base.Strings.MsgxReplacexMultipleTemplateConflicts), dialog.Title, dialog.IconKey, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes, replaceViewModel, this.Context.GetAllResources(), false, 555.0, 400.0, false);

                    // The busy cursor is restored after the choice, because the save continues on
                    // the server.
                    Mouse.OverrideCursor = Cursors.AppStarting;
                    var feedbackReply = new CommandFeedbackReply { RequestGuid = feedback.RequestGuid, Cancel = result != MessageBoxResult.Yes };
                    Frame.DomainObjectService.PostFeedback(feedbackReply);
                });
            }
        }

        /// <summary>
        /// Method to process post operations after commad execution
        /// </summary>
        /// <param name="command">Executed Command</param>
        public override void AfterCommandExecution(IContextMenuCommand command)
        {
        }

        public void Notify(NotificationItemBase message)
        {
            TemplateCreationNotification templateCreated = message as TemplateCreationNotification;
            // Only notifications for this session and for a multiple-template duplicate are shown.
            // After the first such warning this instance unsubscribes.
            if (templateCreated != null && templateCreated.SessionID == ClientContext.Instance.Host.CommunicationObject.Session.SessionId && templateCreated.Action == TemplateAction.MultipleTemplateDuplicate)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                   //// Shown the message even when maximum templates limit is reached and only partial templates are saved
                   ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                        this.Context.ViewFrame,
                        templateCreated.Warning,
                        Resources.Base.Strings.TemplateCountWarning,
                        "Library",
                        MessageBoxButton.OK,
                        MessageBoxImage.Warning,
                        MessageBoxResult.OK,
                        null,
                        null,
                        false,
                        double.NaN,
                        double.NaN,
                        false);

                   ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Unsubscribe(this);
                }));
            }
        }

        #endregion IContextMenuCommandHandler

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            base.CleanUpmanagedResources();
            // Unsubscribing here covers the case where no notification ever arrived.
            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Unsubscribe(this);
        }
    }
}
