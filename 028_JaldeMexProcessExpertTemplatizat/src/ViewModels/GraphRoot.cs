using System;
using System.Globalization;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.Controls.PasswordBox;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Systems.Commands;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Represents the GraphRoot
    /// </summary>
    public class GraphRoot: GraphGroup, IContextualHelpProvider, IManageOfflinePassword
    {
        #region Overrides
        /// <summary>
        /// Gets the Identifier for this GraphRoot.
        /// </summary>
        public override string Identifier
        {
            get
            {
                // The identifier is the localized explorer label, so it changes with the UI
                // language and is also used as the prefix of every dialog title.
                return TextResources.LabelLibraryExplorer;
            }
        }
        #endregion Overrides

        /// <summary>
        /// Initializes a new instance of the <see cref="GraphRoot"/> class.
        /// </summary>
        /// <param name="model">the root model</param>
        /// <param name="parent">the parent tree item</param>
        /// <param name="context">the package context</param>
        public GraphRoot(Root model,
            IExplorerTreeItemViewModel parent,
            PackageContext context)
            : base(model, parent, context)
        {
        }

        /// <summary>
        /// This method is called by base class after initialization of this Group ViewModel. 
        /// Use this for any custom initialization.
        /// </summary>
        protected override void OnGroupInitialize()
        {
            base.OnGroupInitialize();
            // The node is marked as both the root and the explorer root only after base
            // initialization has run.
            IsRoot = IsExplorerRoot = true;
        }

        /// <summary>
        /// This is a hack for not allowing the renaming of the root
        /// </summary>
        /// <returns>a tuple of two false values</returns>
        public override Tuple<bool, bool> CanRename()
        {
            // Both flags are false, so renaming is refused whatever the meaning of each flag.
            return Tuple.Create( false, false );
        }

        #region IContextualHelpProvider Members

        /// <summary>
        /// This is Called only when the ViewModel implements IContextualHelpProvider, so return a 
        /// non-null context for all context help data provided from the ViewModel
        /// </summary>
        /// <param name="item">item for which context help is requested.</param>
        /// <param name="invokeContext">invoke context.</param>
        /// <returns>help context</returns>
        public HelpContext GetHelpContext( ContextualHelpData item, ContextualHelpInvokeContext invokeContext )
        {
            // The key is the same for every request this node handles. The arguments are not used.
            return new HelpContext( "GT.RootFolder" );
        }

        /// <summary>
        /// This will be called by the framework to determine if we are the view model that wants 
        /// to override the context help contents.
        /// </summary>
        /// <param name="item">provides contextual data information available at the context.</param>
        /// <param name="invokeContext">provides the route of cointext help choosing.</param>
        /// <returns>true if it proces the help request, false for default framework handling</returns>
        public bool CanHandle( ContextualHelpData item, ContextualHelpInvokeContext invokeContext )
        {
            // This node takes help requests only when no specific help item is given. Requests for
            // a specific item go to the default handling.
            return item.HelpItem == null;
        }

        #endregion

        /// <summary>
        /// This method shows Manage password popup
        /// </summary>
        /// <returns>
        /// returns the message box result
        /// </returns>
        public MessageBoxResult ShowManagePasswordDialog()
        {
            MessageBoxResult result = MessageBoxResult.None;
            // A model that is not a Root opens no dialog and gives MessageBoxResult.None.
            Root eModel = Model as Root;

            if (eModel != null)
            {
                // The flow is chosen from the model's current protection state. false selects
                // set/modify rather than clear.
                result = ShowPasswordDialog(eModel.IsControlEntityProtected, false);
            }
            return result;
        }

        /// <summary>
        /// This method shows Clear password popup
        /// </summary>
        /// <returns>
        /// returns the message box result
        /// </returns>
        public MessageBoxResult ShowClearPasswordDialog()
        {
            MessageBoxResult result = MessageBoxResult.None;
            Root eModel = Model as Root;

            if (eModel != null)
            {
                // Passing true here makes the dialog run the clear flow.
                result = ShowPasswordDialog(eModel.IsControlEntityProtected, true);
            }
            return result;
        }

        /// <summary>
        /// This method shows the set/clear password window and returns its result
        /// </summary>
        /// <param name="isSecurityEnabled">True, if the entity is currently protected by a password.</param>
        /// <param name="isClearPassword">True, is clear password is clicked.</param>
        /// <returns>returns the result of the dialog</returns>
        public MessageBoxResult ShowPasswordDialog(bool isSecurityEnabled, bool isClearPassword)
        {
            // The password view model is disposed when the blocking dialog returns, so the dialog
            // must not be used after this method exits.
            using (var ospvm = new ManageTemplateOfflinePasswordViewModel(this, Frame, isClearPassword) { ProtectionStatus = isSecurityEnabled })
            {
                var setModifyPasswordDialog = new SetModifyPassword
                {
                    DataContext = ospvm,
                    IconPath = (UIElement)FrameViewRegistrationService.GetResource(Frame.FrameId, "IxLibrary"),
                    Title = string.Format(CultureInfo.CurrentCulture, "{0}: {1} ({2})", Identifier, isClearPassword ? TextResources.ClearPassword : TextResources.ManagePassword, "Control"),
                    SecurityPassword = isSecurityEnabled,
                };

                return ClientContext.Instance.Host.MessageService.ShowDialogBlockingAll(
                        Frame,
                        setModifyPasswordDialog,
                        FrameViewRegistrationService.GetResources(Frame.FrameId));
            }
        }

        /// <summary>
        /// This is to acquire lock for the template whose password has to be set/cleared.
        /// </summary>
        /// <param name="isClearPassword">true if Clear password operation is requested</param>
        /// <param name="callback">callback containing the method to be invoked on successfully loading of the popup</param>
        /// <param name="e">event arguments to be passed to the callback method</param>
        public void AcquireLockForPasswordSetting(bool isClearPassword, Action<object[]> callback, params object[] e)
        {
            var invocation = Frame.DomainObjectService.ExecuteCommand(new AcquireTemplateLockForOfflineSecurityChange() 
            { 
                Target = Model 
            });
            invocation.ProceedWith(x =>
            {
                // The callback runs only when the dialog was confirmed. The params array e is
                // passed through to it unchanged.
                if (OnCheckAccessExecutedForPasswordSetting(invocation, isClearPassword))
                {
                    if (callback != null)
                    {
                        callback(e);
                    }
                }
            });

            // HandleFaults shows a message only for OfflineSecurityChangeFault. Other faults pass
            // without any message and without the callback.
            invocation.HandleFaults(x => HandleFaults(invocation, isClearPassword));
        }

        /// <summary>
        /// This is callback to be invoked after acquiring lock to set/clear password
        /// </summary>
        /// <param name="invocation">object containing thw result of acquire lock call</param>
        /// <param name="isClearPassword">true if Clear password operation is requested</param>
        /// <returns>returns the result of the operation performed on the dialog</returns>
        private bool OnCheckAccessExecutedForPasswordSetting(ServiceInvocation invocation, bool isClearPassword)
        {
            bool returnValue = false;

            // A lock refused with OfflineSecurityChangeFault is reported here and the dialog is
            // not opened. Other failed results fall through and the dialog is still shown.
            if (null != invocation.Result && false == invocation.Result.IsSuccess && invocation.Result.Fault is OfflineSecurityChangeFault)
            {
                ViewModelMessageServiceHelper.ShowMessageBlockingAll(
                           this,
                           invocation.Result.ReasonForFailure,
                           string.Format(CultureInfo.CurrentCulture, "{0}: {1}", Identifier, isClearPassword ? TextResources.ClearPassword : TextResources.ManagePassword),
                           "IxLibrary",
                           MessageBoxButton.OK,
                           MessageBoxImage.Error);
                // The callback does not run when the lock was refused.
                return returnValue;
            }

            try
            {
                // Invoke appropriate Dialog
                if (isClearPassword)
                {
                    var result = ShowClearPasswordDialog();
                    // Only OK and Yes count as success. Cancel, No, None, or a missing Root model
                    // (which gives None) all return false, so the callback does not run.
                    returnValue = result == MessageBoxResult.OK || result == MessageBoxResult.Yes ? true : false;
                }
                else
                {
                    var result = ShowManagePasswordDialog();
                    returnValue = result == MessageBoxResult.OK || result == MessageBoxResult.Yes ? true : false;
                }
            }
            catch (Exception)
            {
                // release lock if it leads to any exception in the above logic.
                Frame.DomainObjectService.ExecuteCommand(new ReleaseLock()
                {
                    Target = Model
                });

                returnValue = false;
            }
            return returnValue;
        }

        /// <summary>
        /// Show the error dialog
        /// </summary>
        /// <param name="error">The error message.</param>
        /// <param name="title">The title for the dialog.</param>
        public void ShowErrorDialog(string error, string title)
        {
            // The title follows the dialog pattern "<Identifier>: <title> (Control)". The icon
            // comes from the frame rather than the fixed IxLibrary key.
            ViewModelMessageServiceHelper.ShowMessageBlockingAll(this, error, string.Format(CultureInfo.CurrentCulture, "{0}: {1} ({2})", Identifier, title, "Control"), Frame.IconResourceKey, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// This method handles Forgot Password operation at the root(Library Explorer) level. 
        /// This will allow to get authentication code for the control which in turn will provide 
        /// full authority over the control library.
        /// </summary>
        public void ForgotOfflinePassword()
        {
            // Busy is set before the async lock request, so the node shows busy at once.
            IsBusy = true;

            var invocation = Frame.DomainObjectService.ExecuteCommand(new AcquireTemplateLockForOfflineSecurityChange()
            {
                Target = Model
            });
            invocation.ProceedWith(() =>
                        {
                            // Busy is set again before the second command, so the indicator stays
                            // on across the hand-off between the lock call and the forgot-password
                            // call.
                            IsBusy = true;

                            var forgotPasswordInvocation = Frame.DomainObjectService.ExecuteCommand(new Templatization.Commands.ForgotOfflineSecurityPassword
                            {
                                Target = Model
                            });
                            forgotPasswordInvocation.ProceedWith(delegate(Result result)
                            {
                                // Any result that is not a ResultObject<string> is ignored
                                // silently. Busy is still cleared by the completion handler
                                // registered below.
                                var operationResult = result as ResultObject<string>;
                                if (null != operationResult)
                                {
                                    // The code window opens only for a successful result with a
                                    // non-blank code. A failure with a blank reason shows nothing
                                    // at all.
                                    if (operationResult.IsSuccess && !string.IsNullOrWhiteSpace(operationResult.Result))
                                    {
                                        using (var forgotPasswordViewModel = new ForgotPasswordViewModel())
                                        {
                                            var forgotPasswordWnd = new ForgotPassword()
                                            {
                                                DataContext = forgotPasswordViewModel,
                                                Title = string.Format(CultureInfo.CurrentUICulture, "{0}: {1}", "Global Templates", TextResources.ForgotControlApplicationPassword),
                                                IconPath = (UIElement)FrameViewRegistrationService.GetResource(Frame.FrameId, "IxLibrary")
                                            };

                                            // Busy is cleared before the blocking dialog opens.
                                            // The node would otherwise stay busy for as long as
                                            // the user keeps the code window open.
                                            IsBusy = false;

                                            forgotPasswordViewModel.SetContextualHelpkey("GT.ManagePassword");
                                            forgotPasswordViewModel.AuthenticationCodeValue = operationResult.Result;

                                            ViewModelMessageServiceHelper.ShowDialogBlockingAll(forgotPasswordViewModel, forgotPasswordWnd);
                                        }
                                    }
                                    else if (!string.IsNullOrWhiteSpace(operationResult.ReasonForFailure))
                                    {
                                        ViewModelMessageServiceHelper.ShowMessageBlockingAll(
                                            this,
                                            operationResult.ReasonForFailure,
                                            string.Format(CultureInfo.CurrentCulture, "{0}: {1} ({2})", "Global Templates", TextResources.ForgotPassword, "Control"),
                                            "IxLibrary",
                                            MessageBoxButton.OK,
                                            MessageBoxImage.Error);
                                    }
                                }
                            });
                            forgotPasswordInvocation.OnInvocationCompleted(() => IsBusy = false);
                        });

            // The forgot-password flow always reports faults with the Manage Password title,
            // because it passes false for isClearPassword.
            invocation.HandleFaults(x => HandleFaults(invocation, false));
            invocation.OnInvocationCompleted(delegate
            {
                // Busy is cleared here only when acquiring the lock failed or faulted. On success,
                // the forgot-password step clears it after its own invocation completes. Clearing
                // it here on success too would let the node look idle while the code request is
                // still running.
                if (null == invocation.Result || invocation.Result.Fault != null
                    || false == invocation.Result.IsSuccess)
                {
                    IsBusy = false;
                }
            });
        }
        
        /// <summary>
        /// Handle fault with showing the message box to user.
        /// </summary>
        /// <param name="invocation"> The server invocation object</param>
        /// <param name="isClearPassword"> Flag if it comes from ClearPAssword action.</param>
        private void HandleFaults(ServiceInvocation invocation, bool isClearPassword)
        {
            // This check matches the one in OnCheckAccessExecutedForPasswordSetting, so a refused
            // lock shows the same message on either path.
            if (null != invocation.Result && false == invocation.Result.IsSuccess && invocation.Result.Fault is OfflineSecurityChangeFault)
            {
                ViewModelMessageServiceHelper.ShowMessageBlockingAll(
                       this,
                       invocation.Result.ReasonForFailure,
                       string.Format(CultureInfo.CurrentCulture, "{0}: {1}", Identifier, isClearPassword ? TextResources.ClearPassword : TextResources.ManagePassword),
                       "IxLibrary",
                       MessageBoxButton.OK,
                       MessageBoxImage.Error);
            }
        }
    }
};
