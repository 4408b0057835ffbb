/*
 * Holds the password rule check and the dialogs that gate opening a system with offline security
 * enforced. ValidateSystemOfflineSecurityPassword takes one of three paths. It opens at once when
 * security is off. It locks the system and asks for a first password when no hash is stored.
 * Otherwise it asks whether verification is needed and shows the verify dialog. The caller
 * supplies the success action and an optional lock release for cancellation.
 */
using System;
using System.Text.RegularExpressions;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.Controls.PasswordBox;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using System.Globalization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Windows;
using JaldeMex.ProcessExpert.Project.Queries;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.Systems.Commands;
using JaldeMex.ProcessExpert.Systems.Queries;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Helper
{
    public static class Helper
    {
        public static bool ValidatePasswordRule(string password)
        {
            var startRegexPattern = new Regex("^[a-zA-Z]");
            // Example: Abcdef1! passes, since it starts with a letter and has an uppercase letter,
            // a lowercase letter, a digit and a non-alphanumeric character in eight characters.
            // abcdef1! fails the start rule, and Abcdefg1 lacks a non-alphanumeric character.
            var hasOneNonAlphaRegexPattern = new Regex(@"(?=.*[A-Z])(?=.*[a-z])(?=.*\d)(?=.*[^\da-zA-Z]).{8,}$");

            // A null password makes Regex.IsMatch throw ArgumentNullException.
            return startRegexPattern.IsMatch(password) && hasOneNonAlphaRegexPattern.IsMatch(password);
        }


        public static void ValidateSystemOfflineSecurityPassword(PeSystemViewModel systemViewModel, DomainObjectService objectService, Action<PeSystemViewModel, DomainObjectService> openExplorerAction, bool verifySystemLock = true, Action releaseLockAction = null)
        {
            PeSystem system = systemViewModel == null ? null : systemViewModel.Model;
            // A null view model or model ends the method without calling either action.
            if (system == null)
            {
                return;
            }

            if (!system.EnforceOfflineSecurity)
            {
                openExplorerAction(systemViewModel, objectService);
                return;
            }

            if (String.IsNullOrWhiteSpace(system.AccessPhraseHash))
            {
                // No password set yet: lock the system and ask for a new one.
                var lockCommand = new AcquireSystemLockForOfflineSecurityChange { Target = system, VerifySystemLock = verifySystemLock };
                // The lock command runs on the view model frame's own DomainObjectService, not on
                // objectService. The password dialog opens only inside its ProceedWith callback,
                // and faults go to the view model's HandleFaults instead.
                CommandInvocation invocation = systemViewModel.Frame.DomainObjectService.ExecuteCommand(lockCommand);
                invocation.ProceedWith(result =>
                {
                    if (systemViewModel.ShowPasswordDialog(false, false) == MessageBoxResult.OK)
                    {
                        openExplorerAction(systemViewModel, objectService);
                    }
                    else if (releaseLockAction != null)
                    {
                        releaseLockAction();
                    }
                });
                invocation.HandleFaults(result => systemViewModel.HandleFaults(invocation, false));
                return;
            }

            var canRequestQuery = new CanRequestSystemOfflinePassword { Target = system };
            objectService.ExecuteQuery(canRequestQuery).ProceedWith(res =>
            {
                var canRequest = res as ResultValue<bool>;
                // A reply that is not a ResultValue<bool> ends the flow silently: nothing opens
                // and no lock release runs.
                if (canRequest == null)
                {
                    return;
                }

                // False means no verification is requested, so the explorer opens without a
                // prompt.
                if (!canRequest.Result)
                {
                    openExplorerAction(systemViewModel, objectService);
                    return;
                }

                // The using block disposes the verification model after the blocking dialog has
                // returned.
                using (VerifySystemOfflinePasswordViewModel model = new VerifySystemOfflinePasswordViewModel(system, systemViewModel.Frame))
                {
                    VerifyApplicationPassword dialog = new VerifyApplicationPassword
                    {
                        Title = String.Format(CultureInfo.CurrentCulture, "{0}: {1}",
                                              systemViewModel.Identifier, CommonResources.Resources.TextResources.VerifyPassword),
                        DataContext = model,
                        IconPath = (UIElement)FrameViewRegistrationService.GetResource(systemViewModel.Frame.FrameId, "IxSystem")
                    };

                    if (ClientContext.Instance.Host.MessageService.ShowDialogBlockingAll(systemViewModel.Frame, dialog, false) == MessageBoxResult.OK)
                    {
                        openExplorerAction(systemViewModel, objectService);
                    }
                    else if (releaseLockAction != null)
                    {
                        // Reached for any result other than OK, and only when the caller supplied
                        // releaseLockAction.
                        releaseLockAction();
                    }
                }
            });
        }

        /// <summary>
        /// Shows the same verify dialog as above, but returns its result to the caller instead of
        /// acting on it. isClearPassword is copied onto the model before the dialog opens.
        /// </summary>
        public static MessageBoxResult VerifySystemOfflineSecurityPassword(PeSystemViewModel peSystemViewModel, bool isClearPassword = false)
        {
            using (VerifySystemOfflinePasswordViewModel model = new VerifySystemOfflinePasswordViewModel(peSystemViewModel.Model, peSystemViewModel.Frame))
            {
                model.IsClearPassword = isClearPassword;

                VerifyApplicationPassword dialog = new VerifyApplicationPassword
                {
                    Title = String.Format(CultureInfo.CurrentCulture, "{0}: {1}",
                                          peSystemViewModel.Identifier, CommonResources.Resources.TextResources.VerifyPassword),
                    DataContext = model,
                    IconPath = (UIElement)FrameViewRegistrationService.GetResource(peSystemViewModel.Frame.FrameId, "IxSystem")
                };

                // The dialog result is obtained before the using block ends, so the model is
                // disposed only after the dialog closes.
                return ClientContext.Instance.Host.MessageService.ShowDialogBlockingAll(peSystemViewModel.Frame, dialog, false);
            }
        }
    }
}
