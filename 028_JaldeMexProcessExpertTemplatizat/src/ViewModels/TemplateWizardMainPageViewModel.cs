/*
 * Runs the first wizard page, which gathers a template's identifier, version, change description,
 * storage location and target folder. Edits to the identifier or version are first checked
 * locally, then sent to the server as an IsTemplateIdentifierValid query whose callbacks arrive
 * asynchronously. An accepted pair is stored as lastValidIdentifier/lastValidVersion, enables Next
 * and is pushed to the facet items. A rejection attaches a validation error under
 * "TemplateIdentifier" or marks the version invalid, and disables Next. CanGotoNextPage repeats
 * the query synchronously if the identifier moved away from the last accepted value. The page also
 * holds a lock on its target folder.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core.Queries;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Data.Contract;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Queries;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views.Explorer.Wizard;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels.Explorer.WizardViewModels;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using System;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using Strings = JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base.Strings;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class TemplateWizardMainPageViewModel : TemplateWizardPageBaseViewModel
    {
        /// <summary>
        /// Last identifier and version the server accepted, written only by UpdateValidatedFields;
        /// they let repeat edits skip the server query and let CanGotoNextPage decide whether to
        /// query again.
        /// </summary>
        public string lastValidIdentifier = string.Empty;
        public string lastValidVersion = string.Empty;
        private string displayName;
        private string templateLocation;
        private bool invalidVersion;
        private string versionErrorMesage;
        private string templateIdentifier;
        private string version;
        /// <summary>
        /// The constructor overwrites this default with a timestamped text, assigned to the field
        /// so the empty-value check in the setter is skipped.
        /// </summary>
        private string changeDescription = string.Empty;

        [RaisePropertyChanged]
        public override string DisplayName
        {
            get { return displayName; }
            set
            {
                if (displayName != value)
                {
                    displayName = value;
                    RaiseViewModelPropertyChanged("DisplayName");
                }
            }
        }

        /// <summary>
        /// Specify the collection of facets and interfaces aggrregated within the composite
        /// </summary>
        public ObservableCollection<TemplateWizardFacetItemViewModel> FacetViewModels { get; set; }

        /// <summary>
        /// Specify where the Composite will be created. It could be a 
        /// either in Composite folder or a Custom folder
        /// </summary>
        private Group targetFolder;
        /// <summary>
        /// Changing the folder releases the lock on the old one before locking the new one, so at
        /// most one folder is locked through this property; setting null only releases, and without
        /// a ParentFrame no lock command is sent.
        /// </summary>
        public Group TargetFolder
        {
            get { return targetFolder; }
            set
            {
                if (targetFolder != value)
                {
                    if (targetFolder != null)
                    {
                        this.ParentFrame?.DomainObjectService.ExecuteCommand(new ReleaseViewFrameLock { Target = targetFolder });
                    }

                    targetFolder = value;

                    if (targetFolder != null)
                    {
                        this.ParentFrame?.DomainObjectService.ExecuteCommand(
                            new SetViewFrameLock
                            {
                                Target = targetFolder,
                                Purpose = "Template Creation Wizard"
                            });
                    }
                }
            }
        }

        public string TemplateLocation
        {
            get { return templateLocation; }
            set
            {
                if (templateLocation != value)
                {
                    // One trailing backslash is removed, so "C:\Templates\" is stored as
                    // "C:\Templates"; the change check above compares the raw value, and a null
                    // value throws at EndsWith.
                    templateLocation = (value.EndsWith("\\") == true ? value.Substring(0, value.Length - 1) : value);
                    RaiseViewModelPropertyChanged<string>(() => TemplateLocation);

                    // In the constructor this setter runs before FacetViewModels is created, so
                    // only later changes reach the facets.
                    if (FacetViewModels != null)
                    {
                        foreach (var facet in FacetViewModels)
                        {
                            facet.UpdateLocation(templateLocation);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Set when validating the Version reports error. This would
        /// persist even when the identification are valid but version is 
        /// no more valid
        /// </summary> 
        [RaisePropertyChanged]
        public bool InvalidVersion
        {
            get { return invalidVersion; }
            set
            {
                if (invalidVersion != value)
                {
                    invalidVersion = value;
                    RaiseViewModelPropertyChanged("InvalidVersion");
                }
            }
        }

        /// <summary>
        /// Set  when validating the version reports any error. 
        /// </summary>
        [RaisePropertyChanged]
        public string VersionErrorMesage
        {
            get
            {
                return versionErrorMesage;
            }
            set
            {
                if (versionErrorMesage != value)
                {
                    this.versionErrorMesage = value;
                    this.RaiseViewModelPropertyChanged("VersionErrorMesage");
                }
            }
        }


        public string TemplateIdentifier
        {
            get { return templateIdentifier; }
            set
            {
                // The HasErrors condition re-runs validation even when the text is unchanged, so
                // retyping the same identifier after a failure tries again.
                if (!string.Equals(templateIdentifier, value) || HasErrors)
                {
                    // The old identifier is kept because the server query needs both the previous
                    // and the new identifier.
                    string prevIdentifier = templateIdentifier;
                    templateIdentifier = value;
                    RaiseViewModelPropertyChanged<string>(() => TemplateIdentifier);

                    // A non-empty message from the local format check stops here: Next is disabled
                    // and the error is attached, with no server query.
                    string errorMessage = Helper.ValidateIdentifierFormat(value);
                    if (!string.IsNullOrWhiteSpace(errorMessage))
                    {
                        EnableNext = false;
                        var identifierinvalid = new Result { IsSuccess = false, ReasonForFailure = errorMessage };
                        ValidateObject(identifierinvalid, "TemplateIdentifier");
                        return;

                    }
                    else if (lastValidIdentifier.Equals(value, StringComparison.OrdinalIgnoreCase))
                    {
                        //This Identifier has already been validated 
                        RemoveValidationErrors("TemplateIdentifier");
                        // The value equals the last accepted identifier, ignoring case, so the
                        // query is skipped; Next comes back only if the version is not currently
                        // marked invalid.
                        if (!InvalidVersion)
                        {
                            this.EnableNext = true;
                        }
                        return;
                    }

                    // Both Version fields use the current version, so this query checks only the
                    // identifier change; version holds either a string that already parsed or the
                    // constructor's "1.0.0".
                    QueryInvocation invocation = ParentFrame.DomainObjectService.ExecuteQuery(
                            new IsTemplateIdentifierValid
                            {
                                Identifier = prevIdentifier,
                                Version = new Version(version),
                                NewIdentifier = templateIdentifier,
                                NewVersion = new Version(version),
                                ValidateIdentifierFormat = true,
                                ProposeNewVersion = false
                            });

                    // The callback runs when the server answers: acceptance records the pair and
                    // enables Next, while a rejected Result is attached as the identifier's
                    // validation error.
                    invocation.ProceedWith(() =>
                    {
                        if (invocation.Result.IsSuccess)
                        {
                            UpdateValidatedFields();
                        }
                        else
                        {
                            EnableNext = false;
                            ValidateObject(invocation.Result, "TemplateIdentifier");
                        }
                    });

                    // A fault, unlike a rejected Result, is turned into a failed Result carrying
                    // the fault message, so it shows under the same "TemplateIdentifier" key.
                    invocation.HandleFaults((args) =>
                    {
                        if (args.Fault != null)
                        {
                            EnableNext = false;
                            errorMessage = args.Fault.Message;
                            var versionInvalid = new Result { IsSuccess = false, ReasonForFailure = errorMessage };
                            ValidateObject(versionInvalid, "TemplateIdentifier");
                        }
                    });



                }
            }
        }

        public string ChangeDescription
        {
            get { return changeDescription; }
            set
            {
                if (changeDescription != value)
                {
                    // A blank or whitespace value is refused: a blocking error dialog appears, the
                    // old description stays, and no change is raised.
                    if (string.IsNullOrWhiteSpace(value))
                    {
                        var context = this.Context;

                        var message = string.Format(CultureInfo.CurrentCulture,
                            Strings.EmptyValueError, Strings.ChangeDescription);

                        var messageDialog = new MessageDialog
                        {
                            CommandHeader = TextResources.TemplateCreationWizard,
                            Title = string.Format(CultureInfo.InvariantCulture, Strings.VersionInformation, TemplateIdentifier, version),
                            AssociatedTargets = new System.Collections.Generic.List<object> { this }
                        };


                        context.ShowMessageBlockingAll(message, messageDialog, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, null);

                        return;
                    }
                    changeDescription = value;
                    RaiseViewModelPropertyChanged("ChangeDescription");
                }
            }
        }

        public string TemplateVersion
        {
            get { return version; }
            set
            {
                // The InvalidVersion condition lets the same text be re-entered after a rejection.
                // Unparseable input such as "1.x.0" marks the version invalid and disables Next
                // without storing it, so Major, Minor and Build keep showing the previous value.
                if (version != value || InvalidVersion)
                {
                    Version parsedVersion;
                    if (!Version.TryParse(value, out parsedVersion))
                    {
                        InvalidVersion = true;
                        EnableNext = false;
                        return;
                    }

                    //* When the Template Identifier is valid the version fields are updated 
                    //* through the callback 
                    if (string.IsNullOrWhiteSpace(Helper.ValidateIdentifierFormat(templateIdentifier)))
                    {
                        //Versions
                        var prevVersion = version;
                        // Reached only when the identifier's format is valid. prevVersion keeps
                        // the old string for the query's Version. The new one is stored and pushed
                        // to the facets before the server answers.
                        version = value;
                        UpdateVersionFields();

                        // The pair matches the last accepted one, so it is accepted again without
                        // a query.
                        if (TemplateIdentifier == lastValidIdentifier && version == lastValidVersion)
                        {
                            UpdateValidatedFields();
                        }
                        else
                        {
                            // Same identifier on both sides with old and new versions, so the
                            // server judges only the version change.
                            QueryInvocation invocation = ParentFrame.DomainObjectService.ExecuteQuery(
                                new IsTemplateIdentifierValid
                                {
                                    Identifier = TemplateIdentifier,
                                    Version = new Version(prevVersion),
                                    NewIdentifier = TemplateIdentifier,
                                    NewVersion = new Version(value),
                                    ValidateIdentifierFormat = true,
                                    ProposeNewVersion = false
                                });

                            invocation.ProceedWith(() =>
                            {
                                if (invocation.Result.IsSuccess)
                                {
                                    UpdateValidatedFields();
                                }
                            }
                            );

                            // Only TemplateExistsFault is acted on; any other fault leaves
                            // InvalidVersion, the message and Next as they were.
                            invocation.HandleFaults((args) =>
                            {
                                //Valid Fault when Container Service has a template with same Identifier and Version
                                if (args.Fault is TemplateExistsFault)
                                {
                                    //Version is not Valid 
                                    InvalidVersion = true;
                                    VersionErrorMesage = args.Fault.Message;
                                    EnableNext = false;
                                }
                            }
                            );
                        }
                    }
                    else
                    {
                        // With a badly formatted identifier the version is stored unchecked; it is
                        // checked later as part of the identifier query, which sends the current
                        // version.
                        version = value;
                        UpdateVersionFields();
                    }
                }
            }
        }

        /// <summary>
        /// Raises change notices for the full version and its three parts so bound part fields
        /// refresh, then copies the version string to every facet.
        /// </summary>
        private void UpdateVersionFields()
        {
            RaiseViewModelPropertyChanged<string>(() => TemplateVersion);
            RaiseViewModelPropertyChanged<string>(() => Major);
            RaiseViewModelPropertyChanged<string>(() => Minor);
            RaiseViewModelPropertyChanged<string>(() => Build);

            if (FacetViewModels != null)
            {
                foreach (var facet in FacetViewModels)
                {
                    facet.Version = version;
                }
            }
        }

        /// <summary>
        /// Sole writer of lastValidIdentifier/lastValidVersion; it also clears the identifier error
        /// and the version error state, enables Next, and passes the accepted identifier to each
        /// facet.
        /// </summary>
        private void UpdateValidatedFields()
        {
            RemoveValidationErrors("TemplateIdentifier");
            lastValidIdentifier = templateIdentifier;
            lastValidVersion = version;
            EnableNext = true;
            InvalidVersion = false;
            VersionErrorMesage = string.Empty;
            if (FacetViewModels != null)
            {
                foreach (var facet in FacetViewModels)
                {
                    facet.UpdateIdentifier(templateIdentifier);
                }
            }
        }

        public string Major
        {
            get
            {
                // The parts come from splitting the stored string on '.', so "1.2.3" gives Major
                // "1", Minor "2" and Build "3"; the getters expect at least three parts.
                return version.Split('.')[0];
            }
            set
            {
                if (!String.IsNullOrWhiteSpace(value))
                {
                    // The setter replaces one part and assigns through TemplateVersion, so parsing
                    // and server validation run. For example, version "1.0.0" with Minor set to
                    // "5" becomes "1.5.0", while "a" gives "1.a.0", which fails parsing and marks
                    // the version invalid. Blank input is ignored.
                    var parts = version.Split('.');
                    parts[0] = value;
                    TemplateVersion = String.Join(".", parts);
                }
            }
        }

        public string Minor
        {
            get
            {
                return version.Split('.')[1];
            }
            set
            {
                if (!String.IsNullOrWhiteSpace(value))
                {
                    var parts = version.Split('.');
                    parts[1] = value;
                    TemplateVersion = String.Join(".", parts);
                }
            }
        }


        public string Build
        {
            get
            {
                return version.Split('.')[2];
            }
            set
            {
                if (!String.IsNullOrWhiteSpace(value))
                {
                    var parts = version.Split('.');
                    parts[2] = value;
                    TemplateVersion = String.Join(".", parts);
                }
            }
        }

        #region ICommands
        /// <summary> Stores dialog that opens the File Browse window </summary>
        public IModalDialogFeedback BrowseDailog { get; set; }
        private ICommand browseLocationCommand;
        public ICommand BrowseLocationCommand
        {
            get
            {
                // Created on first read and reused after that.
                return browseLocationCommand ?? (browseLocationCommand = new RelayCommand(BrowseTemplateLocation));
            }
        }

        private ICommand showValidationErrorCommand;
        public ICommand ShowValidationErrorCommand
        {
            get
            {
                return showValidationErrorCommand ?? (showValidationErrorCommand = new RelayCommand(ShowValidationError));
            }
        }

        /// <summary>
        /// Settable from outside; this class never assigns it itself.
        /// </summary>
        private RelayCommand<object> generateTemplateInfoCommand;
        [RaisePropertyChanged]
        public RelayCommand<object> GenerateTemplateInfoCommand
        {
            get { return generateTemplateInfoCommand; }
            set
            {
                if (generateTemplateInfoCommand != value)
                {
                    generateTemplateInfoCommand = value;
                    this.RaiseViewModelPropertyChanged("GenerateTemplateInfoCommand");
                }
            }
        }

        private bool showInfoPopupExpandChecked;
        [RaisePropertyChanged]
        public bool ShowInfoPopupExpandChecked
        {
            get { return showInfoPopupExpandChecked; }
            set
            {
                if (showInfoPopupExpandChecked != value)
                {
                    showInfoPopupExpandChecked = value;
                    this.RaiseViewModelPropertyChanged("ShowInfoPopupExpandChecked");
                }
            }
        }

        public void ShowValidationError()
        {
            this.ShowInfoPopupExpandChecked = true;
            // The extra notice is needed because the setter raises only on a change, so a popup
            // flag that is already true still signals the view again.
            this.RaiseViewModelPropertyChanged("ShowInfoPopupExpandChecked");
        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public TemplateWizardMainPageViewModel(IViewFrame frame, Group target):
            base(frame)
        {
            // Order matters: the target is locked, the location is derived from it while
            // FacetViewModels is still null, and identifier generation starts before version is
            // set.
            DisplayName = "Composite";

            TargetFolder = target;
            TemplateLocation = Helper.CalculatePath(target);

            // The generated identifier arrives in the callback and goes through the
            // TemplateIdentifier setter, which triggers validation; a failed generation sets an
            // empty identifier.
            QueryInvocation id = frame.DomainObjectService.ExecuteQuery(new GenerateTemplateIdentifier { Identifier = Strings.Template, IsDefaultTemplateIdentifierForGTWizard = true });
            id.ProceedWith(()=>
            {                
                TemplateIdentifier = id.Result.IsSuccess ? ((ResultObject<string>)id.Result).Result : string.Empty;
            });

            // Version and change description are written to their fields, bypassing setter
            // validation and the empty-description dialog.
            version = "1.0.0";
            changeDescription = TextResources.WizardChangeDescription + " : " + DateTime.Now.ToString();
            TabNumber = 1;
            UpdateMenu();            
            FacetViewModels = new ObservableCollection<TemplateWizardFacetItemViewModel>();
            // Next stays disabled until an identifier/version pair is accepted.
            EnableNext = false;
        }

        public void BrowseTemplateLocation()
        {
            // The location view model receives this page and is disposed once the blocking dialog
            // closes.
            using (var viewModel = new SaveTemplateLocationViewModel(null, this, this.Context.ViewFrame))
            {
                var dialog = new SaveTemplateLocationDialog()
                {
                    Title = string.Format(CultureInfo.InvariantCulture, "{0} ({1}): {2}", TemplateIdentifier, TemplateVersion, "Select Template Location"),
                    DataContext = viewModel
                };

                // The dialog is stored before it is shown, so BrowseDailog refers to the open
                // dialog while it is displayed.
                BrowseDailog = dialog;

                ClientContext.Instance.Host.MessageService.ShowDialogBlockingAll(this.Context.ViewFrame, dialog, false);
            }
        }

        /// <summary>
        /// Sends lastValidIdentifier as the old identifier and reads invocation.Result right after
        /// ExecuteQuery, without a callback; a null result is treated as rejection by the caller.
        /// </summary>
        Result CommitIdentifierChanges()
        {
            var invocation = ParentFrame.DomainObjectService.ExecuteQuery(new IsTemplateIdentifierValid
            {
                Identifier = lastValidIdentifier,
                Version = new Version(version),
                NewIdentifier = templateIdentifier,
                NewVersion = new Version(version),
                ValidateIdentifierFormat = true,
                ProposeNewVersion = false
            });

            var result = invocation.Result;
            return result;
        }

        #region Overrides of TemplateWizardPageBaseViewModel
        /// <summary>
        /// When the identifier changed since the last acceptance, the server is queried once more;
        /// a rejection or exception blocks navigation, otherwise the current validation errors decide.
        /// </summary>
        public override bool CanGotoNextPage()
        {
            // Compared exactly, unlike the case-insensitive check in the identifier setter, so a
            // change in letter case alone also triggers the query.
            if (lastValidIdentifier != templateIdentifier)
            {
                try
                {
                    // Any exception here, including one from building the Version values, blocks
                    // navigation without adding a validation error.
                    var result = CommitIdentifierChanges();
                    if (result == null || !result.IsSuccess)
                    {
                        EnableNext = false;
                        if (result != null)
                        {
                            ValidateObject(result, "TemplateIdentifier");
                        }
                        return false;
                    }
                }
                catch(Exception) { return false; }
            }
            // With no pending identifier change, or once the server accepts it, any remaining
            // validation error still blocks the move.
            return !HasErrors;
        }

        /// <summary>
        /// gets help context
        /// </summary>
        /// <param name="item"></param>
        /// <param name="invokeContext"></param>
        /// <returns></returns>
        public override HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Fixed help topic identifier for this wizard page.
            return new HelpContext("GT.WizardCompositePage", false);
        }

        #endregion
    }
}
