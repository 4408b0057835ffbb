/*
 * Drives a modal dialog that edits the members of one port of a base template and saves the result
 * as a new version. The constructor first looks for an interface editor already editing the same
 * template. If it finds none, it locks the template through GetAndLockTemplate, whose callback
 * loads the returned template and wraps each port member in an InterfaceElementViewModel, and it
 * queries the next version numbers with GetSaveVersionOptions. The save option the user picks
 * copies one of the queried versions into the Version string, which Major, Minor and Build split
 * and rejoin. Saving issues a SaveTemplate command with IsSaveAs and Extend set, while a confirmed
 * cancel or close unlocks the template.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using Helper = JaldeMex.ProcessExpert.TemplatizationWorkArea.Helper;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
    using JaldeMex.ProcessExpert.CommonResources.Resources;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.Templatization.Commands;
    using JaldeMex.ProcessExpert.Templatization.Queries;
    using JaldeMex.ProcessExpert.Utilities;
    using JaldeMex.ProcessExpert.Utilities.MVVM;
    using JaldeMex.ProcessExpert.Utilities.WPF;
    /// <summary>
    /// View model for the Edit Extend Interface dialog.
    /// </summary>
    public class EditExtendInterfaceDialogViewModel : InteractiveViewModelBase, IContextualHelpProvider
    {
        /// <summary>
        /// Placeholder shown while version numbers are unknown; it splits into three "?" parts, so
        /// Major, Minor and Build can index it, but those parts fail the integer parse in
        /// SaveTemplate.
        /// </summary>
        private const string UndefinedVersion = "?.?.?";

        /// <summary>
        /// Dotted "major.minor.build" text behind Version; the three part properties read and write
        /// it by splitting on dots.
        /// </summary>
        private string version = UndefinedVersion;

        /// <summary>
        /// Identifier of the port to edit; SetFrameContentRoot matches it against the aggregate's
        /// element identifiers, and the confirmation title shows it.
        /// </summary>
        private string role;

        private string changeDescription = string.Empty;

        /// <summary>
        /// Set when an elementary is deleted, a change no item's IsModified records; together with
        /// the items' flags it decides whether cancel or close asks for confirmation.
        /// </summary>
        private bool isModified = false;

        /// <summary>
        /// Indexed by save option: slot 0 holds the original version, slot 1 is read by NewBuild
        /// and Other, slot 2 by NewMinor and slot 3 by NewMajor. Null slots mean the version query
        /// has not answered yet.
        /// </summary>
        private List<Version> versions;

        private SaveOption selectedOption;

        private RelayCommand<string> optionCommand;

        /// <summary>
        /// Holds the original template's state, sent as OldState with the SaveTemplate command.
        /// </summary>
        private StateType oldSelectedState;

        private StateType selectedState;

        private bool closeDialog = false;

        /// <summary>
        /// Locations from the version query, passed to SaveTemplate; they stay null until
        /// UpdateDialogState runs, and SaveTemplate does not save while they are null.
        /// </summary>
        private List<Group> locations;

        /// <summary>
        /// Optional feedback target, told OK after a successful save or Cancel after a confirmed
        /// cancel; it is checked for null before each use.
        /// </summary>
        private readonly IModalDialogFeedback dialog;

        /// <summary>
        /// Gets an aggregate representing the target of this modal dialog.
        /// </summary>
        /// <value>A BaseTemplate to be edited.</value>
        public BaseTemplate Original
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the content context of the dialog.
        /// </summary>       
        public IContentContext ContextInfo { get; protected set; }

        /// <summary>
        /// Gets a BaseTemplateEditorContext.
        /// </summary>
        protected BaseTemplateEditorContext BaseTemplateEditorContext
        {
            get
            {
                // The cast holds for the BaseTemplateEditorContext the constructor assigns to
                // ContextInfo.
                return (BaseTemplateEditorContext)ContextInfo;
            }
        }

        /// <summary>
        /// Gets the Aggregate on which the command targets.
        /// </summary>
        public BaseTemplate Aggregate
        {
            // Null until a successful GetAndLockTemplate callback sets FrameContentRoot, so every
            // member using Aggregate depends on the lock having succeeded.
            get { return (BaseTemplate)this.FrameContentRoot; }
        }

        /// <summary>
        /// Gets the context which the view model operates on.
        /// </summary>
        public TemplatizationContext Context
        {
            get
            {
                // Same object as BaseTemplateEditorContext, exposed through the
                // TemplatizationContext type that runs commands and shows message boxes.
                return (BaseTemplateEditorContext)ContextInfo;
            }
        }

        /// <summary>
        /// Gets the parent of the DialogViewModel.
        /// </summary>
        public IViewFrame Owner { get; internal set; }

        /// <summary>
        /// Gets the root of the view model parented within this model.
        /// </summary>
        public object FrameContentRoot { get; private set; }

        /// <summary>
        /// Gets the port of child nodes container.
        /// </summary>
        public Port Port { get; private set; }    

        /// <summary>
        /// Gets or sets the SelectedOption.
        /// </summary>
        public SaveOption SelectedOption
        {
            get
            {
                return selectedOption;
            }

            set
            {
                // Equal values return early, so selecting the current option again neither
                // recomputes Version nor raises a notification.
                if (selectedOption == value)
                {
                    return;
                }

                selectedOption = value;
                // Version is recomputed before SelectedOption is announced.
                this.SaveOptionChanged();
                this.RaiseViewModelPropertyChanged("SelectedOption");
            }
        }

        /// <summary>
        /// Gets or sets SelectedState.
        /// </summary>
        public StateType SelectedState
        {
            get
            {
                return selectedState;
            }

            set
            {
                if (selectedState == value)
                {
                    return;
                }

                selectedState = value;
                RaiseViewModelPropertyChanged("SelectedState");
            }
        }

        /// <summary>
        /// Gets or sets Old SelectedState.
        /// </summary>
        public StateType OldSelectedState
        {
            get
            {
                return this.oldSelectedState;
            }

            set
            {
                if (oldSelectedState == value)
                {
                    return;
                }

                oldSelectedState = value;
                RaiseViewModelPropertyChanged("OldSelectedState");
            }
        }

        /// <summary>
        /// Gets or sets base template version.
        /// </summary>
        public string Version
        {
            get
            {
                return version;
            }

            set
            {
                // No equality check: every set raises all four notifications, because Major, Minor
                // and Build are computed from this string.
                version = value;
                RaiseViewModelPropertyChanged("Version");
                RaiseViewModelPropertyChanged("Minor");
                RaiseViewModelPropertyChanged("Major");
                RaiseViewModelPropertyChanged("Build");
            }
        }

        /// <summary>
        /// Gets or sets Major.
        /// </summary>
        public string Major
        {
            get
            {
                // Example: "3.1.7" splits into "3", "1" and "7"; the placeholder gives "?" for
                // each part.
                return version.Split('.')[0];
            }

            set
            {
                // Setting a part rebuilds the whole string through Version, e.g. Major = "4" on
                // "3.1.7" gives "4.1.7". The value is not checked here; SaveTemplate's integer
                // parse rejects text that is not a number.
                var versionInfo = version.Split('.');
                versionInfo[0] = value;
                Version = string.Join(".", versionInfo);
            }
        }

        /// <summary>
        /// Gets or sets Minor.
        /// </summary>
        public string Minor
        {
            get
            {
                return version.Split('.')[1];
            }

            set
            {
                // Example: Minor = "2" on "3.1.7" gives "3.2.7" and raises notifications for all
                // four version properties.
                var versionInfo = version.Split('.');
                versionInfo[1] = value;
                Version = string.Join(".", versionInfo);
            }
        }

        /// <summary>
        /// Gets or sets Build.
        /// </summary>
        public string Build
        {
            get
            {
                return version.Split('.')[2];
            }

            set
            {
                // Example: Build = "9" on "3.1.7" gives "3.1.9".
                var versionInfo = version.Split('.');
                versionInfo[2] = value;
                Version = string.Join(".", versionInfo);
            }
        }

        /// <summary>
        /// Gets or sets the InterfaceElementList.
        /// </summary>
        public ObservableCollection<InterfaceElementViewModel> Items { get; set; }

        /// <summary>
        /// Gets or sets the CurrentItem.
        /// </summary>
        public InterfaceElementViewModel CurrentItem { get; set; }

        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        public string ChangeDescription
        {
            get
            {
                return changeDescription;
            }

            set
            {
                if (this.changeDescription != value)
                {
                    changeDescription = value;
                    // Editing the description removes an earlier empty-value error raised by Save,
                    // so the next Save validates it afresh.
                    this.RemoveValidationErrors("ChangeDescription");
                    this.RaiseViewModelPropertyChanged("ChangeDescription");
                }
            }
        }

        /// <summary>
        /// Gets the command that changes the save option.        
        /// </summary>     
        [RaisePropertyChanged]
        public RelayCommand<string> OptionCommand
        {
            get
            {
                return optionCommand;
            }

            private set
            {
                if (optionCommand != value)
                {
                    optionCommand = value;
                    this.RaiseViewModelPropertyChanged("OptionCommand");
                }
            }
        }

        /// <summary>
        /// Gets a command to add an elementary.    
        /// </summary>
        public RelayCommand AddElementary
        {
            get
            {
                // A new RelayCommand is built on each read of the property, as for DeleteCommand
                // below.
                return new RelayCommand(AddNewElementary);
            }
        }

        /// <summary>
        /// Gets a command to delete the current elementary.    
        /// </summary>
        public RelayCommand DeleteCommand
        {
            get
            {
                return new RelayCommand(RemoveElementary);
            }
        }

        private bool isAllowEdit;

        /// <summary>
        /// Gets a value indicating whether the version may be edited or not.        
        /// </summary>     
        [RaisePropertyChanged]
        public bool IsAllowEdit
        {
            get
            {
                return isAllowEdit;
            }

            private set
            {
                if (isAllowEdit != value)
                {
                    isAllowEdit = value;
                    RaiseViewModelPropertyChanged("IsAllowEdit");
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EditExtendInterfaceDialogViewModel"/> class.
        /// </summary>
        /// <param name="sender">Sent base template.</param>
        /// <param name="interfaceRole">Interface of the base template.</param>
        /// <param name="frame">View frame.</param>
        /// <param name="dialogOwner">Modal dialog.</param>
        public EditExtendInterfaceDialogViewModel(BaseTemplate sender, string interfaceRole, IViewFrame frame, IModalDialogFeedback dialogOwner)
            : base(sender, frame)
        {
            // Original keeps the template passed in; the locked copy returned by the server
            // becomes FrameContentRoot instead.
            this.Original = sender;
            this.Owner = frame;
            this.dialog = dialogOwner;
            this.ContextInfo = new BaseTemplateEditorContext(this.Owner);
            var isRepeated = false;
            // Searches every work area of every group under the frame owner's owner for a frame
            // whose content is an InterfaceEditorViewModel in Edit mode with the same template
            // Key; a match breaks out of both loops.
            foreach (var group in frame.Owner.Owner.WorkAreaGroups)
            {
                foreach (var wa in group.WorkAreas)
                {
                    if (wa.Frames.Where(x => x.Content is InterfaceEditorViewModel).
                        Select(x => x.Content as InterfaceEditorViewModel).
                        Any(x => (x.Original.Key == sender.Key) && (x.Mode == EditorMode.Edit)))
                    {
                        isRepeated = true;
                        break;
                    }

                }

                if (isRepeated)
                {
                    break;
                }
            }

            // On a match, the user may call Helper.OpenEditor in Edit mode; either way the dialog
            // is marked to close, and the constructor returns before it stores the role, locks the
            // template or sets defaults.
            if (isRepeated)
            {
                ////Base Template Editor already open.
                var message = string.Format(CultureInfo.CurrentCulture, Strings.MsgxEditorAlreadyOpen, string.Format(CultureInfo.CurrentCulture, Strings.VersionInformation, this.Original.Identifier, this.Original.Version));
                var mod = new MessageDialog
                {
                    CommandHeader = Strings.EditExtendInterface,
                    AssociatedTargets = new List<object>() { this.Original }
                };
                var choice = Context.ShowMessageBlockingAll(message, mod, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes);
                if (choice == MessageBoxResult.Yes)
                {
                    Helper.OpenEditor(Owner, Original, EditorMode.Edit, frame.Owner);
                }

                this.CloseDialog = true;
                return;
            }

            // The role is stored before the lock request because the request's callback, through
            // SetFrameContentRoot, finds the port by this role.
            this.role = interfaceRole;
            this.GetAndLockBaseTemplate();
            this.SetDefaultValues();
        }

        /// <summary>
        /// Method for setting default values.
        /// </summary>
        private void SetDefaultValues()
        {
            // Starts from the original's major, minor and build, e.g. original 2.0.5 shows "2.0.5"
            // until a save option replaces it.
            this.Version = string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}", this.Original.Version.Major, this.Original.Version.Minor, this.Original.Version.Build);
            // The new version always starts in the UnderDevelopment state.
            this.SelectedState = StateType.UnderDevelopment;
            this.OldSelectedState = this.Original.State;
            // The versions list is filled before SelectedOption is set, because the setter runs
            // SaveOptionChanged, which indexes this list; the three null slots make it show the
            // placeholder. If SelectedOption already equals NewBuild, the setter returns early and
            // the version formatted above stays.
            versions = new List<Version>() { this.Original.Version, null, null, null };
            this.SelectedOption = SaveOption.NewBuild;
            this.OkCommand = new RelayCommand<object>(Save);
            this.OptionCommand = new RelayCommand<string>(ChangeOption);
            this.Items = new ObservableCollection<InterfaceElementViewModel>();
            ////Query command to get next major, minor and build version number.
            var invocation = base.Frame.DomainObjectService.ExecuteQuery(new GetSaveVersionOptions() { Target = this.Original });
            invocation.ProceedWith(() =>
            {
                this.UpdateDialogState(((ResultObject<SaveTemplateInformationResult>)invocation.Result).Result);
            });
        }

        /// <summary>
        /// Method to choose save option.
        /// </summary>
        private void SaveOptionChanged()
        {
            // Other starts from the same version as NewBuild but enables editing of the parts; any
            // unlisted option shows slot 0, taken from Original.Version.
            switch (this.SelectedOption)
            {
                case SaveOption.NewBuild:
                    // A missing entry shows the placeholder, not an error. With the placeholder,
                    // Major, Minor and Build read "?" and SaveTemplate does not save.
                    this.Version = this.versions[1] == null ? UndefinedVersion : this.versions[1].ToString();
                    // IsAllowEdit stays false for the fixed options, so only Other lets the user
                    // change the version parts.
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
                case SaveOption.Other:
                    this.Version = this.versions[1] == null ? UndefinedVersion : this.versions[1].ToString();
                    this.IsAllowEdit = true;
                    break;
                default:
                    this.Version = this.versions[0].ToString();
                    this.IsAllowEdit = false;
                    break;
            }
        }

        /// <summary>
        /// Method to update the states of dialog.
        /// </summary>
        /// <param name="result">UpdateResult.</param>
        private void UpdateDialogState(SaveTemplateInformationResult result)
        {
            // Keeps only the Group entries of the returned locations.
            this.locations = result.Locations.OfType<Group>().ToList();
            var versionsList = result.Versions;
            // Inserting the original at index 0 shifts the returned versions to slots 1, 2 and 3,
            // which SaveOptionChanged reads. The insert changes the result's own list, which then
            // becomes the versions list.
            versionsList.Insert(0, this.Original.Version);
            this.versions = versionsList;
            // Recomputes Version for the current option now that the queried numbers are known.
            this.SaveOptionChanged();
        }

        /// <summary>
        /// Method to Populate the GetAndLockBaseTemplate.
        /// </summary>
        private void GetAndLockBaseTemplate()
        {
            // Requests the template with Edit set, passing a GlobalFaultSuppression marked
            // Handled; UpdateAggregate itself deals with success and each kind of failure.
            this.Context.Execute(new GetAndLockTemplate() { Target = this.Original, Edit = true }, this.UpdateAggregate, new GlobalFaultSuppression() { Handled = true });
        }

        /// <summary>
        /// Sets the designated base template to the current root.
        /// </summary>
        /// <param name="invocation">Invocation info.</param>
        /// <param name="e">Events.</param>
        private void UpdateAggregate(CommandInvocation invocation, params object[] e)
        {
            // Success loads the locked template. A ConcurrentUsageFault offers to open the
            // template read-only and closes the dialog. Any other failure reports a load error and
            // also closes the dialog.
            if (invocation.Result.IsSuccess)
            {
                var obj = ((ResultObject<GetTemplateResult>)invocation.Result).Result;
                this.SetFrameContentRoot(obj.BaseTemplate);
            }
            else if (invocation.Result.Fault is ConcurrentUsageFault)
            {
                ////Base Template is already locked.
                var message = string.Format(CultureInfo.CurrentCulture, Strings.MsgxForzeReadOnly, string.Format(CultureInfo.CurrentCulture, Strings.VersionInformation, this.Original.Identifier, this.Original.Version));
                var mod = new MessageDialog
                {
                    CommandHeader = Strings.EditExtendInterface,
                    AssociatedTargets = new List<object>() { this.Original }
                };
                var choice = Context.ShowMessageBlockingAll(message, mod, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes);
                if (choice == MessageBoxResult.Yes)
                {
                    // Opens the template in ReadOnly mode, unlike the Edit mode offered by the
                    // constructor.
                    Helper.OpenEditor(Owner, Original, EditorMode.ReadOnly, Owner.Owner);
                }

                CloseDialog = true;
                return;
            }
            else
            {
                ////Error in Locking template.
                this.Context.Error(Strings.LxTemplateLoadFailure, string.Format(CultureInfo.CurrentCulture, Strings.MsgxTemplateLoadFailure, this.Original.Identifier, this.Original.Version));
                this.CloseDialog = true;
            }
        }

        /// <summary>
        /// Sets the designated base template to the current root.
        /// </summary>
        /// <param name="root">The content to display in view.</param>
        public void SetFrameContentRoot(object root)
        {
            FrameContentRoot = root;
            // Takes the first element whose Identifier equals the role as the port; its Members
            // are then read through the Block type.
            Port = Aggregate.Elements.Where(x => x.Identifier == role).FirstOrDefault() as Port;
            // Each member is wrapped with the aggregate, the port's role and the editor context;
            // Items is appended to and is not cleared first.
            foreach (var item in (Port as Block).Members)
            {
                Items.Add(new InterfaceElementViewModel(item as Elementary, Aggregate, Port.Role, BaseTemplateEditorContext));
            }
        }
       
        /// <summary>
        /// Method to change option.
        /// </summary>
        /// <param name="type">Parameter which determines upgrade version.</param>
        private void ChangeOption(string type)
        {
            SaveOption optionValue;
            // When the string names no SaveOption, TryParse sets optionValue to the enum's default
            // value, and that value is selected.
            Enum.TryParse(type, out optionValue);
            this.SelectedOption = optionValue;
        }

        /// <summary>
        /// Method to Add Elementary.
        /// </summary>
        public void AddNewElementary()
        {
            // The new elementary is added to Items only; nothing in this method sends a command to
            // add it to the aggregate.
            InterfaceElementViewModel interfaceElement = new InterfaceElementViewModel(new Elementary(), this.Aggregate, this.Port.Role, this.BaseTemplateEditorContext);
            this.Items.Add(interfaceElement);
            RaiseViewModelPropertyChanged("AddNewElementary");
            // SetCellEditOnLoad is set later through a background-priority dispatcher queue, after
            // the dispatcher's pending higher-priority work.
            DispatchHelper.DispatcherQueueBackground(() =>
            {
                interfaceElement.SetCellEditOnLoad = true;
            });
        }

        /// <summary>
        /// Method to Delete Elementary.
        /// </summary>
        public void RemoveElementary()
        {
            // Nothing happens when no item is current.
            if (CurrentItem != null)
            {
                // Finds the model elementary among the port's members by the current item's
                // identifier and deletes it through a DeleteElementary command on the aggregate;
                // its view model then leaves Items, and isModified records the change.
                DeleteElementary command = new DeleteElementary()
                {
                    Aggregate = this.Aggregate,
                    Port = this.Port,
                    Target = (this.Port as Block).Members.OfType<Elementary>().FirstOrDefault(x => x.Identifier == CurrentItem.Identifier)
                };

                this.Context.Execute(command);
                this.Items.Remove(this.CurrentItem);
                this.isModified = true;
                this.RaiseViewModelPropertyChanged("RemoveElementary");
            }
        }

        /// <summary>
        /// Gets the Close command.
        /// </summary>
        public RelayCommand<CancellableRoutedEventArgs> CloseCommand
        {
            get
            {
                // A new command is built on each read, as for CancelCommand below.
                return new RelayCommand<CancellableRoutedEventArgs>(CloseDialogCommand);
            }
        }

        /// <summary>
        /// Gets the cancel command.
        /// </summary>
        public RelayCommand CancelCommand
        {
            get
            {
                return new RelayCommand(CancelDialogCommand);
            }
        }

        private RelayCommand<object> okCommand;

        /// <summary>
        /// Gets the command that saves the dialog.
        /// </summary>       
        [RaisePropertyChanged]
        public RelayCommand<object> OkCommand
        {
            get
            {
                return okCommand;
            }

            private set
            {
                if (okCommand != value)
                {
                    okCommand = value;
                    RaiseViewModelPropertyChanged("OkCommand");
                }
            }
        }

        /// <summary>
        /// Gets a boolean value to complete the close dialog action in view.        
        /// </summary>       
        public bool CloseDialog
        {
            get
            {
                return closeDialog;
            }

            private set
            {
                if (closeDialog != value)
                {
                    closeDialog = value;
                    RaiseViewModelPropertyChanged("CloseDialog");
                }
            }
        }

        #region EVENTHANDLERS

        /// <summary>
        /// Method to handle dialog's cancel Command.
        /// </summary>
        private void CancelDialogCommand()
        {
            var isCancel = true;
            // Asks for confirmation only when some item reports IsModified or an elementary was
            // deleted; the prompt's default answer is No.
            if (Items.Any(x => x.IsModified) || isModified)
            {
                isCancel = DisplayConfirmation() == MessageBoxResult.Yes;
            }

            if (isCancel)
            {
                // A confirmed cancel unlocks the template taken by GetAndLockTemplate, closes the
                // dialog and reports Cancel to the feedback target.
                this.Context.Execute(new UnlockTemplate() { Target = this.Original });
                this.CloseDialog = true;
                if (dialog != null)
                {
                    dialog.Invoked(MessageBoxResult.Cancel);
                }
            }
        }

        /// <summary>
        /// Method to handle dialog's close Command.
        /// </summary>
        /// <param name="args">Property.</param>
        private void CloseDialogCommand(CancellableRoutedEventArgs args)
        {
            // CloseDialog is already true after a save, a confirmed cancel or a failed lock, so
            // the window closes with no prompt and no further unlock.
            if (this.CloseDialog)
            {
                args.Cancel = false;
                return;
            }

            var isCancel = true;
            if (Items.Any(x => x.IsModified) || isModified)
            {
                isCancel = DisplayConfirmation() == MessageBoxResult.Yes;
            }

            // A confirmed close unlocks the template and closes the dialog. A refused one cancels
            // the routed close event, so the window stays open. Unlike cancel, this path reports
            // no result to the feedback target.
            if (isCancel)
            {
                this.Context.Execute(new UnlockTemplate() { Target = this.Original });
                this.CloseDialog = true;
            }
            else
            {
                this.CloseDialog = false;
                args.Cancel = true;
            }
        }     

        /// <summary>
        /// Method to save the data from dialog.
        /// </summary>
        /// <param name="parameter">The sender of command.</param>
        private void Save(object parameter)
        {
            // An empty or whitespace description registers a validation error under
            // ChangeDescription, which makes the HasErrors check below stop the save.
            if (string.IsNullOrWhiteSpace(this.ChangeDescription))
            {
                var reason = string.Format(CultureInfo.CurrentCulture, Strings.EmptyValueError, Strings.ChangeDescription);
                var result = new Result() { IsSuccess = false, ReasonForFailure = reason };
                this.ValidateObject(result, "ChangeDescription");
            }

            if (!HasErrors)
            {
                // An item with its own errors also stops the save, and this method shows no
                // message for it.
                if (!Items.Any(x => x.HasErrors))
                {
                    this.SaveTemplate();
                }
            }
        }

        /// <summary>
        /// Method to Save the Base template.
        /// </summary>
        private void SaveTemplate()
        {
            int major, minor, build;
            // Saving stops without a message until the version query has filled locations, and
            // while any part is not an integer, e.g. the "?" placeholder or a typed "1a".
            if (this.locations == null
                || !int.TryParse(this.Major, NumberStyles.Integer, CultureInfo.InvariantCulture, out major)
                || !int.TryParse(this.Minor, NumberStyles.Integer, CultureInfo.InvariantCulture, out minor)
                || !int.TryParse(this.Build, NumberStyles.Integer, CultureInfo.InvariantCulture, out build))
            {
                return;
            }

            // The new version comes from the parsed parts, e.g. "2.1.0" gives Version(2, 1, 0).
            // The identifier stays the original's, and IsSaveAs and Extend are set. Feedback goes
            // to the editor's aggregate view model, and SaveResult handles the outcome.
            this.Context.ExecuteWithFeedback(this.BaseTemplateEditorContext.Editor.AggregateViewModel, new SaveTemplate()
            {
                Target = this.Aggregate,
                Aggregate = this.Aggregate,
                Locations = this.locations.Cast<Entity>().ToList(),
                Original = this.Original,
                NewIdentifier = this.Original.Identifier,
                NewVersion = new Version(major, minor, build),
                NewState = this.SelectedState,
                OldState = this.OldSelectedState,
                NewChangeDescription = this.ChangeDescription,
                IsSaveAs = true,
                Extend = true
            }, this.SaveResult, TemplatizationContext.GlobalFaultSuppression);
        }

        /// <summary>
        /// Method invoked on Save succeesful.
        /// </summary>
        /// <param name="result">Save Command invocation result.</param>
        /// <param name="e">Params for exceptions.</param>
        private void SaveResult(CommandInvocation result, params object[] e)
        {
            // A null invocation or a null result does nothing.
            if (result != null && result.Result != null)
            {
                if (result.Result.IsSuccess)
                {
                    // On success, Original becomes the saved template returned by the command; the
                    // dialog then closes and OK is reported.
                    this.Original = ((ResultObject<SaveTemplateResult>)result.Result).Result.BaseTemplate;
                    this.CloseDialog = true;
                    if (dialog != null)
                    {
                        dialog.Invoked(MessageBoxResult.OK);
                    }
                }
                else if (!(result.Result.Fault is ConcurrentUsageFault))
                {
                    // A failure other than ConcurrentUsageFault shows an error titled with the
                    // identifier, the current Version text and the error label, using the graphic
                    // design's resource key when one exists. A ConcurrentUsageFault shows nothing
                    // here, and in both cases the dialog stays open.
                    var aggregateRoot = this.Original;
                    var graphicDesign = this.Context.GetGraphicDesign(aggregateRoot);
                    string resourceKey = null;
                    if (graphicDesign != null)
                    {
                        resourceKey = graphicDesign.GraphicResourceKey;
                    }

                    ////Provides the error when save is unsuccessful.
                    TemplatizationContext.Error(this, string.Format(CultureInfo.InvariantCulture, Strings.TitleFormat, this.Original.Identifier, this.Version, TextResources.LabelError), result.Result.ReasonForFailure, resourceKey);
                }
            }
        }

        /// <summary>
        /// Method invoked to show a warning.
        /// </summary>
        /// <returns>User visual result.</returns>
        private MessageBoxResult DisplayConfirmation()
        {
            // Shows a blocking Yes/No question with No as the default; its title combines the
            // original's identifier, its version and the role.
            return this.Context.ShowMessageBlockingAll(
                string.Format(CultureInfo.CurrentCulture, Strings.DiscardUpdateBinding),
                new MessageDialog()
                {
                    CommandHeader = string.Format(CultureInfo.CurrentCulture, Strings.MsgxDisplayInformation, TextResources.LabelCancel, Strings.EditExtendInterface),
                    Title = string.Format(CultureInfo.CurrentCulture, Strings.InterfaceVersionRole, this.Original.Identifier, this.Original.Version, this.role),
                    AssociatedTargets = new List<object>() { this.Original }
                },
                MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
        }
        #endregion

        /// <summary>
        /// Method to get the help context for dialog.
        /// </summary>
        /// <param name="item">Property.</param>
        /// <param name="invokeContext">ContextualHelpInvokeContext.</param>
        /// <returns>Help context for dialog.</returns>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Returns the same fixed help key whatever the item or invoke context.
            return new HelpContext("GT.EditExtendInterface", false, string.Empty);
        }

        /// <summary>
        /// Mehtod for loading help.
        /// </summary>
        /// <param name="item">Property.</param>
        /// <param name="invokeContext">ContextualHelpInvokeContext.</param>
        /// <returns>Boolean.</returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Accepts every help request made to this dialog.
            return true;
        }
    }
}
