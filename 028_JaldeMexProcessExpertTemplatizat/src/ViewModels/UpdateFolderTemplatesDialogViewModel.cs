/*
 * Runs a modal dialog that lists the templates under a folder or data source that can be updated,
 * and then sends the user's selection as an update command. The constructor starts a catalog
 * query, and LoadCatalog receives the XML result. CreateTemplateViewModel turns each Templates
 * element into an UpdateFolderTemplatesOwnerTemplates whose dictionary maps template ids to shared
 * UpdateBaseTemplateViewModel instances, with dependencies linked by id. LoadCatalog then fills
 * Items with the highest version per template name. When the user confirms, ActionExecuted screens
 * checked templates whose names contain "$", builds the catalog XML from Items and the owner
 * dictionaries, and executes UpdateFolderTemplates. UpdateExecuted reports any warnings and closes
 * the dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Remoting;
using System.Windows;
using System.Xml.Linq;
using System.Xml.XPath;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Data.Contract.ModelElements;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Repository.WorkArea.Utils;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.Templatization.Source.Queries;
using JaldeMex.ProcessExpert.Templatization.Transient;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using Telerik.Windows.Controls.GridView;
using JaldeMex.ProcessExpert.Templatization.Extensions;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// View model for the Catalog dialog.
    /// </summary>
    public class UpdateFolderTemplatesDialogViewModel : BaseUpdateTemplateDialogViewModel, IContextualHelpProvider
    {
        /// <summary>
        /// Rows shown for selection: at most one wrap per template name, namely the highest version
        /// among templates that have a reference id and are not already up to date.
        /// </summary>
        private readonly ObservableCollection<UpdateWrapBaseTemplateViewModel> items = new ObservableCollection<UpdateWrapBaseTemplateViewModel>();
        /// <summary>
        /// A wrap for every template view model loaded, dependencies and up-to-date templates
        /// included; LoadCatalog compares against it to hide older versions.
        /// </summary>
        private readonly ObservableCollection<UpdateWrapBaseTemplateViewModel> allItems = new ObservableCollection<UpdateWrapBaseTemplateViewModel>();
        /// <summary>
        /// Every wrap that LoadCatalog added to Items, kept after replacements remove entries from
        /// Items so a second pruning pass can still visit each one.
        /// </summary>
        private readonly ObservableCollection<UpdateWrapBaseTemplateViewModel> itemsCopy = new ObservableCollection<UpdateWrapBaseTemplateViewModel>();
        /// <summary>
        /// One entry per Templates element in the loaded catalog; read by ActionExecuted,
        /// GetTemplateViewModel and LoadCatalog, and emptied by CleanupLoadedTemplates.
        /// </summary>
        private List<UpdateFolderTemplatesOwnerTemplates> ownerTemplatesList;
        /// <summary>
        /// Names of templates that failed Helper.CanUseDollarWithTemplate; their joined text forms
        /// the warning ActionExecuted shows.
        /// </summary>
        private List<string> dollarTemplates = new List<string>();
        /// <summary>
        /// Templates whose names contain "$" and that have an unfinished dependency; they are
        /// unchecked if the user accepts the "$" warning.
        /// </summary>
        private List<UpdateBaseTemplateViewModel> templatesWithDollar = new List<UpdateBaseTemplateViewModel>();
        private bool isEnabled = true;
        private bool includeSubFolders;
        private string newVersion;
        private UpdateWrapBaseTemplateViewModel selectedElementItem;

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateFolderTemplatesDialogViewModel"/> class.
        /// </summary>
        /// <param name="model">
        /// The model which can be a datasource or a folder.
        /// </param>
        /// <param name="frame">
        /// The frame owner.
        /// </param>
        /// <param name="dialog">
        /// The dialog.
        /// </param>
        public UpdateFolderTemplatesDialogViewModel(object model, IViewFrame frame, IModalDialogFeedback dialog)
            : base(model, frame, dialog)
        {
            // The field already starts false, so the setter's change check skips the reload here;
            // it matters that this runs before ownerTemplatesList exists, because a reload would
            // iterate that list.
            this.IncludeSubFolders = false;
            this.Description = Strings.MsgxUpdatexTemplateDialog;
            this.ownerTemplatesList = new List<UpdateFolderTemplatesOwnerTemplates>();
            // Starts the catalog load; the list on the previous line must already exist because
            // CleanupLoadedTemplates iterates it.
            this.GetTemplatesCatalog();
        }

        /// <summary>
        /// Gets the catalog.
        /// </summary>
        public ObservableCollection<UpdateWrapBaseTemplateViewModel> Items
        {
            get
            {
                return this.items;
            }
        }

        /// <summary>
        /// Gets the catalog.
        /// </summary>
        public ObservableCollection<UpdateWrapBaseTemplateViewModel> AllItems
        {
            get
            {
                return this.allItems;
            }
        }

        /// <summary>
        /// Gets the catalog.
        /// </summary>
        public ObservableCollection<UpdateWrapBaseTemplateViewModel> ItemsCopy
        {
            get
            {
                return this.itemsCopy;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating if scan include subfolders or not.
        /// </summary>
        public bool IncludeSubFolders
        {
            get
            {
                return this.includeSubFolders;
            }

            set
            {
                // Reloads only on a real change, so setting the same value leaves the current
                // catalog in place.
                if (this.includeSubFolders != value)
                {
                    this.includeSubFolders = value;
                    // Clears the current templates and queries again with the new subfolder flag;
                    // LoadCatalog is what later sets IsLock back to false and IsEnabled back to
                    // true.
                    this.GetTemplatesCatalog();
                    this.IsLock = true;
                    this.IsEnabled = false;
                    this.RaiseViewModelPropertyChanged("IncludeSubFolders");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is enabled.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return this.isEnabled;
            }

            set
            {
                this.isEnabled = value;
                this.RaiseViewModelPropertyChanged(() => this.IsEnabled);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the selected item row.
        /// </summary>
        public UpdateWrapBaseTemplateViewModel SelectedElementItem
        {
            get
            {
                return this.selectedElementItem;
            }

            set
            {
                // A null selection is ignored, so the previous row stays selected when the grid
                // clears its selection.
                if (value != null)
                {
                    this.selectedElementItem = value;
                    this.RaiseViewModelPropertyChanged(() => this.SelectedElementItem);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the new version for update catalog.
        /// </summary>
        public string NewVersion
        {
            get
            {
                return this.newVersion;
            }

            // Raises a change notification on every set, even when the value is unchanged.
            set
            {
                this.newVersion = value;
                this.RaiseViewModelPropertyChanged("NewVersion");
            }
        }

        /// <summary>
        /// The get templates catalog.
        /// </summary>
        private void GetTemplatesCatalog()
        {
            // Disables the dialog while the query runs; LoadCatalog enables it again at the end.
            this.IsEnabled = false;
            this.LockMessage = Strings.MsgxRetrievingInformation;
            // Clears Items and the owner dictionaries, so the new result is not merged into the
            // previous one.
            this.CleanupLoadedTemplates();

            // Passes the subfolder flag to the query; the XML result is handed to LoadCatalog
            // together with the callback's argument array.
            this.Context.Query<XElement>(
                new GetFolderUpdateTemplatesCatalog { Target = this.Model, IncludeSubFolders = this.IncludeSubFolders },
                this.LoadCatalog);
        }

        /// <summary>
        /// Perform an action depending on the user selection.
        /// </summary>
        /// <param name="args">
        /// The message box action result as a string.
        /// </param>
        protected override void ActionExecuted(object args)
        {
            // Compares string forms, so the check matches both a MessageBoxResult.Cancel value and
            // the plain string "Cancel".
            if ((MessageBoxResult.Cancel).ToString() == args.ToString())
            {
                this.Close();
                return;
            }

            string referenceId;
            string message = string.Empty;

            // Screens checked templates that are not yet up to date and have "$" in the name; each
            // owner contributes at most one entry, because of the break below.
            foreach (var ownerTemplates in this.ownerTemplatesList)
            {
                foreach (UpdateBaseTemplateViewModel templateVm in ownerTemplates.UpdateBaseTemplateViewModels.Values)
                {
                    referenceId = templateVm.ReferenceId;
                    // For example, a checked "Valve$" with a reference id and status Update passes
                    // this test, while an unchecked one or one with status Exist is skipped.
                    if (!templateVm.IsChecked || string.IsNullOrEmpty(referenceId) || templateVm.Status == CatalogItemStatus.Exist || !templateVm.NameToShow.Contains("$"))
                    {
                        continue;
                    }

                    // A template is treated specially only when at least one of its direct
                    // dependencies is not already present in the target.
                    if (templateVm.Dependencies.Any(d => d.Status != CatalogItemStatus.Exist))
                    {
                        var name = templateVm.NameToShow;
                        // The out message is overwritten on every call, so the dialog shows the
                        // text from the last check made.
                        if (!string.IsNullOrEmpty(name) && !Helper.CanUseDollarWithTemplate(name, out message))
                        {
                            this.dollarTemplates.Add(name);
                        }

                        // Recorded whether or not the name check passed, so accepting the warning
                        // unchecks templates that passed the check as well.
                        this.templatesWithDollar.Add(templateVm);
                        break;
                    }
                }
            }

            // For example, failing names "A$" and "B$" produce "A$,B$" in front of the message.
            var dollarTemplateNames = string.Join(",", this.dollarTemplates);
            bool isAutoDeferredSettings = Helper.GetAutoDeferredSettings();
            if (this.dollarTemplates.Count > 0)
            {
                var resultDialog = ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                    this.Frame,
                    dollarTemplateNames + " " + message + Strings.SkipOrUpdate, CommonResources.Resources.TextResources.Warning,
                    this.Frame.IconResourceKey,
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Exclamation);

                // Answering No leaves the dialog open with the selection unchanged and sends no
                // update command.
                if (resultDialog == MessageBoxResult.No)
                {
                    this.dollarTemplates.Clear();
                    dollarTemplateNames = string.Empty;

                    return;
                }

                // Answering Yes unchecks the recorded templates, then the update continues with
                // the rest.
                this.templatesWithDollar.ForEach(t => t.IsChecked = false);
            }

            // The dialog stays locked until UpdateExecuted closes it.
            this.IsLock = true;
            this.IsEnabled = false;
            this.LockMessage = Strings.UpdateTemplates;

            // Catalog dictionary.
            Context.Execute(
                new UpdateFolderTemplates { Target = this.Model, Catalog = this.GetDefinedCatalog(), isAutoDeferred = isAutoDeferredSettings }, this.UpdateExecuted);
        }

        /// <summary>
        /// Gets the defined catalog.
        /// </summary>
        /// <returns> A XML element with the catalog </returns>
        private XElement GetDefinedCatalog()
        {
            // Built in the shape LoadTemplates reads: Catalog, then the top-level element, then
            // one Templates element per selected root template.
            XElement xmlCatalog = new XElement("Catalog");

            // The element name comes from a resource string rather than a literal.
            XElement topLevelTemplatesElement = new XElement(Strings.TopLevelTemplates);
            xmlCatalog.Add(topLevelTemplatesElement);

            foreach (var filteredItem in this.Items)
            {
                // Only checked rows with a non-empty reference id produce a Templates element.
                if (filteredItem.IsChecked)
                {
                    XElement xmlTemplates = new XElement("Templates");

                    var wrapReferenceId = filteredItem.ReferenceId;

                    if (!string.IsNullOrEmpty(wrapReferenceId))
                    {
                        xmlTemplates.Add(new XAttribute("ReferenceID", filteredItem.ReferenceId));
                        xmlTemplates.Add(new XAttribute("TemplateID", filteredItem.Id));
                        // The element is attached to the catalog only if a matching template view
                        // model is found.
                        this.AddTemplateToCatalog(topLevelTemplatesElement, xmlTemplates, wrapReferenceId);
                    }
                }
            }

            return xmlCatalog;
        }

        private void AddTemplateToCatalog(XElement topLevelTemplatesElement, XElement xmlTemplates, string wrapReferenceId)
        {
            // A reference id with no matching view model makes the method return without adding
            // anything to the catalog.
            UpdateBaseTemplateViewModel rootTemplateViewModel = this.GetTemplateViewModel(xmlTemplates, wrapReferenceId);

            if (rootTemplateViewModel == null)
            {
                return;
            }

            // The root template's element comes first, followed by all of its dependencies.
            xmlTemplates.Add(rootTemplateViewModel.ToCatalogElement());
            AddDepenedenciesToCatalog(xmlTemplates, rootTemplateViewModel);
            topLevelTemplatesElement.Add(xmlTemplates);
        }

        private static void AddDepenedenciesToCatalog(XElement xmlTemplates, UpdateBaseTemplateViewModel templateVm)
        {
            // Depth-first and post-order. For example, if R depends on A and A depends on B, the
            // children are R, B, A. A dependency reached through two paths is added once for each
            // path.
            foreach (UpdateBaseTemplateViewModel dependencyVm in templateVm.Dependencies)
            {
                AddDepenedenciesToCatalog(xmlTemplates, dependencyVm);
                xmlTemplates.Add(dependencyVm.ToCatalogElement());
            }
        }

        /// <summary>
        /// Gets the template view model.
        /// </summary>
        /// <param name="xmlTemplates">
        /// The xml templates.
        /// </param>
        /// <param name="wrapReferenceId">
        /// The reference id of the template.
        /// </param>
        /// <returns>
        /// Template view model with the given reference id if it was found. In other case, the method returns null.
        /// </returns>
        private UpdateBaseTemplateViewModel GetTemplateViewModel(XElement xmlTemplates, string wrapReferenceId)
        {
            // Linear search across all owners that returns the first view model whose ReferenceId
            // matches exactly, using an ordinal and case-sensitive comparison.
            UpdateBaseTemplateViewModel result = null;

            foreach (var ownerTemplates in this.ownerTemplatesList)
            {
                foreach (UpdateBaseTemplateViewModel templateViewModel in ownerTemplates.UpdateBaseTemplateViewModels.Values)
                {
                    if (wrapReferenceId.Equals(templateViewModel.ReferenceId))
                    {
                        result = templateViewModel;
                        break;
                    }
                }

                // Stops scanning the remaining owners once a match is found in the inner loop.
                if (result != null)
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Creates the catalog from the loaded templates.
        /// </summary>
        /// <param name="catalog">
        /// The xml templates catalog.
        /// </param>
        /// <param name="args">
        /// The args.
        /// </param>
        private void LoadCatalog(XElement catalog, object[] args)
        {
            // Sets the base class flag before any template view models are created.
            UpdateInProcess = true;
            // Fills ownerTemplatesList from the XML; the loops below read only those view models.
            this.LoadTemplates(catalog);

            foreach (UpdateFolderTemplatesOwnerTemplates templates in this.ownerTemplatesList)
            {
                foreach (UpdateBaseTemplateViewModel templateViewModel in templates.UpdateBaseTemplateViewModels.Values)
                {
                    // Every loaded template gets a wrap in AllItems, including templates that are
                    // skipped for Items below.
                    var wrap = templateViewModel.RegisterWrap();
                    AllItems.Add(wrap);

                    // Only root templates that have a reference id and are not already up to date
                    // can become rows.
                    if (string.IsNullOrEmpty(templateViewModel.ReferenceId) || templateViewModel.Status == CatalogItemStatus.Exist)
                    {
                        continue;
                    }

                    // Version.Parse expects two to four numeric components, and a malformed or
                    // null string throws.
                    var templateViewModelVersion = ParseVersion(templateViewModel.Version);

                    if (Items != null && Items.Any(i => i.NameToShow.Equals(templateViewModel.NameToShow, StringComparison.OrdinalIgnoreCase) && 
                        ParseVersion(i.Version) >= templateViewModelVersion))
                    {
                        continue;
                    }

                    var previousVersion = Items != null 
                                              ? Items.FirstOrDefault(
                                                  i =>
                                                  i.NameToShow.Equals(templateViewModel.NameToShow, StringComparison.OrdinalIgnoreCase)
                                                  && ParseVersion(i.Version) <= templateViewModelVersion)
                                              : null;
                    if (previousVersion != null)
                    {
                        Items.Remove(previousVersion);
                    }

                    // Adds the same wrap to both lists, so the removal below finds it in Items.
                    var itemWrap = templateViewModel.RegisterWrap();
                    Items.Add(itemWrap);
                    ItemsCopy.Add(itemWrap);
                }
            }

            // Second pass: a row is hidden when any loaded template with the same name has a
            // strictly higher version, even if that template is up to date or only a dependency.
            // For example, "Pump" 1.2 is removed if AllItems holds "Pump" 2.0.
            foreach (var item in ItemsCopy)
            {
                if (AllItems != null && AllItems.Any() && AllItems.Any(i => i.NameToShow.Equals(item.NameToShow, StringComparison.OrdinalIgnoreCase) && ParseVersion(i.Version) > ParseVersion(item.Version)))
                {
                    Items.Remove(item);
                }
            }

            // Unlocks only after both passes, so the user never sees the intermediate list.
            this.IsLock = false;
            this.IsEnabled = true;
            // An empty list means nothing under the target needs updating.
            if (Items.Any())
            {
                return;
            }

            // Offers a wider scan before giving up, but only when subfolders were not yet
            // included.
            if (!this.IncludeSubFolders)
            {
                var result = this.Context.ShowMessageBlockingAll(
                    Strings.MsgxUpdatexAlreadyUpdatedScanFolders,
                    new MessageDialog
                    {
                        CommandHeader = Strings.LxUpdate,
                        AssociatedTargets = new List<object> { this.Model }
                    },
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Question,
                    MessageBoxResult.OK,
                    null);

                if (result == MessageBoxResult.Yes)
                {
                    // The setter clears the data and re-queries, so this method runs again with
                    // subfolders included.
                    this.IncludeSubFolders = true;
                }
                else
                {
                    // Declining the wider scan closes the dialog as cancelled.
                    this.Close(MessageBoxResult.Cancel);
                }
            }
            else
            {
                // With subfolders already included there is nothing left to try, so the user is
                // informed and the dialog closes as cancelled.
                this.Context.ShowMessageBlockingAll(
                    Strings.MsgxUpdatexAlreadyUpdated,
                    new MessageDialog
                        {
                            CommandHeader = Strings.LxUpdate,
                            AssociatedTargets = new List<object> { this.Model }
                        },
                    MessageBoxButton.OK,
                    MessageBoxImage.Information,
                    MessageBoxResult.OK,
                    null);

                this.Close(MessageBoxResult.Cancel);
            }
        }

        private static Version ParseVersion(string input)
        {
            // Version compares each component as a number, so "1.10" is higher than "1.9", whereas
            // a string comparison would order them the other way.
            return Version.Parse(input);
        }

        /// <summary>
        /// Method to get the template dependencies for the templates selected.
        /// </summary>
        /// <param name="templateViewModel">
        /// Template viewModel containing the dependencies.
        /// </param>
        /// <param name="dependenciesList">
        /// List to fill with the dependencies list.
        /// </param>
        private void GetTemplateDependencies(UpdateBaseTemplateViewModel templateViewModel, List<UpdateBaseTemplateViewModel> dependenciesList)
        {
            // Collects dependencies depth-first, deepest first; the Contains check keeps each one
            // once and skips those whose status is Exist.
            foreach (var dependencyVm in templateViewModel.Dependencies)
            {
                this.GetTemplateDependencies(dependencyVm, dependenciesList);

                if (!dependenciesList.Contains(dependencyVm) && dependencyVm.Status != CatalogItemStatus.Exist)
                {
                    dependenciesList.Add(dependencyVm);
                }
            }
        }

        /// <summary>
        /// Loads the templates.
        /// </summary>
        /// <param name="xmlCatalog">
        /// The xml templates catalog.
        /// </param>
        private void LoadTemplates(XElement xmlCatalog)
        {
            // Each Templates element under TopLevelTemplates becomes one owner entry; any other
            // elements are ignored.
            foreach (XElement xmlTemplatesElement in xmlCatalog.XPathSelectElements("./TopLevelTemplates/Templates"))
            {
                this.CreateTemplateViewModel(xmlTemplatesElement);
            }
        }

        /// <summary>
        /// Creates the template view model.
        /// </summary>
        /// <param name="xmlTemplatesElement">
        /// The templates element containing the view model data.
        /// </param>
        private void CreateTemplateViewModel(XElement xmlTemplatesElement)
        {
            // The reference id and path belong to the whole Templates element, and TemplateID
            // names its root template.
            var wrapReferenceId = xmlTemplatesElement.GetAttributeValue("ReferenceID");
            var wrapPath = xmlTemplatesElement.GetValue("ReferencePath");

            var templateId = xmlTemplatesElement.GetAttributeValue("TemplateID");

            // A new owner is created for each element, so two elements that list the same template
            // id produce separate view models.
            var ownerTemplates = new UpdateFolderTemplatesOwnerTemplates(this.Frame);
            ownerTemplates.OwnerTemplateReferenceId = wrapReferenceId;
            this.ownerTemplatesList.Add(ownerTemplates);

            var xmlTemplateElements = xmlTemplatesElement.XPathSelectElements("./Template");
            foreach (XElement xmlTemplateElement in xmlTemplateElements)
            {
                var id = xmlTemplateElement.GetAttributeValue("ID");
                UpdateBaseTemplateViewModel templateViewModel;

                // Reuses a view model that an earlier Dependencies list created as a placeholder,
                // filling it with this element's data.
                if (ownerTemplates.UpdateBaseTemplateViewModels.ContainsKey(id))
                {
                    templateViewModel = ownerTemplates.UpdateBaseTemplateViewModels[id];
                }
                else
                {
                    templateViewModel = new UpdateBaseTemplateViewModel(this);
                    ownerTemplates.UpdateBaseTemplateViewModels.Add(id, templateViewModel);
                }

                templateViewModel.Attributes = xmlTemplateElement.GetAttributes();

                templateViewModel.NameToShow = xmlTemplateElement.GetValue("Identifier");

                templateViewModel.Id = id;
                // Only the root template receives the reference id, which makes it eligible for
                // Items and lets GetTemplateViewModel find it.
                if (id.Equals(templateId))
                {
                    templateViewModel.ReferenceId = wrapReferenceId;
                    templateViewModel.Path = wrapPath;
                }

                templateViewModel.Version = xmlTemplateElement.GetValue("Version");
                templateViewModel.NewVersion = xmlTemplateElement.TryGetValue("NewVersion");
                templateViewModel.NewBuildVersion = xmlTemplateElement.TryGetAttributeValue("NewBuildVersion");
                templateViewModel.NewMajorVersion = xmlTemplateElement.TryGetAttributeValue("NewMajorVersion");
                templateViewModel.NewMinorVersion = xmlTemplateElement.TryGetAttributeValue("NewMinorVersion");
                templateViewModel.SetClassName(xmlTemplateElement.GetValue("Class"));
                templateViewModel.Description = xmlTemplateElement.TryGetValue("Description");
                templateViewModel.TemplateState = xmlTemplateElement.TryGetValue("State");
                templateViewModel.Signature = xmlTemplateElement.GetValue("Signature");

                // A missing or unrecognised State value falls back to OnlyUsable.
                StateType stateType;
                if (!Enum.TryParse(xmlTemplateElement.TryGetValue("State"), out stateType))
                {
                    stateType = StateType.OnlyUsable;
                }

                templateViewModel.State = stateType;
                templateViewModel.Status =
                    templateViewModel.Attributes.ContainsKey("Exist") && bool.Parse(templateViewModel.Attributes["Exist"])
                        ? templateViewModel.Version == templateViewModel.NewVersion || string.IsNullOrEmpty(templateViewModel.NewVersion)
                              ? CatalogItemStatus.Exist
                              : CatalogItemStatus.Update
                        : CatalogItemStatus.New;
                // Every template starts with the same target state and version strategy, whatever
                // its current values.
                templateViewModel.NewTemplateState = StateType.Usable;
                templateViewModel.NewTemplateVersionStrategy = UpdateVersionStrategy.NewBuild;

                // Every template in the element, not just the root, gets the element's reference
                // path.
                templateViewModel.Path = wrapPath;

                // Dependencies is a comma-separated list of template ids within the same owner.
                var dependencies = xmlTemplateElement.TryGetValue("Dependencies");
                if (!string.IsNullOrEmpty(dependencies))
                {
                    // Split does not trim, so an entry such as " B" is a different key from "B".
                    foreach (string dependencyItem in dependencies.Split(','))
                    {
                        UpdateBaseTemplateViewModel dependencyViewModel;
                        // A dependency that has not been read yet gets an empty placeholder; when
                        // its Template element appears later in the same owner, the code above
                        // fills it in.
                        if (ownerTemplates.UpdateBaseTemplateViewModels.ContainsKey(dependencyItem))
                        {
                            dependencyViewModel = ownerTemplates.UpdateBaseTemplateViewModels[dependencyItem];
                        }
                        else
                        {
                            dependencyViewModel = new UpdateBaseTemplateViewModel(this);
                            ownerTemplates.UpdateBaseTemplateViewModels.Add(dependencyItem, dependencyViewModel);
                        }

                        templateViewModel.AddDependency(dependencyViewModel);
                    }
                }
            }
        }

        /// <summary>
        /// Update command executed.
        /// </summary>
        /// <param name="result">
        /// The result of command invocation.
        /// </param>
        /// <param name="e">
        /// Captures additional arguments of the target event or delegate, allowing us to use the same event/delegate for different purpose (without casting).
        /// </param>
        private void UpdateExecuted(CommandInvocation result, object[] e)
        {
            // Warnings are shown only when the command succeeded and returned an
            // UpdateFolderTemplatesResult.
            if (result.Result.IsSuccess && result.Result is ResultObject<UpdateFolderTemplatesResult>)
            {
                var updateResult = result.Result as ResultObject<UpdateFolderTemplatesResult>;
                if (updateResult != null && updateResult.Result != null && updateResult.Result.WarningMessages.Any())
                {
                    var message = string.Empty;
                    foreach (var item in updateResult.Result.WarningMessages)
                    {
                        // Each warning goes on its own line, and the text ends with a trailing
                        // newline.
                        message = message + item + Environment.NewLine;
                    }

                    this.Context.ShowDetailedMessageBlockingAll(
                        Strings.UpdatedCompletedWithWarnings,
                        message,
                        new MessageDialog
                        {
                            CommandHeader = Strings.LxUpdate,
                            AssociatedTargets = new List<object> { this.Model }
                        },
                        MessageBoxButton.OK,
                        MessageBoxImage.Exclamation,
                        MessageBoxResult.OK);
                }
            }

            // Closes on every result, including failures, which get no message here.
            this.Close();
        }

        /// <summary>
        /// The clean up managed resources.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            // Releases the loaded template view models before the base class runs its own cleanup.
            this.CleanupLoadedTemplates();
            base.CleanUpmanagedResources();
        }

        /// <summary>
        /// The clean up loaded templates.
        /// </summary>
        private void CleanupLoadedTemplates()
        {
            // Empties each owner's dictionary as well as the list that holds the owners.
            this.Items.Clear();
            foreach (UpdateFolderTemplatesOwnerTemplates ownerTemplateVm in this.ownerTemplatesList)
            {
                ownerTemplateVm.UpdateBaseTemplateViewModels.Clear();
            }

            this.ownerTemplatesList.Clear();
        }

        /// <summary>
        /// Gets the help context and topic for this item.
        /// </summary>
        /// <param name="item">
        /// Contextual help data.
        /// </param>
        /// <param name="invokeContext">
        /// Invocation context.
        /// </param>
        /// <returns>
        /// The help context.
        /// </returns>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Returns the same fixed help topic for every request.
            return new HelpContext("GT.TemplateUpdateDialog", false, string.Empty);
        }

        /// <summary>
        /// Determines whether this instance can handle contextual help for the specified contextual data.
        /// </summary>
        /// <param name="item">
        /// Contextual help data.
        /// </param>
        /// <param name="invokeContext">
        /// Invocation context.
        /// </param>
        /// <returns>
        /// Is True if this instance can handle help for the specified item; otherwise, False.
        /// </returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Handles help only when no specific help item is given.
            return item.HelpItem == null;
        }
    }
}
