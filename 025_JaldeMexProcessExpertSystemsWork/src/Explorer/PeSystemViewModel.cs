/*
 * Presents one system node in the explorer: it shows the system model's descriptive and audit
 * fields and its two security-enforcement flags, and runs the lock-guarded flows for settings,
 * backup export, report generation and offline password management. Editable text properties read
 * from the model and send new values to the backend through UpdateProperty. The two security flags
 * accept writes only while UpdateSecurityFeature is true, and only the selection-changed handlers
 * set it, after asking for confirmation and, for offline security, after a lock command. Backup,
 * report and password flows send a lock command through the frame's DomainObjectService, show a
 * blocking modal dialog, and send ReleaseLock on error, on cancel or when the dialog ends the
 * flow. While a backup runs, the instance subscribes to OperationCancelNotification and answers
 * the matching RestoreBackupFeedback by running the transfer, waiting for it, posting a reply and
 * unsubscribing.
 */
using JaldeMex.ProcessExpert.Core.Exceptions;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer
{
    using FoundationEssentials;
    using FoundationEssentials.DataContracts;
    using FoundationEssentials.Commands;
    using FoundationEssentials.FaultContracts;
    using Systems;
    using System.Collections.Generic;
    using System.Windows;
    using Utilities;
    using Utilities.MVVM;
    using Systems.Querables;
    using Systems.Queries;
    using System;
    using Systems.Commands;
    using Systems.Feedback;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ServiceCommunication;
    using JaldeMex.ProcessExpert.FoundationEssentials.DomainTypeSystem;
    using JaldeMex.ProcessExpert.Branding;
    using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
    using JaldeMex.ProcessExpert.Controls;
    using System.Collections.ObjectModel;
    using System.Linq.Expressions;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Notifications;
    using JaldeMex.ProcessExpert.CommonResources.Resources;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
    using JaldeMex.ProcessExpert.Controls.PasswordBox;
    using System.Windows.Controls;
    using System.Threading;

    /// <summary>
    /// Implements INotifiable so it can receive OperationCancelNotification during a backup,
    /// IContextualHelpProvider to choose help keys, and IManageOfflinePassword for the offline
    /// password dialogs.
    /// </summary>
    public class PeSystemViewModel : NodeViewModel, INotifiable, IContextualHelpProvider, IManageOfflinePassword
    {
        /// <summary>
        /// Replaced each time a backup dialog opens and set back to null after
        /// ProcessCommandFeedback posts its reply; Notify and ProcessCommandFeedback act only while
        /// it is non-null and its InvocationId matches the incoming message.
        /// </summary>
        public CreateBackupDialogViewModel CreateBackupDialogViewModel { get; set; }
        /// <summary>
        /// Replaced with a new instance each time OpenSettings runs.
        /// </summary>
        public SettingsDialogViewModel SettingsDialogViewModel { get; set; }
        /// <summary>
        /// Replaced with a new instance each time the report dialog is shown.
        /// </summary>
        public ReportDialogViewModel ReportDialogViewModel { get; set; }

        /// <summary>
        /// Hides the base Model with a direct cast, so reading it throws InvalidCastException if
        /// the node passed to the constructor is not a Systems.PeSystem.
        /// </summary>
        public new Systems.PeSystem Model
        {
            get { return (Systems.PeSystem)base.Model; }
        }

        #region properties

        /// <summary>
        /// The getter reads the model directly, so a bound control shows a new value only after the
        /// model itself changes.
        /// </summary>
        public string Description
        {
            get
            {
                return this.Model.Description;
            }
            set
            {
                // Sends the edit to the backend through UpdateProperty with no previous value;
                // this setter never writes the model.
                this.UpdateProperty(() => this.Description, CommandInvokingEnvironments.Backend, value, null);
            }
        }

        /// <summary>
        /// Same pattern as Description: the getter reads the model and the setter sends the value
        /// to the backend.
        /// </summary>
        public string Market
        {
            get
            {
                return this.Model.Market;
            }
            set
            {
                this.UpdateProperty(() => this.Market, CommandInvokingEnvironments.Backend, value, null);
            }

        }

        /// <summary>
        /// Same pattern as Description.
        /// </summary>
        public string Customer
        {
            get
            {
                return this.Model.Customer;
            }
            set
            {
                this.UpdateProperty(() => this.Customer, CommandInvokingEnvironments.Backend, value, null);
            }
        }

        /// <summary>
        /// Same pattern as Description.
        /// </summary>
        public string Site
        {
            get { return this.Model.Site; }
            set
            {
                this.UpdateProperty(() => this.Site, CommandInvokingEnvironments.Backend, value, null);
            }
        }

        /// <summary>
        /// Read-only audit fields: this view model offers no way to set them, and each read goes
        /// straight to the model.
        /// </summary>
        public string CreatedBy
        {
            get
            {
                return this.Model.CreatedBy;
            }
        }

        public DateTime CreationDateTime
        {
            get
            {
                return this.Model.CreationDateTime;
            }

        }

        public string ModifiedBy
        {
            get
            {
                return this.Model.ModifiedBy;
            }
        }

        public DateTime ModificationDateTime
        {
            get
            {
                return this.Model.ModificationDateTime;
            }
        }

        /// <summary>
        /// Same backend-update pattern as Description.
        /// </summary>
        public string ChangeDescription
        {
            get { return this.Model.ChangeDescription; }
            set
            {
                this.UpdateProperty(() => this.ChangeDescription, CommandInvokingEnvironments.Backend, value, null);
            }
        }

        /// <summary>
        /// Writes are ignored unless UpdateSecurityFeature is true and the value differs from the
        /// model. A binding that pushes a value directly therefore has no effect, and changes come
        /// only through SecuirtyEnforceSelectionChanged.
        /// </summary>
        public bool EnforceSecurity
        {
            get { return this.Model.EnforceSecurity; }

            set
            {
                if (UpdateSecurityFeature)
                {
                    if (this.Model.EnforceSecurity != value)
                    {
                        // Stays busy until the backend invocation completes; the completion
                        // callback clears it whether the call succeeded or failed.
                        IsBusy = true;
                        // Passes the current value as the old value alongside the new one.
                        var invocation = this.UpdateProperty(() => this.EnforceSecurity, CommandInvokingEnvironments.Backend, value, this.EnforceSecurity);
                        // Clears the gate as soon as the update is sent, so another write in the
                        // same flow is ignored until a handler opens the gate again.
                        this.UpdateSecurityFeature = false;
                        invocation.OnInvocationCompleted(() =>
                        {
                            this.IsBusy = false;

                            // Only an exact ConcurrentUsageFault type counts, not subclasses.
                            // Re-raising the change notification makes bound controls read the
                            // model again, so they drop the selection the user picked.
                            if (invocation.Result != null && invocation.Result.Fault != null && invocation.Result.Fault.GetType() == typeof(ConcurrentUsageFault))
                            {
                                RaiseViewModelPropertyChanged(() => this.EnforceSecurity);
                            }
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same gate as EnforceSecurity: writes pass only when UpdateSecurityFeature is
        /// true and the value differs from the model.
        /// </summary>
        public bool EnforceOfflineSecurity
        {
            get { return this.Model.EnforceOfflineSecurity; }

            set
            {
                if (UpdateSecurityFeature)
                {
                    if (this.Model.EnforceOfflineSecurity != value)
                    {
                        IsBusy = true;

                        // Sends the new value together with the current one, as the
                        // EnforceSecurity setter does.
                        var invocation = this.UpdateProperty(() => this.EnforceOfflineSecurity, CommandInvokingEnvironments.Backend, value, this.EnforceOfflineSecurity);
                        this.UpdateSecurityFeature = false;
                        invocation.OnInvocationCompleted(() =>
                        {
                            this.IsBusy = false;

                            // As in EnforceSecurity, the selector resets to the model value only
                            // on an exact ConcurrentUsageFault.
                            if (invocation.Result != null && invocation.Result.Fault != null && invocation.Result.Fault.GetType() == typeof(ConcurrentUsageFault))
                            {
                                RaiseViewModelPropertyChanged(() => this.EnforceOfflineSecurity);
                            }
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Backing field that keeps only the instance built by the most recent read.
        /// </summary>
        private ObservableCollection<bool> securityFeatures;
        public ObservableCollection<bool> SecurityFeatures
        {
            get
            {
                // Rebuilt on every read as a two-item list, true then false, which supplies the
                // choices for both enforcement selectors.
                securityFeatures = new ObservableCollection<bool>()
                { 
                          true,false
                };
                return securityFeatures;
            }
        }

        private RelayCommand<SelectionChangedEventArgs> securityEnforceSelectionChangeCommand;
        public RelayCommand<SelectionChangedEventArgs> SecurityEnforceSelectionChangeCommand
        {
            get
            {
                // Created on first read and reused afterwards, so the binding always gets the same
                // command instance.
                securityEnforceSelectionChangeCommand = securityEnforceSelectionChangeCommand ?? new RelayCommand<SelectionChangedEventArgs>(SecuirtyEnforceSelectionChanged);
                return securityEnforceSelectionChangeCommand;
            }
        }

        private RelayCommand<SelectionChangedEventArgs> securityEnforceOfflineSelectionChangeCommand;
        public RelayCommand<SelectionChangedEventArgs> SecurityEnforceOfflineSelectionChangeCommand
        {
            get
            {
                // Created lazily in the same way as the online-security command.
                securityEnforceOfflineSelectionChangeCommand = securityEnforceOfflineSelectionChangeCommand ?? new RelayCommand<SelectionChangedEventArgs>(SecuirtyEnforceOfflineSelectionChanged);
                return securityEnforceOfflineSelectionChangeCommand;
            }
        }

        /// <summary>
        /// Gate for the two security setters. Handlers set it to true just before they assign a
        /// flag and back to false afterwards. The setters also clear it once they have sent an
        /// update.
        /// </summary>
        public bool UpdateSecurityFeature { get; set; }

        /// <summary>
        /// Reacts only when both AddedItems and RemovedItems are non-empty, so a selection made
        /// with nothing previously selected is skipped.
        /// </summary>
        private void SecuirtyEnforceSelectionChanged(SelectionChangedEventArgs args)
        {
            if (args.AddedItems.Count > 0 && args.RemovedItems.Count > 0)
            {
                // The selected item is one of the booleans from SecurityFeatures, so the cast
                // matches that list.
                var newValue = (bool)args.AddedItems[0];
                // Returning early when the model already holds the value means no confirmation box
                // and no backend call for a no-op.
                if (this.Model.EnforceSecurity == newValue)
                    return;
                // Turning enforcement off needs a Yes in a warning box that defaults to No, while
                // turning it on is applied straight away. For example, if the model is true and
                // the user picks false, the box appears.
                if (!newValue)
                {
                    if (ViewModelMessageServiceHelper.ShowMessageBlockingAll(this, TextResources.SecurityEnforceConfirmation, string.Format(System.Globalization.CultureInfo.CurrentCulture, TextResources.SecurityEnforceConfirmationTitle, this.Identifier), IconResourceKey, MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        UpdateSecurityFeature = true;
                        // The gate is opened only for this one assignment, so the EnforceSecurity
                        // setter sends the update.
                        this.EnforceSecurity = newValue;
                        UpdateSecurityFeature = false;
                    }
                    else
                    {
                        // On No, re-raising the change notification makes the selector switch back
                        // to the model value, which has not changed.
                        UpdateSecurityFeature = false;
                        this.RaiseViewModelPropertyChanged(() => this.EnforceSecurity);
                    }
                }
                else
                {
                    UpdateSecurityFeature = true;
                    this.EnforceSecurity = newValue;
                    UpdateSecurityFeature = false;
                }
            }
        }

        /// <summary>
        /// Same entry checks as the online handler, but both directions first send
        /// AcquireSystemLockForOfflineSecurityChange, and the flag is written only in that
        /// command's ProceedWith continuation.
        /// </summary>
        private void SecuirtyEnforceOfflineSelectionChanged(SelectionChangedEventArgs args)
        {
            if (args.AddedItems.Count > 0 && args.RemovedItems.Count > 0)
            {
                var newValue = (bool)args.AddedItems[0];
                if (this.Model.EnforceOfflineSecurity == newValue)
                    return;
                if (!newValue)
                {
                    if (ViewModelMessageServiceHelper.ShowMessageBlockingAll(this, TextResources.SecurityEnforceConfirmation, string.Format(System.Globalization.CultureInfo.CurrentCulture, TextResources.SecurityEnforceConfirmationTitle, Identifier), IconResourceKey, MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        // Disabling asks for confirmation first and sends the lock command only
                        // after a Yes.
                        var invocation = Frame.DomainObjectService.ExecuteCommand(new AcquireSystemLockForOfflineSecurityChange() { Target = Model });
                        // On a fault, the selector is reset to the model value, and HandleFaults
                        // is called with the clear-password flag, so its error box is titled Clear
                        // Password.
                        invocation.HandleFaults(x => { this.RaiseViewModelPropertyChanged(() => this.EnforceOfflineSecurity); this.HandleFaults(invocation, true); });
                        invocation.ProceedWith(() =>
                        {
                            // A non-blank AccessPhraseHash means a password is set. The user must
                            // then get OK from the clear-password dialog before offline
                            // enforcement is switched off; any other result resets the selector.
                            if (!string.IsNullOrWhiteSpace(Model.AccessPhraseHash))
                            {
                                if (this.ShowClearPasswordDialog() == MessageBoxResult.OK)
                                {
                                    this.UpdateSecurityFeature = true;
                                    this.EnforceOfflineSecurity = newValue;
                                    this.UpdateSecurityFeature = false;
                                }
                                else
                                {
                                    this.UpdateSecurityFeature = false;
                                    this.RaiseViewModelPropertyChanged(() => this.EnforceOfflineSecurity);
                                }
                            }
                            else
                            {
                                // With no stored password, the flag is switched off straight away
                                // once the lock command has gone through.
                                this.UpdateSecurityFeature = true;
                                this.EnforceOfflineSecurity = newValue;
                                this.UpdateSecurityFeature = false;
                            }
                        });
                    }
                    else
                    {
                        this.UpdateSecurityFeature = false;
                        this.RaiseViewModelPropertyChanged(() => this.EnforceOfflineSecurity);
                    }
                }
                else
                {
                    // Enabling sends the lock command with ValidateSystemFramesInAllSession set
                    // and this client's session id, and skips the confirmation box.
                    var verifyLocksinvocation = Frame.DomainObjectService.ExecuteCommand(new AcquireSystemLockForOfflineSecurityChange() { Target = Model, ValidateSystemFramesInAllSession = true, ClientGuid = ClientContext.Instance.Host.CommunicationObject.Session.ClientId });
                    // A fault resets the selector and reports through HandleFaults in the same way
                    // as the disable path.
                    verifyLocksinvocation.HandleFaults(x => { this.RaiseViewModelPropertyChanged(() => this.EnforceOfflineSecurity); this.HandleFaults(verifyLocksinvocation, true); });
                    verifyLocksinvocation.ProceedWith(() =>
                    {
                        this.UpdateSecurityFeature = true;
                        this.EnforceOfflineSecurity = newValue;
                        this.UpdateSecurityFeature = false;
                    });
                }
            }
        }



        #endregion

        #region Constructor
        /// <summary>
        /// Sets the node's drag, expand, resize and canvas-event behaviour, and starts the
        /// protection query. IsSystemAndGlobalProtectionEnabled stays false until that query
        /// returns a ResultValue&lt;bool&gt;; any other result type leaves it unchanged.
        /// </summary>
        public PeSystemViewModel(Systems.Node model, IViewModel parent, IViewFrame frame)
            : base(model, parent, frame)
        {
            this.AllowOnlyDrag = true;
            this.HasInnerContentToExpand = false;
            this.AllowResizeContent = false;
            this.IconResourceKey = "System";
            this.SubscribeToCanvasEvents = false;
            UpdateSecurityFeature = false;

            base.Frame.DomainObjectService.ExecuteQuery(new IsSystemGlobalTemplateSecured { Target = this.Model }).ProceedWith(result =>
            {
                var resulttemp = result as ResultValue<bool>;
                if (resulttemp != null)
                {
                    IsSystemAndGlobalProtectionEnabled = resulttemp.Result;
                }
            });

        }

        /// <summary>
        /// Sends the offline-security lock command. The ProceedWith continuation opens the clear or
        /// manage password dialog, and the fault handler reports the error with the same flag.
        /// </summary>
        internal void AcquireLockForPasswordSetting(bool isClearPassword = false)
        {
            var invocation = base.Frame.DomainObjectService.ExecuteCommand(new AcquireSystemLockForOfflineSecurityChange { Target = base.Model });

            invocation.ProceedWith(x =>
            {
                OnCheckAccessExecutedForPasswordSetting(invocation, isClearPassword);
            });
            invocation.HandleFaults(x =>
            {
                HandleFaults(invocation, isClearPassword);
            });

        }

        /// <summary>
        /// Shows the clear or manage password dialog depending on isClearPassword. It sends
        /// ReleaseLock only if showing the dialog throws.
        /// </summary>
        internal void OnCheckAccessExecutedForPasswordSetting(ServiceInvocation invocation, bool isClearPassword)
        {
            try
            {
                if (isClearPassword)
                {
                    this.ShowClearPasswordDialog();
                }
                else
                {
                    this.ShowManagePasswordDialog();
                }
            }
            catch (Exception)
            {
                base.Frame.DomainObjectService.ExecuteCommand(new Systems.Commands.ReleaseLock() { Target = Model });
            }
        }

        /// <summary>
        /// Reports only an unsuccessful result whose fault is an OfflineSecurityChangeFault,
        /// including subclasses. A null result or any other fault shows nothing. The title reads
        /// "Identifier: Clear Password (Control)" or "Identifier: Manage Password (Control)".
        /// </summary>
        internal void HandleFaults(ServiceInvocation invocation, bool isClearPassword)
        {
            if (invocation.Result != null)
            {
                if (!invocation.Result.IsSuccess)
                {

                    if (invocation.Result.Fault is OfflineSecurityChangeFault)
                    {
                        ViewModelMessageServiceHelper.ShowMessageBlockingAll(this, invocation.Result.ReasonForFailure, string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}: {1} ({2})", this.Identifier, (isClearPassword) ? TextResources.ClearPassword : TextResources.ManagePassword, "Control"), "IxSystem", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                    }
                }
            }
        }

        /// <summary>
        /// The properties view is available for every system node.
        /// </summary>
        public override bool CanShowProperties()
        {
            return true;
        }
        #endregion

        #region public Methods

        /// <summary>
        /// Resets AllowOnlyDrag before the base cleanup runs.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            this.AllowOnlyDrag = false;
            base.CleanUpmanagedResources();
        }

        /// <summary>
        /// Every system node offers deletion, shows the delete confirmation and allows the delete.
        /// </summary>
        public override DeleteConfirmationData CanDelete()
        {
            return new DeleteConfirmationData
            {
                IsVisible = true,
                CanDelete = true
            };
        }

        /// <summary>
        /// The drag payload is keyed by the IEnumerable&lt;object&gt; type name and holds a
        /// one-item list containing this view model, so drop targets must read that format.
        /// </summary>
        public override IDataObject GetData(CommonDragDropServices.DragDropInformation dragDropInformation)
        {
            return new DataObject(typeof(IEnumerable<object>), new List<object> { this });
        }

        /// <summary>
        /// Builds a fresh dialog view model for each opening and blocks until the dialog closes. It
        /// then sends ReleaseLock for the model whatever the dialog result was.
        /// </summary>
        public void OpenSettings()
        {
            var dialog = new JaldeMex.ProcessExpert.SystemsWorkArea.Source.Explorer.Views.SettingsDialog();

            this.SettingsDialogViewModel = new SettingsDialogViewModel(this.Model, this.Frame, this);
            dialog.DataContext = this.SettingsDialogViewModel;

            ShowSettingsDialogBlockingAll(dialog);
            base.Frame.DomainObjectService.ExecuteCommand(new Systems.Commands.ReleaseLock { Target = Model });
        }

        /// <summary>
        /// The title is built from DetailInformation with the node identifier and the Settings
        /// text.
        /// </summary>
        public MessageBoxResult ShowSettingsDialogBlockingAll(BaseModalDialog dialog)
        {
            dialog.IconPath = (System.Windows.UIElement)FrameViewRegistrationService.GetResource(Frame.FrameId, "IxSystem");
            dialog.Title = string.Format(System.Globalization.CultureInfo.InvariantCulture, JaldeMex.ProcessExpert.SystemsWorkArea.Source.Resources.SystemsTextResources.DetailInformation, Identifier, JaldeMex.ProcessExpert.SystemsWorkArea.Source.Resources.SystemsTextResources.Settings);
            return ClientContext.Instance.Host.MessageService.ShowDialogBlockingAll(Frame, dialog, FrameViewRegistrationService.GetResources(Frame.FrameId), false, false);
        }

        /// <summary>
        /// Only starts the lock request; the dialog and the rest of the backup flow continue in
        /// OnCheckAccessExecuted.
        /// </summary>
        public void Backup()
        {

            AcquireLock();
        }

        /// <summary>
        /// Same as ShowSettingsDialogBlockingAll except that the title uses the Backup text.
        /// </summary>
        public MessageBoxResult ShowDialogBlockingAll(BaseModalDialog dialog)
        {
            dialog.IconPath = (System.Windows.UIElement)FrameViewRegistrationService.GetResource(Frame.FrameId, "IxSystem");
            dialog.Title = string.Format(System.Globalization.CultureInfo.InvariantCulture, JaldeMex.ProcessExpert.SystemsWorkArea.Source.Resources.SystemsTextResources.DetailInformation, Identifier, JaldeMex.ProcessExpert.SystemsWorkArea.Source.Resources.SystemsTextResources.Backup);
            return ClientContext.Instance.Host.MessageService.ShowDialogBlockingAll(Frame, dialog, FrameViewRegistrationService.GetResources(Frame.FrameId), false, false);
        }

        #endregion

        #region Private members

        /// <summary>
        /// Sends AcquireLock with the Backup text as its purpose. The ProceedWith continuation and
        /// the fault handler both go to OnCheckAccessExecuted, which decides what to do from
        /// Result.IsSuccess.
        /// </summary>
        void AcquireLock()
        {
            var invocation = Frame.DomainObjectService.ExecuteCommand(new AcquireLock { Target = Model, Purpose = Source.Resources.SystemsTextResources.Backup });
            invocation.ProceedWith(x => OnCheckAccessExecuted(invocation));
            invocation.HandleFaults(x => OnCheckAccessExecuted(invocation));
        }

        /// <summary>
        /// On failure, shows the server's reason and does not send ReleaseLock. On success, builds
        /// the backup dialog and its view model.
        /// </summary>
        void OnCheckAccessExecuted(ServiceInvocation invocation)
        {
            if (!invocation.Result.IsSuccess)
            {
                ViewModelMessageServiceHelper.ShowMessageBlockingAll(this, invocation.Result.ReasonForFailure, string.Format(System.Globalization.CultureInfo.InvariantCulture, JaldeMex.ProcessExpert.SystemsWorkArea.Source.Resources.SystemsTextResources.DetailInformation, this.Identifier, JaldeMex.ProcessExpert.SystemsWorkArea.Source.Resources.SystemsTextResources.Backup), "IxSystem", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
            }
            else
            {
                var createBackupDialog = new JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Themes.ModalDialogWithFeedback { CommandHeader = JaldeMex.ProcessExpert.CommonResources.Resources.TextResources.Export, AssociatedTargets = new List<object> { this } };
                this.CreateBackupDialogViewModel = new CreateBackupDialogViewModel(this.Model, createBackupDialog, this);
                // If the view model reports ErrorState on construction, it is disposed and the
                // lock released before any dialog is shown.
                if (this.CreateBackupDialogViewModel.ErrorState)
                {
                    this.CreateBackupDialogViewModel.Dispose();
                    Frame.DomainObjectService.ExecuteCommand(new ReleaseLock { Target = this.Model });
                    return;
                }

                createBackupDialog.Content = this.CreateBackupDialogViewModel;
                createBackupDialog.DataContext = this.CreateBackupDialogViewModel;
                var result = this.ShowDialogBlockingAll(createBackupDialog);
                // On OK or Yes, the lock is kept and the instance subscribes for cancel
                // notifications, because the transfer continues in ProcessCommandFeedback. Any
                // other result releases the lock.
                if (result == MessageBoxResult.OK || result == MessageBoxResult.Yes)
                {
                    ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Subscribe<OperationCancelNotification>(this);
                }
                else
                {
                    Frame.DomainObjectService.ExecuteCommand(new ReleaseLock { Target = this.Model });
                }
            }
        }
        /// <summary>
        /// Ignores any message that is not an OperationCancelNotification for the current backup's
        /// invocation id, and also ignores messages when no backup view model exists.
        /// </summary>
        public void Notify(NotificationItemBase message)
        {
            var notification = message as OperationCancelNotification;
            if (notification != null && this.CreateBackupDialogViewModel != null && this.CreateBackupDialogViewModel.InvocationId == notification.ClientInvocationId)
            {
                this.CreateBackupDialogViewModel.CancelTransfer();
            }
        }
        #endregion
        #region protected methods

        /// <summary>
        /// Handles a RestoreBackupFeedback only when it matches the open backup. It starts the file
        /// transfer and blocks this thread on WaitHandle until the transfer signals. It then builds
        /// the reply from IsSuccessful and IsAbort, which are read before Dispose. Finally it
        /// clears the view model, unsubscribes from notifications and posts the reply.
        /// </summary>
        public override void ProcessCommandFeedback(FeedbackRequest feedback)
        {
            var pathInfo = feedback as RestoreBackupFeedback;
            if (pathInfo != null && this.CreateBackupDialogViewModel != null && this.CreateBackupDialogViewModel.InvocationId == pathInfo.InvocationId)
            {
                this.CreateBackupDialogViewModel.StartFileTransfer(pathInfo.PathInfo);
                this.CreateBackupDialogViewModel.WaitHandle.WaitOne();
                var feedBackreply = new RestoreBackupFeedBackReply
                {
                    IsSuccess = this.CreateBackupDialogViewModel.IsSuccessful,
                    IsAbort = this.CreateBackupDialogViewModel.IsAbort
                };
                this.CreateBackupDialogViewModel.Dispose();
                this.CreateBackupDialogViewModel = null;
                ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Unsubscribe(this);
                base.Frame.DomainObjectService.PostFeedback(feedBackreply);
            }
        }

        #endregion

        #region ReportGeneration

        /// <summary>
        /// Runs the IsGlobalTemplateEditorOpen query and blocks for its result. If the result is a
        /// ResultObject&lt;object&gt; holding true, it shows a lock message; otherwise it requests
        /// AcquireLock with the ReportGeneration purpose. A non-bool payload would make the cast
        /// throw.
        /// </summary>
        public void OpenReportWindow()
        {
            //Test if GTE is locked
            var result = base.Frame.DomainObjectService.ExecuteQuery(new IsGlobalTemplateEditorOpen()).Result as ResultObject<object>;

            if (result != null && (bool)result.Result)
            {
                ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(null, JaldeMex.ProcessExpert.SystemsWorkArea.Source.Resources.SystemsTextResources.GTELockMessage, BrandingResourceMapper.ProductName, "StruxureWareGreenLogo16", MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.OK, this.GetLockMessageBoxDetails(base.Frame));
            }
            else
            {
                var lockInvocation = base.Frame.DomainObjectService.ExecuteCommand(new AcquireLock { Target = base.Model, Purpose = Source.Resources.SystemsTextResources.ReportGeneration });
                lockInvocation.ProceedWith(x => OnCheckAccessExecutedForReport(lockInvocation));
                lockInvocation.HandleFaults(x => OnCheckAccessExecutedForReport(lockInvocation));
            }
        }

        /// <summary>
        /// Builds four detail lines for the lock message box: the model identifier, the system
        /// label "Global", the session user and the local machine name.
        /// </summary>
        private MessageBoxDetail GetLockMessageBoxDetails(IViewFrame frame)
        {
            var detailsList = new List<string>();
            detailsList.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, TextResources.DetailInformation, TextResources.LabelName, Model.Identifier));
            detailsList.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, TextResources.DetailInformation, TextResources.System, "Global"));
            detailsList.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, TextResources.DetailInformation, TextResources.LabelUser, ClientContext.Instance.Host.CommunicationObject.Session.User.ToString()));
            detailsList.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, TextResources.DetailInformation, TextResources.MachineName, Environment.MachineName));

            return new MessageBoxDetail(detailsList, "GxAppxLock", frame) { IconFill = "SE_Spruce_green", OverrideContentFill = true };
        }

        /// <summary>
        /// On a failed lock, shows the reason and does not send ReleaseLock. On success, passes
        /// ShowReportDialogBlockingAll and ReleaseSystemLock as callbacks to the offline-password
        /// check. If that check throws, the lock is released, provided Frame is still set.
        /// </summary>
        private void OnCheckAccessExecutedForReport(ServiceInvocation invocation)
        {
            if (!invocation.Result.IsSuccess)
            {
                ViewModelMessageServiceHelper.ShowMessageBlockingAll(this, invocation.Result.ReasonForFailure, string.Format(System.Globalization.CultureInfo.InvariantCulture, JaldeMex.ProcessExpert.SystemsWorkArea.Source.Resources.SystemsTextResources.DetailInformation, this.Identifier, JaldeMex.ProcessExpert.SystemsWorkArea.Source.Resources.SystemsTextResources.GenerateReport), "IxSystem", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
            }
            else
            {
                try
                {
                    Helper.Helper.ValidateSystemOfflineSecurityPassword(this, (DomainObjectService)base.Frame.DomainObjectService, this.ShowReportDialogBlockingAll, false, this.ReleaseSystemLock);
                }
                catch (Exception)
                {
                    if (base.Frame != null)
                    {
                        base.Frame.DomainObjectService.ExecuteCommand(new Systems.Commands.ReleaseLock { Target = Model });
                    }
                }
            }
        }

        /// <summary>
        /// Sends ReleaseLock only while the frame is still attached; a null Frame skips the
        /// release.
        /// </summary>
        private void ReleaseSystemLock()
        {
            if (base.Frame != null)
            {
                base.Frame.DomainObjectService.ExecuteCommand(new Systems.Commands.ReleaseLock { Target = Model });
            }
        }

        /// <summary>
        /// Shows a fresh report dialog. After it closes, the lock is released only if the dialog
        /// asked to close and no report is still being generated, so a report that is still being
        /// generated keeps the lock.
        /// </summary>
        private void ShowReportDialogBlockingAll(PeSystemViewModel viewModel, DomainObjectService objectService)
        {
            var dialog = new JaldeMex.ProcessExpert.SystemsWorkArea.Source.Explorer.Views.ReportDialog();
            this.ReportDialogViewModel = new ReportDialogViewModel(this);
            dialog.DataContext = this.ReportDialogViewModel;
            ShowReportDialogBlockingAll(dialog);

            if (this.ReportDialogViewModel != null && base.Frame != null && this.ReportDialogViewModel.Close && !this.ReportDialogViewModel.IsReportGenerationInProgress)
            {
                base.Frame.DomainObjectService.ExecuteCommand(new Systems.Commands.ReleaseLock { Target = Model });
            }
        }

        /// <summary>
        /// Same as the other dialog helpers except that the title uses the GenerateReport text.
        /// </summary>
        public MessageBoxResult ShowReportDialogBlockingAll(BaseModalDialog dialog)
        {
            dialog.IconPath = (System.Windows.UIElement)FrameViewRegistrationService.GetResource(Frame.FrameId, "IxSystem");
            dialog.Title = string.Format(System.Globalization.CultureInfo.InvariantCulture, JaldeMex.ProcessExpert.SystemsWorkArea.Source.Resources.SystemsTextResources.DetailInformation, Identifier, JaldeMex.ProcessExpert.SystemsWorkArea.Source.Resources.SystemsTextResources.GenerateReport);
            return ClientContext.Instance.Host.MessageService.ShowDialogBlockingAll(Frame, dialog, FrameViewRegistrationService.GetResources(Frame.FrameId), false, false);
        }

        #endregion

        #region IContextualHelpProvider Members

        /// <summary>
        /// Returns the properties help key only when the element's DataContext is exactly a
        /// BasePropertyDefinition; any other data context, including a subclass, gets the entity
        /// key.
        /// </summary>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            if (((FrameworkElement)item.OriginalSource).DataContext.GetType() == typeof(BasePropertyDefinition))
            {
                return new HelpContext("SE.SystemProperties");
            }

            return new HelpContext("SE.SystemEntity");
        }


        /// <summary>
        /// Accepts every help request, so GetHelpContext decides the key for all of them.
        /// </summary>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }

        #endregion

        #region IManageOfflinePassword Members

        /// <summary>
        /// Sends the offline-security lock command first. In its ProceedWith continuation it sends
        /// ForgotOfflineSecurityPassword. A successful result with a non-blank string opens the
        /// ForgotPassword dialog with that value as the authentication code; a failure with a
        /// reason shows an error box.
        /// </summary>
        public void ForgotOfflineSecurityPassword()
        {
            IsBusy = true;
            var invocation = Frame.DomainObjectService.ExecuteCommand(new AcquireSystemLockForOfflineSecurityChange() { Target = Model });
            invocation.ProceedWith(x =>
            {
                // Keeps the busy state set while the second command runs; that command's
                // completion callback clears it.
                this.IsBusy = true;
                var forgotPasswordinvocation = Frame.DomainObjectService.ExecuteCommand(new ForgotOfflineSecurityPassword() { Target = Model });

                forgotPasswordinvocation.ProceedWith(result =>
                {
                    var resultobj = result as ResultObject<string>;

                    if (resultobj != null)
                    {
                        if (resultobj.IsSuccess && !string.IsNullOrWhiteSpace(resultobj.Result))
                        {
                            using (var model = new ForgotPasswordViewModel())
                            {
                                var modalDialog = new ForgotPassword
                                {
                                    DataContext = model,
                                    Title = string.Format(System.Globalization.CultureInfo.CurrentUICulture, "{0}: {1}", this.Identifier, TextResources.ForgotControlApplicationPassword),
                                    IconPath = (System.Windows.UIElement)FrameViewRegistrationService.GetResource(Frame.FrameId, "IxSystem")
                                };
                                // Clears busy before the blocking dialog opens so the busy state
                                // does not cover it; the using block disposes the model once the
                                // dialog closes.
                                this.IsBusy = false;
                                model.SetContextualHelpkey("SE.ManagePassword");
                                model.AuthenticationCodeValue = resultobj.Result;
                                ViewModelMessageServiceHelper.ShowDialogBlockingAll(model, modalDialog, false);
                            }
                        }
                        else if (!string.IsNullOrWhiteSpace(resultobj.ReasonForFailure))
                        {
                            ViewModelMessageServiceHelper.ShowMessageBlockingAll(this, resultobj.ReasonForFailure, string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}: {1} ({2})", this.Identifier, TextResources.ForgotPassword, "Control"), "IxSystem", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                        }
                    }
                });
                forgotPasswordinvocation.OnInvocationCompleted(() => { this.IsBusy = false; });
            });
            invocation.HandleFaults(x => { HandleFaults(invocation, false); });
            // Clears busy here only when the lock step gave no result, a fault or an unsuccessful
            // result; after a successful lock, the second command's completion clears it.
            invocation.OnInvocationCompleted(() =>
            {
                if (invocation.Result == null || invocation.Result.Fault != null || !invocation.Result.IsSuccess)
                    this.IsBusy = false;
            });
        }

        /// <summary>
        /// Error box titled "Identifier: title (Control)".
        /// </summary>
        public void ShowErrorDialog(string error, string title)
        {
            ViewModelMessageServiceHelper.ShowMessageBlockingAll(this, error, string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}: {1} ({2})", this.Identifier, title, "Control"), "IxSystem", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
        }

        /// <summary>
        /// Queries whether offline security is enabled and opens the manage dialog with that flag.
        /// A result that is not a ResultValue&lt;bool&gt; opens nothing.
        /// </summary>
        public void ShowManagePasswordDialog()
        {
            base.Frame.DomainObjectService.ExecuteQuery(new IsSystemOfflineSecurityEnabled { Target = Model }).ProceedWith(result =>
            {
                var resulttemp = result as ResultValue<bool>;
                if (resulttemp != null)
                {
                    ShowPasswordDialog(resulttemp.Result, false);
                }
            });
        }

        /// <summary>
        /// Opens the dialog in clear mode with security treated as enabled, and returns the dialog
        /// result; the offline handler requires OK from it.
        /// </summary>
        public MessageBoxResult ShowClearPasswordDialog()
        {
            return this.ShowPasswordDialog(true, true);
        }
        /// <summary>
        /// Blocks until the dialog closes and returns its result. The using block disposes the
        /// password view model when the method returns.
        /// </summary>
        public MessageBoxResult ShowPasswordDialog(bool isSecurityEnabled, bool isClearPassword)
        {
            using (var model = new ManageSystemOfflineSecuirtyPasswordViewModel(this, base.Frame, isClearPassword) { ProtectionStatus = isSecurityEnabled })
            {
                var modalDialog = new SetModifyPassword
                {
                    DataContext = model,
                    IconPath = (System.Windows.UIElement)FrameViewRegistrationService.GetResource(Frame.FrameId, "IxSystem"),
                    Title = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}: {1} ({2})", this.Identifier, isClearPassword ? TextResources.ClearPassword : TextResources.ManagePassword, "Control"),
                    SecurityPassword = isSecurityEnabled
                };
                return ClientContext.Instance.Host.MessageService.ShowDialogBlockingAll(Frame, modalDialog, FrameViewRegistrationService.GetResources(Frame.FrameId), false, false);
            }
        }

        #endregion

        #region SystemAndGlobalProtection
        /// <summary>
        /// Backing field; it starts false until the constructor's query sets it.
        /// </summary>
        private bool _IsSystemAndGlobalProtectionEnabled;

        /// <summary>
        /// Raises change notification by name only when the value actually changes, so setting the
        /// same value again does not refresh bindings.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsSystemAndGlobalProtectionEnabled
        {
            get
            {
                return _IsSystemAndGlobalProtectionEnabled;
            }
            set
            {
                if (_IsSystemAndGlobalProtectionEnabled != value)
                {
                    _IsSystemAndGlobalProtectionEnabled = value;
                    base.RaiseViewModelPropertyChanged("IsSystemAndGlobalProtectionEnabled");
                }
            }

        }
        #endregion

    }
}
