/*
 * A dialog view model that sets, changes or clears the password of an engine held in
 * EngineViewModel. ExecuteSetPassword is the entry point. For an engine that is not a station node
 * and is not deployed, it first asks for confirmation. If the engine is protected,
 * ValidateOldPassword checks the old password with a ValidatePassword command and calls
 * ExecuteModifyPassword on success. Otherwise it calls ExecuteModifyPassword directly, which sends
 * a ModifyPassword command, answers server feedback requests and copies the result back onto
 * EngineViewModel. Both commands share one lazily created FrameSession. CanExecuteManagePassword
 * serves as the busy flag: it is cleared while a command runs and restored on failure, on invalid
 * input or on completion.
 */
namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.Core.DataObjects;
    using JaldeMex.ProcessExpert.Core.Feedbacks;
    using JaldeMex.ProcessExpert.CommonResources.Resources;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationUtils;
    using JaldeMex.ProcessExpert.Topology;
    using JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.DeploymentExecution;
    using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;
    using JaldeMex.ProcessExpert.Utilities.MVVM;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
    using Models = JaldeMex.ProcessExpert.Topology.Commands;

    /// <summary>
    /// Manage password view model to handle the password.
    /// </summary>
    public class ManagePasswordViewModel : ViewModelBase, IContextualHelpProvider, IManagePasswordViewModel
    {
        /// <summary>
        /// Engine name passed to the constructor; it is shown in the confirmation and failure
        /// titles.
        /// </summary>
        private string participantName;

        /// <summary>
        /// Old password string.
        /// </summary>
        private string oldPassword = string.Empty;

        /// <summary>
        /// New password string.
        /// </summary>
        private string newPassword = string.Empty;

        /// <summary>
        /// Confirm password string.
        /// </summary>
        private string confirmPassword = string.Empty;

        /// <summary>
        /// Value corresponding to UpdatePasswordInDefaultProject property
        /// </summary>
        private bool updatePasswordInDefaultProject;

        /// <summary>
        /// Value corresponding to Close property
        /// </summary>
        private bool close;

        /// <summary>
        /// Value corresponding to CanExecuteManagePassword property
        /// </summary>
        private bool canExecuteManagePassword;
        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ManagePasswordViewModel"/> class.
        /// </summary>
        /// <param name="viewFrame">Holds view frame as a parameter.</param>
        /// <param name="engine">Holds Engine view model instance.</param>
        /// <param name="isClearPassword">Flag that specifies whether to clear password.</param>
        /// <param name="canUpdateSecurity">Flag that specifies whether to update security.</param>
        /// <param name="participantName">Holds engine name.</param>
        public ManagePasswordViewModel(IViewFrame viewFrame, EngineViewModel engine, bool isClearPassword, bool canUpdateSecurity, string participantName)
            : base(viewFrame)
        {
            // Both commands are bound to private handlers: the first starts the password change,
            // the second confirms the "update in default project" option.
            this.SetPasswordCommand = new RelayCommand(this.ExecuteSetPassword);
            this.SetPasswordInProjectFileCommand = new RelayCommand(this.ExecuteSetPasswordInControlProject);
            this.EngineViewModel = engine;
            this.participantName = participantName;
            this.ClearPassword = isClearPassword;
            // Starts true so the dialog is usable until a command is in flight.
            this.CanExecuteManagePassword = true;
            this.CanUpdateEnforceSecurity = canUpdateSecurity;
        }
        #endregion

        #region properties
        /// <summary>
        /// Gets or sets a value indicating whether to clear password.
        /// </summary>
        public bool ClearPassword { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to update security.
        /// </summary>
        public bool CanUpdateEnforceSecurity { get; set; }

        /// <summary>
        /// Gets or sets TargetServiceHandler
        /// </summary>
        public ServiceHandler TargetServiceHandler { get; set; }

        /// <summary>
        /// Gets or sets old password.
        /// </summary>
        public string OldPassword
        {
            get
            {
                return this.oldPassword;
            }

            set
            {
                // Any validation error on the field is dropped before the value is stored, so an
                // error from the last attempt, such as a wrong password, disappears as soon as the
                // user edits the field.
                this.RemoveValidationErrors("OldPassword");
                this.oldPassword = value;
                this.RaiseViewModelPropertyChanged("OldPassword");
            }
        }

        /// <summary>
        /// Gets or sets the view model of engine .
        /// </summary>
        public EngineViewModel EngineViewModel { get; set; }

        /// <summary>
        /// Gets or sets new password.
        /// </summary>
        public string NewPassword
        {
            get
            {
                return this.newPassword;
            }

            set
            {
                // Like OldPassword, editing clears this field's previous validation error.
                this.RemoveValidationErrors("NewPassword");
                this.newPassword = value;
                this.RaiseViewModelPropertyChanged("NewPassword");
            }
        }

        /// <summary>
        /// Gets or sets confirm password.
        /// </summary>
        public string ConfirmPassword
        {
            get
            {
                return this.confirmPassword;
            }

            set
            {
                // Like OldPassword, editing clears this field's previous validation error.
                this.RemoveValidationErrors("ConfirmPassword");
                this.confirmPassword = value;
                this.RaiseViewModelPropertyChanged("ConfirmPassword");
            }
        }

        /// <summary>
        /// True only when a password is being set rather than cleared and the engine is a station
        /// node.
        /// </summary>
        public bool CanDisplayNotification
        {
            get 
            {
                return !this.ClearPassword && this.EngineViewModel is StationNodeViewModel;
            }
        }

        /// <summary>
        /// Always false for this view model.
        /// </summary>
        public bool CanDisplayApplicationPasswordNotification
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to update password in default project.
        /// </summary>
        [RaisePropertyChanged]
        public bool UpdatePasswordInDefaultProject
        {
            get
            {
                return this.updatePasswordInDefaultProject;
            }

            set
            {
                // Change notification is raised only on a real change, so setting the same value
                // again does nothing.
                if (this.updatePasswordInDefaultProject != value)
                {
                    this.updatePasswordInDefaultProject = value;
                    this.RaiseViewModelPropertyChanged("UpdatePasswordInDefaultProject");
                }
            }
        }

        /// <summary>
        /// Gets or sets FrameSession.
        /// </summary>
        public ViewFrameSession FrameSession { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to close.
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
                // Set to true by ExecuteModifyPassword after a result with no field errors has
                // been applied. Notification is raised only when the value changes.
                if (this.close != value)
                {
                    this.close = value;
                    this.RaiseViewModelPropertyChanged("Close");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to execute manage passwords.
        /// </summary>
        [RaisePropertyChanged]
        public bool CanExecuteManagePassword
        {
            // Busy flag for the dialog. It is false while a validate or modify command is running,
            // and IsExecutionInProgress returns its inverse.
            get
            {
                return this.canExecuteManagePassword;
            }

            set
            {
                if (this.canExecuteManagePassword != value)
                {
                    this.canExecuteManagePassword = value;
                    this.RaiseViewModelPropertyChanged("CanExecuteManagePassword");
                }
            }
        }

        /// <summary>
        /// Gets the command to set a password for EngineViewModel.
        /// </summary>
        public RelayCommand SetPasswordCommand { get; private set; }

        /// <summary>
        /// Bound to ExecuteSetPasswordInControlProject, which asks the user to confirm the
        /// default-project option.
        /// </summary>
        public RelayCommand SetPasswordInProjectFileCommand { get; private set; }
        #endregion

        #region private methods

        /// <summary>
        /// Does nothing when the option is off. When it is on, a blocking OK/Cancel warning is
        /// shown with Cancel as the default, and the option is kept only if the user presses OK.
        /// </summary>
        private void ExecuteSetPasswordInControlProject()
        {
            if (this.UpdatePasswordInDefaultProject)
            {
                var messageService = ClientContext.Instance.Host.MessageService;
                MessageBoxResult result = messageService.ShowMessageBlockingAll(
                                 this.EngineViewModel.Frame,
                                 TopologyTextResources.PasswordUpdateWarning,
                                 string.Format(CultureInfo.CurrentCulture, TopologyTextResources.ConfirmationTitleFormat, this.EngineViewModel.Identifier, TextResources.ManagePassword, this.participantName),
                                 "IxStationNode",
                                 MessageBoxButton.OKCancel,
                                 MessageBoxImage.Warning,
                                 MessageBoxResult.Cancel);
                // Example: the user ticks the box and then presses Cancel. The result is Cancel,
                // so the flag goes back to false and ModifyPassword will not ask for the project
                // file to be updated.
                this.UpdatePasswordInDefaultProject = result == MessageBoxResult.OK;
            }
        }

        /// <summary>
        /// Set password for engine.
        /// </summary>
        private void ExecuteSetPassword()
        {
            // Only fields that hold text lose their errors here, as RemoveValidationErrorOnAll
            // shows.
            this.RemoveValidationErrorOnAll();
            string iconPath = this.EngineViewModel is StationNodeViewModel ? "IxStationNode" : "IxController";
            // The deployment check applies only to engines that are not station nodes. It uses the
            // first ServiceHandlersData entry, and Enumerable.First throws if that sequence is
            // empty.
            if (!(this.EngineViewModel is StationNodeViewModel))
            {
                bool isDeployed = DeploymentBroker.Instance.IsEngineDeployed(this.EngineViewModel.ServiceHandlersData.First().SecuredServiceHandler);
                if (!isDeployed)
                {
                    string message = TopologyTextResources.SetPasswordMessage + "\n\n" + string.Format(CultureInfo.CurrentCulture, TextResources.ConfirmMessage, TextResources.ChangePassword);
                    // On Cancel the method returns before the busy flag changes, so the dialog
                    // stays editable.
                    if (MessageBoxResult.Cancel == ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(this.EngineViewModel.Frame, message, string.Format(CultureInfo.CurrentCulture, TextResources.ConfirmChangePassword, this.EngineViewModel.Identifier), iconPath, MessageBoxButton.OKCancel, MessageBoxImage.Warning, MessageBoxResult.Cancel))
                    {
                        return;
                    }
                }
            }

            // The dialog is disabled before any command is sent. The fault, invalid-input and
            // completion paths set it back to true.
            this.CanExecuteManagePassword = false;
            // A protected engine needs its old password checked first, and ValidateOldPassword
            // calls ExecuteModifyPassword only if the check passes. An unprotected engine goes
            // straight to the modify step with a non-temporary password.
            if (this.EngineViewModel.ProtectionStatus)
            {
                this.ValidateOldPassword();
            }
            else
            {
                this.ExecuteModifyPassword(false);
            }
        }

        /// <summary>
        /// Modifies the password.
        /// </summary>
        /// <param name="isTemporaryPassword">if set to <c>true</c> [is temporary password].</param>
        protected void ExecuteModifyPassword(bool isTemporaryPassword, bool close = true)
        {
            // Builds a ModifyPassword command from the three password fields. ResetSecurity comes
            // from CanUpdateEnforceSecurity and UpdatePasswordInProjectFile from the checkbox. The
            // temporary-password flag comes from the caller.
            this.CanExecuteManagePassword = false;
            string iconPath = this.EngineViewModel is StationNodeViewModel ? "IxStationNode" : "IxController";
            // Both engine flags stay set until the completion callback below clears them.
            this.EngineViewModel.IsBusy = true;
            this.EngineViewModel.FetchingEngineProtectionStatus = true;
            Models.ModifyPassword modifyPasswordCmd = new Models.ModifyPassword
            {
                Engine = (IEngine)this.EngineViewModel.Model,
                NewPassword = this.NewPassword,
                OldPassword = this.OldPassword,
                ResetSecurity = this.CanUpdateEnforceSecurity,
                IsTemporaryPassword = isTemporaryPassword,
                UpdatePasswordInProjectFile = this.UpdatePasswordInDefaultProject,
                ConfirmedPassword = this.ConfirmPassword,
            };

            // The target handler is copied only when one was assigned, so the command keeps its
            // own default otherwise.
            if (this.TargetServiceHandler != null)
            {
                modifyPasswordCmd.TargetServiceHandler = this.TargetServiceHandler;
            }

            // The session created by ValidateOldPassword is reused when present.
            // ProcessCommandFeedback and HandleFileTransferCompleted also send through
            // this.FrameSession, so all of them must use the same instance.
            this.FrameSession =
                  this.FrameSession == null ?
                      new ViewFrameSession(this.EngineViewModel.GetRootEntity.UId.System,
                          "Topology", "Logical Frame") : this.FrameSession;

            var invocation = this.FrameSession.DomainObjectService.ExecuteCommand(modifyPasswordCmd);

            // On a fault the security state is re-raised and the error is reported. An empty
            // NewPassword means the operation is reported as ClearingPassword, otherwise as
            // SettingPassword.
            invocation.HandleFaults(
               (res) =>
               {
                    this.ResetPasswordProtection();

                    this.EngineViewModel.HandleDeployExecutionFault(res, string.IsNullOrEmpty(this.NewPassword) ? EngineOperation.ClearingPassword : EngineOperation.SettingPassword, this.EngineViewModel.ShowParticipantName ? DeploymentBroker.Instance.RetrieveParticipantName(this.EngineViewModel.ServiceHandler) : string.Empty);
               });

            // Runs when the invocation completes. It re-enables the dialog, disposes the shared
            // session, clears both engine flags, resets VerifyPasswordViewModel.LatestPassword to
            // an empty secure string and disposes this view model.
            invocation.OnInvocationCompleted(() =>
                {
                    this.CanExecuteManagePassword = true;
                    this.FrameSession.Dispose();
                    this.EngineViewModel.IsBusy = false;
                    this.EngineViewModel.FetchingEngineProtectionStatus = false;
                    VerifyPasswordViewModel.LatestPassword = EncryptorRsa.StringToSecureString(string.Empty);
                    this.Dispose();
                });

            // Server feedback requests raised during the command are routed to
            // ProcessCommandFeedback.
            invocation.Subscribe(this.ProcessCommandFeedback);

            // A result is applied only if it is a ModifyPasswordResult and ValidatePassword
            // reports no field errors. A null result or one with errors takes the else branch,
            // which only re-enables the dialog, leaving any errors shown on the fields.
            invocation.ProceedWith(() =>
            {
                var result = invocation.Result as Models.ModifyPasswordResult;

                if (result != null && !this.ValidatePassword(result))
                {
                    this.EngineViewModel.FetchingEngineProtectionStatus = false;
                    bool isEnforceSecurity = result.EnforceSecurity;
                    bool isProtected = result.IsProtected;

                    // A station node with several handlers updates only the targeted handler's
                    // flag. The engine then counts as protected if any handler is protected, and
                    // that forces enforce security on. Example: two handlers, one is cleared and
                    // the other stays protected, so IsProtected and EnforceSecurity both end up
                    // true.
                    if (this.EngineViewModel is StationNodeViewModel && this.EngineViewModel.ServiceHandlersData.Count() > 1)
                    {
                        var serviceHandlerData = this.EngineViewModel.ServiceHandlersData.FirstOrDefault(s => s.ServiceHandler == this.TargetServiceHandler);
                        if (serviceHandlerData != null)
                        {
                            serviceHandlerData.IsProtected = isProtected;
                        }

                        isProtected = this.EngineViewModel.ServiceHandlersData.Any(e => e.IsProtected);
                        if (isProtected)
                        {
                            isEnforceSecurity = true;
                        }
                    }

                    // UpdateSecurityFeature is true only for the two assignments below and is set
                    // false again straight after. ResetPasswordProtection also sets it false on
                    // the fault path.
                    this.EngineViewModel.UpdateSecurityFeature = true;
                    this.EngineViewModel.EnforceSecurity = isEnforceSecurity;
                    this.EngineViewModel.IsProtected = isProtected;
                    this.EngineViewModel.UpdateSecurityFeature = false;

                    // A sync failure is reported in a detailed message, but the dialog still
                    // closes below.
                    if (result.SyncFailed)
                    {
                        string resource = string.IsNullOrEmpty(this.NewPassword) ? TextResources.ClearPassword : TextResources.ManagePassword;
                        ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(this.EngineViewModel.Frame, TopologyTextResources.SyncFailureCaption, result.SyncFailureMessage, string.Format(CultureInfo.CurrentCulture, TextResources.DetailInformation, this.EngineViewModel.Identifier, resource), iconPath);
                    }

                    // The project-file failure is reported only when the client asked for the
                    // project update and that update failed.
                    if (result.IsUpdatePasswordProjectClient && result.IsUpdatePasswordFileFailed)
                    {
                        string resource1 = string.IsNullOrEmpty(this.NewPassword) ? TextResources.ClearPassword : TextResources.ManagePassword;
                        ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(this.EngineViewModel.Frame, TopologyTextResources.FailureMessageCaption, result.FailureMessage, string.Format(CultureInfo.CurrentCulture, TopologyTextResources.ConfirmationTitleFormat, this.EngineViewModel.Identifier, resource1, this.participantName), iconPath);
                    }

                    this.Close = true;
                }
                else
                {
                    this.CanExecuteManagePassword = true;
                    return;
                }
            });
        }

        /// <summary>
        /// Called when the server file has finished downloading. It updates the local copy, where
        /// an empty error string counts as success, then replies with the request's GUID so the
        /// server can match the reply. Only after posting does it delete the server's temporary
        /// file.
        /// </summary>
        private void HandleFileTransferCompleted(string serverFilename, string clientFilePath, string connectionAddress, System.Guid serverFeedbackRequestGuid)
        {
            var updateError = TopologyHelper.UpdatePasswordProtectedFile(clientFilePath, connectionAddress);
            bool isFileUpdated = string.IsNullOrEmpty(updateError);

            var updatePasswordInDefaultProjectFeedbackReply = new UpdatePasswordInDefaultProjectFeedbackReply()
            {
                RequestGuid = serverFeedbackRequestGuid,
                IsFileUpdated = isFileUpdated,
                FailureMessage = updateError
            };
            this.FrameSession.DomainObjectService.PostFeedback(updatePasswordInDefaultProjectFeedbackReply);
            FilesHelper.DeleteTempFileFromServer(serverFilename);
        }

        /// <summary>
        /// Resets the password protection.
        /// </summary>
        private void ResetPasswordProtection()
        {
            // Used on the fault path. It lowers UpdateSecurityFeature and raises a change for
            // EnforceSecurity so bindings re-read the engine's current value.
            this.EngineViewModel.UpdateSecurityFeature = false;
            this.EngineViewModel.RaiseViewModelPropertyChanged(() => this.EngineViewModel.EnforceSecurity);
        }

        /// <summary>
        /// Validates the old password.
        /// </summary>
        private void ValidateOldPassword()
        {
            // Example of the IsTemporaryPassword flag: a 20-character old password sets it true, a
            // 16-character one sets it false.
            Models.ValidatePassword validatePasswordCmd = new Models.ValidatePassword
            {
                Engine = (IEngine)this.EngineViewModel.Model,
                OldPassword = this.OldPassword,
                IsTemporaryPassword = this.OldPassword.Length > 16
            };

            if (this.TargetServiceHandler != null)
            {
                validatePasswordCmd.TargetServiceHandler = this.TargetServiceHandler;
            }

            // The session is created here when absent and then reused by ExecuteModifyPassword.
            this.FrameSession =
                  this.FrameSession == null ?
                      new ViewFrameSession(this.EngineViewModel.GetRootEntity.UId.System,
                          "Topology", "Logical Frame") : this.FrameSession;

            var invocation = this.FrameSession.DomainObjectService.ExecuteCommand(validatePasswordCmd);

            invocation.HandleFaults(
              (res) =>
              {
                  // Faults are passed to HandleFaults, which also re-enables the dialog.
                  this.HandleFaults(res);
              });

            invocation.ProceedWith(() =>
            {
                // A valid password continues to ExecuteModifyPassword with the temporary flag
                // returned by the server. An invalid one puts a wrong-password error on
                // OldPassword and re-enables the dialog without sending a modify command.
                var validatePasswordResult = invocation.Result as Models.ValidatePasswordResult;
                if (validatePasswordResult.IsValidPassword)
                {
                    this.ExecuteModifyPassword(validatePasswordResult.IsTemporaryPassword);
                }
                else
                {
                    Result result = new Result { IsSuccess = false, ReasonForFailure = TextResources.WrongPassword };
                    this.ValidateObject(result, "OldPassword");
                    this.CanExecuteManagePassword = true;
                    return;
                }
            });
        }

        /// <summary>
        /// Handles the faults.
        /// </summary>
        /// <param name="res">Holds result as a parameter.</param>
        private void HandleFaults(Result res)
        {
            // The participant name is looked up from the first handler's ServiceHandler, and the
            // null-conditional operator passes null when the list is empty. The modify fault path
            // uses EngineViewModel.ServiceHandler instead.
            this.EngineViewModel.HandleDeployExecutionFault(
                   res,
                   string.IsNullOrEmpty(this.NewPassword) ? EngineOperation.ClearingPassword : EngineOperation.SettingPassword,
                   this.EngineViewModel.ShowParticipantName ? DeploymentBroker.Instance.RetrieveParticipantName(this.EngineViewModel.ServiceHandlersData.FirstOrDefault()?.ServiceHandler) : string.Empty);
            // Re-enabled so the user can correct input and try again.
            this.CanExecuteManagePassword = true;
        }

        /// <summary>
        /// Processes the command feedback.
        /// </summary>
        /// <param name="feedback">Holds feedback as a parameter.</param>
        [SuppressMessage("StyleCop.CSharp.CsParser", "SA0102:SyntaxException", Justification = "StyleCop does not support c#6 syntax")]
        private void ProcessCommandFeedback(FeedbackRequest feedback)
        {
            // The three feedback types are checked one after another rather than with else-if, so
            // each block runs only when the request is of its type.
            var getUserPasswordFeedback = feedback as GetUserPasswordFeedback;

            if (getUserPasswordFeedback != null)
            {
                // Prompts for a user password over the shared session and then re-enables the
                // dialog.
                this.EngineViewModel.ShowDialogForUserPassword(getUserPasswordFeedback, this.FrameSession);
                this.CanExecuteManagePassword = true;
            }

            var updatePasswordInProjectFeedback = feedback as UpdatePasswordInDefaultProjectFeedback;
            if (updatePasswordInProjectFeedback != null)
            {
                // Each request gets a fresh folder named by a new GUID under the temp path, so
                // downloads of the same server file name do not collide.
                string tempFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
                string clientFilePath = Path.Combine(tempFolder, updatePasswordInProjectFeedback.ServerFilename);

                var getFileFromServer = FilesHelper.GetFileFromServerTemp(updatePasswordInProjectFeedback.ServerFilename, clientFilePath);
                // The completion handler is attached before RunWorkerAsync starts the worker. It
                // captures the file name, path, connection address and request GUID for
                // HandleFileTransferCompleted.
                getFileFromServer.RunWorkerCompleted += (sender, e) => this.HandleFileTransferCompleted(updatePasswordInProjectFeedback.ServerFilename, clientFilePath, updatePasswordInProjectFeedback.ConnectionAddress, updatePasswordInProjectFeedback.RequestGuid);
                getFileFromServer.RunWorkerAsync();
            }

            var synchronizationConfirmationFeedback = feedback as SynchronizationConfirmationFeedback;
            if (synchronizationConfirmationFeedback != null)
            {
                // The confirmation dialog receives the shared session so it can reply to the
                // server.
                this.EngineViewModel.ShowSynchronizationConfirmationDialog(synchronizationConfirmationFeedback, this.FrameSession);
            }
        }

        #endregion

        #region IContextualHelpProvider Members

        /// <summary>
        /// Called by DispatcherQueue to get the help context for screens when window does not implement IContextualHelpProvider.
        /// </summary>
        /// <param name="item">Contextual help item</param>
        /// <param name="invokeContext">Invoke context</param>
        /// <returns>Returns the help context information for screens.</returns>
        public virtual HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Returns the same "ForgotPassword" help context whatever item or context is passed.
            return new HelpContext("ForgotPassword", false, string.Empty);
        }

        /// <summary>
        /// Gets if the help item can be processed.
        /// </summary>
        /// <param name="item">Contextual help item</param>
        /// <param name="invokeContext">Invoke context</param>
        /// <returns>Returns true, if help item can be processed.</returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Accepts every help item, so GetHelpContext is used for all requests.
            return true;
        }

        /// <summary>
        /// Validate password.
        /// </summary>
        /// <param name="result">Holds result as a parameter.</param>
        /// <returns>Returns validation result.</returns>
        private bool ValidatePassword(Result result)
        {
            // Returns true when the result carries at least one field error, so callers proceed
            // only on false. A result that is not a ManagePasswordResult returns false.
            bool hasErrors = false;
            var managePasswordResult = result as Core.DataObjects.ManagePasswordResult;
            if (managePasswordResult != null)
            {
                // Each failing check puts its server message on the matching field, and all
                // applicable checks run, so several fields can show errors at once.
                if (managePasswordResult.IsCurrentPasswordInValid)
                {
                    Result oldPasswordResult = new Result { IsSuccess = false, ReasonForFailure = managePasswordResult.OldPasswordError };
                    this.ValidateObject(oldPasswordResult, "OldPassword");
                    hasErrors = true;
                }

                if (managePasswordResult.IsNewPasswordInValid)
                {
                    Result newPasswordResult = new Result { IsSuccess = false, ReasonForFailure = managePasswordResult.NewPasswordError };
                    this.ValidateObject(newPasswordResult, "NewPassword");
                    hasErrors = true;
                }

                // When IsNewConfirmPasswordMatches is set, PasswordMatchError is attached to
                // ConfirmPassword and counted as an error.
                if (managePasswordResult.IsNewConfirmPasswordMatches)
                {
                    Result confirmPasswordResult = new Result { IsSuccess = false, ReasonForFailure = managePasswordResult.PasswordMatchError };
                    this.ValidateObject(confirmPasswordResult, "ConfirmPassword");
                    hasErrors = true;
                }
            }

            return hasErrors;
        }

        /// <summary>
        /// Removes the validation error on all.
        /// </summary>
        private void RemoveValidationErrorOnAll()
        {
            // Only fields that hold text are cleared. Example: if OldPassword is empty and carries
            // an error, that error stays, while errors on filled fields are removed.
            if (!string.IsNullOrEmpty(this.OldPassword))
            {
                this.RemoveValidationErrors("OldPassword");
            }

            if (!string.IsNullOrEmpty(this.NewPassword))
            {
                this.RemoveValidationErrors("NewPassword");
            }

            if (!string.IsNullOrEmpty(this.ConfirmPassword))
            {
                this.RemoveValidationErrors("ConfirmPassword");
            }
        }

        /// <summary>
        /// True while a command has the dialog disabled, which is the inverse of
        /// CanExecuteManagePassword.
        /// </summary>
        public bool IsExecutionInProgress()
        {
            return !CanExecuteManagePassword; 
        }
        #endregion
    }
}
