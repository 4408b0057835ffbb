/*
 * Drives a template save dialog: it collects a new identifier, version, state and change
 * description, and sends them as a SaveTemplate command for the editor's current aggregate. The
 * constructor seeds defaults from the editor's original template and starts an asynchronous query.
 * When that query answers, UpdateDialogState fills the candidate version list and the affected
 * groups, and may ask the user to switch to save-as. Choosing an option (OptionCommand, then
 * ChangeOption, then SelectedOption, then SaveOptionChanged) rewrites the shared version string
 * from that list. Save validates the input and hands SaveTemplate to the editor as a callback.
 * SaveResult then reports the outcome and closes the dialog through the modal feedback object.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using Helper = JaldeMex.ProcessExpert.TemplatizationWorkArea.Helper;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
    #region Using Directives
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Security;
    using System.Windows;
    using CommandTriggers = JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandTriggers;
    using IContextMenuCommand = JaldeMex.ProcessExpert.ClientEssentials.Commands.IContextMenuCommand;
    using Queries = JaldeMex.ProcessExpert.Templatization.Queries;
    using Group = JaldeMex.ProcessExpert.Templatization.Group;
    using Strings = JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base.Strings;
    using Commands = JaldeMex.ProcessExpert.Templatization.Commands;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
    using JaldeMex.ProcessExpert.ServiceCommunication;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components;
    using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
    using JaldeMex.ProcessExpert.Utilities.MVVM;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;
    #endregion

    /// <summary>
    /// This class contains properties that the SaveDialog UserControl can data bind to.
    /// </summary>    
    public class SaveDialogViewModel : InteractiveViewModelBase, ILocationConsumer, IContextualHelpProvider, INotifiable
    {
        /// <summary>
        /// Shown until the query supplies a version; it has three dot-separated parts, so Major,
        /// Minor and Build can still index into it. Save rejects it because "?" does not parse as
        /// an integer.
        /// </summary>
        private const string UndefinedVersion = "?.?.?";
        /// <summary>
        /// Slot 0 holds the original version; SaveOptionChanged reads slot 1 for NewBuild and
        /// Other, slot 2 for NewMinor and slot 3 for NewMajor, and any of slots 1 to 3 may be null.
        /// </summary>
        private List<System.Version> versions;
        /// <summary>
        /// Assigned only when the query reports the template as used, and then passed as OldState
        /// in the SaveTemplate command.
        /// </summary>
        private JaldeMex.ProcessExpert.Templatization.StateType oldSelectedState;
        /// <summary>
        /// Single source for Version, Major, Minor and Build; it must keep at least three
        /// dot-separated parts, or the Minor and Build getters throw an index error.
        /// </summary>
        private string version = UndefinedVersion;
        private string changeDescription = string.Empty;
        private SaveOption selectedOption;
        private StateType selectedState;
        private bool isSaveAs = false;
        private bool isLoading = true;
        private string loadingInformation = string.Empty;
        private string fullLocationsName = string.Empty;
        private List<IContextMenuCommand> menuCommands;
        private RelayCommand<string> optionCommand;
        private RelayCommand<object> saveCommand;
        private bool isSaving;
        private bool isUsed;
        private bool isAllowedEdit;

        /// <summary>
        /// May be null when the three-argument constructor is used; closing the dialog after a
        /// successful save, or on a declined save-as prompt, only happens when it is set.
        /// </summary>
        private readonly IModalDialogFeedback dialog;

        [RaisePropertyChanged]
        public List<IContextMenuCommand> MenuCommands
        {
            get
            {
                return this.menuCommands;
            }

            set
            {
                if (this.menuCommands != value)
                {
                    this.menuCommands = value;

                    this.RaiseViewModelPropertyChanged("MenuCommands");
                }
            }
        }

        /// <summary>
        /// Gets or sets the groups that will be modified with the save
        /// </summary>
        public List<Group> Locations { get; private set; }

        /// <summary>
        /// Gets or sets the groups that will be modified with the save separated by comma
        /// </summary>
        public string FullLocationsName
        {
            get
            {
                return this.fullLocationsName;
            }

            set
            {
                // No equality check, so every assignment raises a change notification, even when
                // the value is the same.
                this.fullLocationsName = value;

                this.RaiseViewModelPropertyChanged("FullLocationsName");
            }
        }

        /// <summary>
        /// Gets the user context for the current session of the application.
        /// </summary>
        public BaseTemplateEditorContext Context
        {
            get
            {
                // Direct cast, so a frame whose ContextInfo is not a BaseTemplateEditorContext
                // throws InvalidCastException on first use.
                return (BaseTemplateEditorContext)this.Frame.ContextInfo;
            }
        }

        private BaseTemplate BaseTemplate
        {
            get
            {
                return (BaseTemplate)this.Model;
            }
        }
        
        /// <summary>
        /// Backing field of Identifier, the identifier the user may edit; Save validates it and
        /// sends it as NewIdentifier.
        /// </summary>
        private string menuHeaderName;

        [RaisePropertyChanged]
        public string Identifier
        {
            get
            {
                return this.menuHeaderName;
            }

            set
            {
                if (this.menuHeaderName != value)
                {
                    this.menuHeaderName = value;
                    this.RaiseViewModelPropertyChanged("Identifier");
                }
            }
        }

        public string Version
        {
            get
            {
                return this.version;
            }

            set
            {
                // Major, Minor and Build are derived from this string, so all three are notified
                // together with Version.
                this.version = value;
                this.RaiseViewModelPropertyChanged("Version");
                this.RaiseViewModelPropertyChanged("Minor");
                this.RaiseViewModelPropertyChanged("Major");
                this.RaiseViewModelPropertyChanged("Build");
            }
        }

        public string Major
        {
            get
            {
                // Returns the first dot-separated part, for example "1" from "1.2.3"; the string
                // is re-split on every read.
                return this.version.Split('.')[0];
            }

            set
            {
                // This local array shadows the versions field; the chosen part is replaced and the
                // parts rejoined, so setting Minor to "5" on "1.2.3" gives "1.5.3". The result is
                // assigned through Version so that all four notifications fire.
                string[] versions = this.version.Split('.');
                versions[0] = value;
                this.Version = string.Join(".", versions);
            }
        }

        public string Minor
        {
            get
            {
                // Index 1 needs at least two dots in the version string, for example "1.2.3" gives
                // "2".
                return this.version.Split('.')[1];
            }

            set
            {
                string[] versions = this.version.Split('.');
                versions[1] = value;
                this.Version = string.Join(".", versions);
            }
        }

        public string Build
        {
            get
            {
                // Index 2 needs three parts; for "1.2.3" it returns "3".
                return this.version.Split('.')[2];
            }

            set
            {
                string[] versions = this.version.Split('.');
                versions[2] = value;
                this.Version = string.Join(".", versions);
            }
        }

        public string ChangeDescription
        {
            get
            {
                return this.changeDescription;
            }

            set
            {
                if (this.changeDescription == value)
                {
                    return;
                }

                this.changeDescription = value;
                this.RaiseViewModelPropertyChanged("ChangeDescription");
            }
        }
        
        public SaveOption SelectedOption
        {
            get
            {
                return this.selectedOption;
            }

            set
            {
                // Selecting the same option again returns here without recomputing Version, which
                // is why UpdateDialogState calls SaveOptionChanged itself.
                if (this.selectedOption == value)
                {
                    return;
                }

                this.selectedOption = value;
                // Version is recomputed before SelectedOption is announced, so bindings that react
                // to the option already see the matching version.
                this.SaveOptionChanged();
                this.RaiseViewModelPropertyChanged("SelectedOption");
            }
        }

        public StateType SelectedState
        {
            get
            {
                return this.selectedState;
            }

            set
            {
                if (this.selectedState == value)
                {
                    return;
                }

                this.selectedState = value;
                this.RaiseViewModelPropertyChanged("SelectedState");
            }
        }

        public StateType OldSelectedState
        {
            get
            {
                return this.oldSelectedState;
            }

            set
            {
                if (this.oldSelectedState == value)
                {
                    return;
                }

                this.oldSelectedState = value;
                this.RaiseViewModelPropertyChanged("OldSelectedState");
            }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether the save template operation has been requested in the ribbon menu.
        /// </summary>
        public bool IsSaveAs
        {
            get
            {
                return this.isSaveAs;
            }

            set
            {
                if (this.isSaveAs == value)
                {
                    return;
                }

                this.isSaveAs = value;
                this.RaiseViewModelPropertyChanged("IsSaveAs");
            }
        }

        public string LoadingInformation
        {
            get
            {
                return this.loadingInformation;
            }

            set
            {
                if (this.loadingInformation == value)
                {
                    return;
                }

                this.loadingInformation = value;
                this.RaiseViewModelPropertyChanged("LoadingInformation");
            }
        }
                
        /// <summary>
        /// Gets the OptionCommand.
        /// </summary>
        [RaisePropertyChanged]
        public RelayCommand<string> OptionCommand
        {
            get
            {
                return this.optionCommand;
            }

            private set
            {
                if (this.optionCommand != value)
                {
                    this.optionCommand = value;

                    this.RaiseViewModelPropertyChanged("OptionCommand");
                }
            }
        }

        /// <summary>
        /// Gets the SaveCommand.
        /// </summary>
        [RaisePropertyChanged]
        public RelayCommand<object> SaveCommand
        {
            get
            {
                return this.saveCommand;
            }

            private set
            {
                if (this.saveCommand != value)
                {
                    this.saveCommand = value;

                    this.RaiseViewModelPropertyChanged("SaveCommand");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this is saving. 
        /// </summary>
        [RaisePropertyChanged]
        public bool IsSaving
        {
            get
            {
                return this.isSaving;
            }

            private set
            {
                if (this.isSaving != value)
                {
                    this.isSaving = value;

                    this.RaiseViewModelPropertyChanged("IsSaving");
                }
            }
        }
        
        /// <summary>
        /// Gets a value indicating whether the template was modified.
        /// </summary>
        public bool IsTemplateModified { get; private set; }
        
        /// <summary>
        /// Gets a value indicating whether the Template is used inside a group. 
        /// </summary>
        [RaisePropertyChanged]
        public bool IsUsed
        {
            get
            {
                return this.isUsed;
            }

            private set
            {
                if (this.isUsed != value)
                {
                    this.isUsed = value;

                    this.RaiseViewModelPropertyChanged("IsUsed");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the dialog is loading. 
        /// </summary>
        public bool IsLoading
        {
            get
            {
                return this.isLoading;
            }

            set
            {
                // Always raises a notification, even when the value does not change.
                this.isLoading = value;
                this.RaiseViewModelPropertyChanged("IsLoading");
            }
        }

        /// <summary>
        /// Gets a value indicating whether the new Version fields is allowed to be edited by the user.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsAllowEdit
        {
            get
            {
                return this.isAllowedEdit;
            }

            private set
            {
                if (this.isAllowedEdit != value)
                {
                    this.isAllowedEdit = value;

                    this.RaiseViewModelPropertyChanged("IsAllowEdit");
                }
            }
        }
        
        /// <summary>
        /// Initializes a new instance of the SaveDialogViewModel class.
        /// </summary>
        public SaveDialogViewModel(BaseTemplate sender, IViewFrame frame, bool isSaveAs, IModalDialogFeedback dialogOwner)
            : base(sender, frame)
        {
            // Both fields are stored before SetDefaultValues runs, because that method reads
            // isSaveAs to choose the first option.
            this.dialog = dialogOwner;
            this.isSaveAs = isSaveAs;

            this.SetDefaultValues();
            
            this.SaveCommand = new RelayCommand<object>(this.Save);
            this.OptionCommand = new RelayCommand<string>(this.ChangeOption);

            // Registers for template-creation notifications; Notify unsubscribes after it shows
            // the first matching warning.
            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Subscribe<TemplateCreationNotification>(this);
        }

        /// <summary>
        /// Builds the dialog without a feedback owner, so a successful save does not close anything
        /// from here.
        /// </summary>
        public SaveDialogViewModel(BaseTemplate sender, IViewFrame frame, bool isSaveAs)
            : this(sender, frame, isSaveAs, null)
        {
        }

                #region Private Methods

        private void SetDefaultValues()
        {
            this.IsLoading = true;
            this.LoadingInformation = Strings.GettingSaveInformation;

            this.Identifier = this.BaseTemplate.Identifier;
            // Captured once at construction and sent unchanged as IsTemplateModified, even if the
            // template changes while the dialog is open.
            this.IsTemplateModified = this.BaseTemplate.IsModified;
            // Formats exactly three components, so the version string stays in the
            // Major.Minor.Build shape that the part properties need.
            this.Version = string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}", this.Context.Editor.Original.Version.Major, this.Context.Editor.Original.Version.Minor, this.Context.Editor.Original.Version.Build);
            this.SelectedState = this.BaseTemplate.State;
            // Seeds all four slots, so SaveOptionChanged can index slots 1 to 3 before the query
            // returns; null slots display as "?.?.?".
            this.versions = new List<System.Version> { this.Context.Editor.Original.Version, null, null, null };
            this.UpdateMenu();
            // Save-as starts on NewBuild; otherwise AddToLibrary takes the default branch of
            // SaveOptionChanged and shows the original version.
            this.SelectedOption = this.isSaveAs ? SaveOption.NewBuild : SaveOption.AddToLibrary;
            // Runs asynchronously; until the continuation runs, IsLoading stays true and Locations
            // is still null.
            var invocation =
                this.Frame.DomainObjectService.ExecuteQuery(
                    new Queries.GetSaveVersionOptions { Target = this.Context.Editor.Original });
            invocation.ProceedWith(
                () =>
                    {
                        // Casts the invocation result to the save-information result type; the
                        // dialog state is only completed inside this continuation.
                        this.UpdateDialogState(((ResultObject<Queries.SaveTemplateInformationResult>)invocation.Result).Result);
                    });
        }
                        
        /// <summary>
        /// This method is responsable for initialize the save process
        /// </summary>
        /// <param name="parameter">Not in use</param>
        private void Save(object parameter)
        {
            // Rejects null, empty and whitespace-only identifiers with a blocking error message
            // and stops the save.
            if (string.IsNullOrEmpty(this.Identifier) || string.IsNullOrWhiteSpace(this.Identifier))
            {
                var message = string.Format(CultureInfo.CurrentCulture, Strings.EmptyValueError, Strings.Identifier);
                this.Context.ShowMessageBlockingAll(message, new MessageDialog { CommandHeader = CommonResources.Resources.TextResources.LabelError, Title = string.Format(CultureInfo.CurrentCulture, Strings.TemplateFormat, this.BaseTemplate.Identifier, this.Version), AssociatedTargets = new List<object> { this.BaseTemplate } }, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                return;
            }

            string message1;
            // The helper returns false together with a message describing why the identifier
            // cannot be used; that message is then shown as the error text.
            if (!Helper.CanUseDollarWithTemplate(this.Identifier, out message1))
            {
                var message = string.Format(CultureInfo.CurrentCulture, message1);
                this.Context.ShowMessageBlockingAll(message, new MessageDialog { CommandHeader = CommonResources.Resources.TextResources.LabelError, Title = string.Format(CultureInfo.CurrentCulture, Strings.TemplateFormat, this.BaseTemplate.Identifier, this.Version), AssociatedTargets = new List<object> { this.BaseTemplate } }, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                return;
            }
            
            int number;
            // All three parts must parse as invariant-culture integers; for example "1.?.3" fails
            // here, so the int.Parse calls in SaveTemplate only see parts that passed this check.
            if (!new[] { this.Major, this.Minor, this.Build }.All(p => int.TryParse(p, NumberStyles.Integer, CultureInfo.InvariantCulture, out number)))
            {
                var message = string.Format(CultureInfo.CurrentCulture, Strings.VersionInvalid, this.Version);
                this.Context.ShowMessageBlockingAll(message, new MessageDialog { CommandHeader = CommonResources.Resources.TextResources.LabelError, Title = string.Format(CultureInfo.CurrentCulture, Strings.TemplateFormat, this.BaseTemplate.Identifier, this.Version), AssociatedTargets = new List<object> { this.BaseTemplate } }, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                return;
            }

            // The change description is required with the same null, empty or whitespace rule as
            // the identifier.
            if (string.IsNullOrEmpty(this.ChangeDescription) || string.IsNullOrWhiteSpace(this.ChangeDescription))
            {
                var message = string.Format(CultureInfo.CurrentCulture, Strings.EmptyValueError, Strings.ChangeDescription);
                this.Context.ShowMessageBlockingAll(message, new MessageDialog { CommandHeader = CommonResources.Resources.TextResources.LabelError, Title = string.Format(CultureInfo.CurrentCulture, Strings.TemplateFormat, this.BaseTemplate.Identifier, this.Version), AssociatedTargets = new List<object> { this.BaseTemplate } }, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                return;
            }

            // Marks the dialog busy before the editor is asked to save; SaveResult or CancelSave
            // clear the flag again.
            this.IsSaving = true;
            // The editor decides when to call SaveTemplate back, so the command is not sent
            // directly from here.
            this.Context.Editor.RaiseTemplateSave(true, this.SaveTemplate);
        }
        
        /// <summary>
        /// This method will be call if the save operation was canceled or if the dialog is being disposed
        /// </summary>
        public void CancelSave()
        {
            this.IsSaving = false;
        }
        
        /// <summary>
        /// Executes the <see cref="Commands.SaveTemplate"/> command with feedback.
        /// </summary>
        private void SaveTemplate()
        {
            // Locations must already be filled by UpdateDialogState, because the groups are cast
            // to Entity for the command. Each version part is parsed again to build a
            // System.Version, for example "1.2.3" becomes new Version(1, 2, 3). SaveResult
            // receives the outcome.
            this.Context.ExecuteWithFeedback(this.Context.Editor.AggregateViewModel, new Commands.SaveTemplate
            {
                Target = this.Context.Editor.Aggregate,
                Locations = this.Locations.Cast<Entity>().ToList(),
                Original = this.Context.Editor.Original,
                NewIdentifier = this.Identifier,
                NewVersion = new System.Version(int.Parse(this.Major, CultureInfo.InvariantCulture), int.Parse(this.Minor, CultureInfo.InvariantCulture), int.Parse(this.Build, CultureInfo.InvariantCulture)),
                NewState = this.SelectedState,
                OldState = this.OldSelectedState,
                NewChangeDescription = this.ChangeDescription,
                IsSaveAs = this.isSaveAs,
                IsTemplateModified = this.IsTemplateModified,
            }, this.SaveResult, TemplatizationContext.GlobalFaultSuppression);
        }
        
        private void SaveResult(CommandInvocation result, params object[] e)
        {
            // A missing invocation, a missing result or an unsuccessful result all end the save:
            // IsSaving is cleared and the method returns.
            if (result == null || result.Result == null || !result.Result.IsSuccess)
            {
                this.IsSaving = false;
                // An error is shown only when a result exists and its fault is not a
                // ConcurrentUsageFault; the graphic resource key stays null when the template has
                // no graphic design.
                if (result != null && result.Result != null && !(result.Result.Fault is ConcurrentUsageFault))
                {
                    var item = this.BaseTemplate;
                    GraphicDesign design = this.Context.GetGraphicDesign(item);
                    string key = null;
                    if (design != null)
                    {
                        key = design.GraphicResourceKey;
                    }

                    TemplatizationContext.Error(
                        this,
                        string.Format(CultureInfo.InvariantCulture, Strings.TitleFormat, this.BaseTemplate.Identifier, this.Version, CommonResources.Resources.TextResources.LabelError),
                        result.Result.ReasonForFailure,
                        key);
                }

                return;
            }

            // Success is only handled when a feedback owner exists: the flags are cleared, the
            // editor receives the SaveTemplateResult through OnSave, and the dialog closes with
            // OK.
            if (this.dialog != null)
            {
                this.IsLoading = false;
                this.IsSaving = false;
                this.Context.Editor.OnSave(((ResultObject<Commands.SaveTemplateResult>)result.Result).Result);

                this.dialog.Invoked(MessageBoxResult.OK);
            }
        }

        private void SaveOptionChanged()
        {
            // Maps the option to a slot of versions. With versions holding 1.0.0, 1.0.1, 1.1.0 and
            // 2.0.0, NewBuild shows "1.0.1", NewMinor "1.1.0", NewMajor "2.0.0", and any other
            // value shows "1.0.0".
            switch (this.SelectedOption)
            {
                case SaveOption.NewBuild:
                    this.Version = this.versions[1] == null ? UndefinedVersion : this.versions[1].ToString();
                    this.IsAllowEdit = false;
                    break;
                case SaveOption.NewMinor:
                    this.Version = this.versions[2] == null ? UndefinedVersion : this.versions[2].ToString();
                    this.IsAllowEdit = false;
                    break;
                case SaveOption.NewMajor:
                    this.Version = this.versions[3] == null ? UndefinedVersion : this.versions[3].ToString();
                    this.IsAllowEdit = false;
                    break;
                // Other starts from the same slot as NewBuild but is the only option that makes
                // the version fields editable.
                case SaveOption.Other:
                    this.Version = this.versions[1] == null ? UndefinedVersion : this.versions[1].ToString();
                    this.IsAllowEdit = true;
                    break;
                default:
                    // Slot 0 is filled both when defaults are seeded and when UpdateDialogState
                    // rebuilds the list, so no null check is made here.
                    this.Version = this.versions[0].ToString();
                    this.IsAllowEdit = false;
                    break;
            }
        }

        /// <summary>
        /// Update the <see cref="SaveDialog"/> state
        /// </summary>
        /// <param name="result">Result of the Save Query</param>
        private void UpdateDialogState(Queries.SaveTemplateInformationResult result)
        {
            // Only Group entries among the returned locations are kept as the groups affected by
            // the save.
            this.IsUsed = result.IsUsed;
            this.UpdateLocation(result.Locations.OfType<Group>());
            if (this.IsUsed)
            {
                // When the template is used, the new state is forced to New and the previous state
                // is kept for the command; the user is prompted unless this is already a save-as.
                this.SelectedState = StateType.New;
                this.OldSelectedState = this.BaseTemplate.State;
                if (!this.isSaveAs)
                {
                    this.SaveAsRequired(Strings.SaveAsRequeredMessage);
                }
            }
            else if (!this.IsUsed && !this.IsSaveAs)
            {
                string message;
                if (!Helper.CanUseDollarWithTemplate(this.Identifier, out message))
                {
                    if (this.Identifier.StartsWith("$"))
                    {
                        this.SaveAsRequired(Strings.SaveAsRequeredMessageForDollarTemplate);
                    }
                }
            }

            // Inserting the original version at index 0 modifies the list held by the query
            // result, and that list becomes versions, so its slots 1 to 3 line up with the options
            // in SaveOptionChanged.
            var ccc = result.Versions;
            ccc.Insert(0, this.Context.Editor.Original.Version);
            this.versions = ccc;
            // Called directly because a Yes in SaveAsRequired may already have selected NewBuild
            // against the seeded null slots, which shows "?.?.?"; this recomputes Version from the
            // real list.
            this.SaveOptionChanged();
            this.IsLoading = false;
        }

        /// <summary>
        /// Process the save as operation from the save flow
        /// </summary>
        /// <param name="errorMessage">Error message to show to the user</param>
        private void SaveAsRequired(string errorMessage)
        {
            // The message is formatted with the original identifier and version, and Yes is the
            // default button; any result other than Yes, No or Cancel changes nothing.
            switch (this.Context.ShowMessageBlockingAll(string.Format(CultureInfo.InvariantCulture, errorMessage, string.Format(CultureInfo.InvariantCulture, Strings.VersionInformation, this.Context.Editor.Original.Identifier, this.Context.Editor.Original.Version)), new MessageDialog { CommandHeader = CommonResources.Resources.TextResources.ToolTipSave, AssociatedTargets = new List<object> { this.Context.Editor.Original } }, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.Yes))
            {
                case System.Windows.MessageBoxResult.Yes:
                    // Switches to save-as with the NewBuild option, so the version comes from slot
                    // 1.
                    this.IsSaveAs = true;
                    this.SelectedOption = SaveOption.NewBuild;
                    break;
                case System.Windows.MessageBoxResult.No:
                case System.Windows.MessageBoxResult.Cancel:
                    // No and Cancel both close the dialog as cancelled, but only when a feedback
                    // owner exists.
                    if (this.dialog != null)
                    {
                        this.dialog.Invoked(MessageBoxResult.Cancel);
                    }

                    break;
            }
        }

        /// <summary>
        /// Change the current save option
        /// </summary>
        /// <param name="type">Save option name</param>
        private void ChangeOption(string type)
        {
            SaveOption option;
            // The return value is ignored; a name that is not a SaveOption member leaves option at
            // its default value, which is then selected.
            Enum.TryParse(type, out option);
            this.SelectedOption = option;
        }

        /// <summary>
        /// Update list and full names of the locations
        /// </summary>
        /// <param name="group">List of the new locations</param>
        public void UpdateLocation(IEnumerable<Group> group)
        {
            // The given groups are copied into a list; only the display name is ordered by
            // Identifier, while Locations keeps the incoming order.
            this.Locations = group.ToList();
            this.FullLocationsName = Helper.GetFullNameLocation(from l in this.Locations orderby l.Identifier select l);
        }

        /// <summary>
        /// Update the ribbon menu
        /// </summary>
        protected void UpdateMenu()
        {
            // The previous commands are passed to the helper before the list is replaced; on the
            // first call from SetDefaultValues this list is still null.
            Helper.CleanCommands(this.MenuCommands);

            // Fetches the menu-trigger commands for this template, with this view model passed
            // along, and materializes them into a list.
            this.MenuCommands =
                    this.Context.ViewFrame.DomainObjectService.GetCommandTriggersCommands(this.BaseTemplate, this, null, CommandTriggers.Menu, true).ToList();
        }

        #endregion Private Methods

        #region Resource Managment

        protected override void CleanUpmanagedResources()
        {
            // Menu commands are cleaned and dropped before the base class releases its own
            // resources.
            Helper.CleanCommands(this.MenuCommands);
            this.MenuCommands = null;

            base.CleanUpmanagedResources();
        }

        #endregion

        #region Implementing IContextualHelpProvider
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Returns the same fixed help context for every item and invoke context.
            return new HelpContext("GT.TemplateSaveDialog", false, "");            
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Claims the help request only when the item carries no specific HelpItem of its own.
            return item.HelpItem == null;
        }
        #endregion

        #region Implementing INotifiable
        public void Notify(NotificationItemBase message)
        {
            var templateCreated = message as TemplateCreationNotification;
            // Acts only on template-creation notifications from this client's session that have
            // the Create action; all others are ignored.
            if (templateCreated != null && templateCreated.SessionID == ClientContext.Instance.Host.CommunicationObject.Session.SessionId && templateCreated.Action == TemplateAction.Create)
            {
                // The warning and unsubscription are queued on the application's UI dispatcher and
                // run later, not inside this call.
                Application.Current.Dispatcher.BeginInvoke((System.Delegate)new Action(() =>
                {
                    ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(base.Frame, templateCreated.Warning,
                        Strings.TemplateCountWarning, "Library", MessageBoxButton.OK,
                        MessageBoxImage.Warning, MessageBoxResult.OK);
                    // Unsubscribing after the first warning stops further creation notifications
                    // from being sent to this instance.
                    ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Unsubscribe(this);
                }));
            }
        }
        #endregion
    }
}
