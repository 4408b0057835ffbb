namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Windows;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
    using JaldeMex.ProcessExpert.CommonResources.Resources;
    using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

    /// <summary>
    /// Helper class that allows to use extension methods for triggering UI actions.
    /// </summary>
    public static class ViewModelMessageServiceHelper
    {
        /// <summary>
        /// Shows the message blocking only the owner frame
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        /// <param name="messageBoxText">The message box text.</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.Want windows like message box API")]
        [SuppressMessage("PESRules.PESStyleRules", "SE4000:MaxMethodParameters", Justification = "Reviewed. Suppression is OK here.Want windows like message box API")]
        public static void ShowMessageBlockingOnlyOwnerFrame(this IViewModel viewModel,
            string messageBoxText,
            string caption = null,
            string titleIconResourceKey = null,
            MessageBoxButton button = MessageBoxButton.OK,
            MessageBoxImage icon = MessageBoxImage.Asterisk,
            MessageBoxResult defaultResult = MessageBoxResult.OK,
            Action<MessageBoxResult> callback = null)
        {
            // The busy indicator is suspended while the message box is up, so it does not cover
            // the prompt.
            IBusyIndicator busyVm;
            SetBusyFalse(viewModel, out busyVm);

            // The caller's callback is passed on to the message service here.
            ClientContext.Instance.Host.MessageService.ShowMessageBlockingOnlyOwnerFrame(viewModel.Frame, messageBoxText, caption, titleIconResourceKey, button, icon, defaultResult, callback);

            // No result is available here, so the indicator is always resumed once the call
            // returns.
            RestoreBusyState(busyVm, null);
        }

        /// <summary>
        /// Shows the message blocking all
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        /// <param name="messageBoxText">The message box text.</param>
        /// <returns>MessageBoxResult</returns>
        [SuppressMessage("PESRules.PESStyleRules", "SE4000:MaxMethodParameters", Justification = "Reviewed. Suppression is OK here.Want windows like message box API")]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.Want windows like message box API")]
        public static MessageBoxResult ShowMessageBlockingAll(this IViewModel viewModel,
            string messageBoxText,
            string caption = null,
            string titleIconResourceKey = null,
            MessageBoxButton button = MessageBoxButton.OK,
            MessageBoxImage icon = MessageBoxImage.Asterisk,
            MessageBoxResult defaultResult = MessageBoxResult.OK,
            bool activateOwnerWindowOnClose = false)
        {
            IBusyIndicator busyVm;
            SetBusyFalse(viewModel, out busyVm);

            var result = ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(viewModel.Frame, messageBoxText, caption, titleIconResourceKey, button, icon, defaultResult, activateOwnerWindowOnClose: activateOwnerWindowOnClose);

            // Busy state is restored only for OK or Yes results; see RestoreBusyState.
            RestoreBusyState(busyVm, result);

            return result;
        }

        /// <summary>
        /// Shows the messagebox with details specified and blocks all.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        /// <param name="messageBoxText">The message box text.</param>
        /// <param name="detailsText">The messagebox detail text.</param>
        /// <returns>MessageBoxResult</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.Want windows like message box API")]
        [SuppressMessage("PESRules.PESStyleRules", "SE4000:MaxMethodParameters", Justification = "Reviewed. Suppression is OK here.Want windows like message box API")]
        public static MessageBoxResult ShowDetailedMessageBlockingAll(this IViewModel viewModel, string messageBoxText, string detailsText, string caption = null, string titleIconResourceKey = null, MessageBoxButton button = MessageBoxButton.OK, MessageBoxImage icon = MessageBoxImage.Asterisk, MessageBoxResult defaultResult = MessageBoxResult.OK)
        {
            IBusyIndicator busyVm;
            SetBusyFalse(viewModel, out busyVm);

            var result = ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(viewModel.Frame, messageBoxText, detailsText, caption, titleIconResourceKey, button, icon, defaultResult);

            RestoreBusyState(busyVm, result);
            return result;
        }

        /// <summary>
        /// Shows a modal dialog for view by setting busy state.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        /// <param name="modalDialog">The modal dialog.</param>
        /// <param name="callback">Callback for dialog result</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.Want windows like message box API and avoid code duplication.")]
        public static void ShowDialogBlockingOnlyOwnerFrame(this IViewModel viewModel, IModalDialog modalDialog, Action<MessageBoxResult> callback = null)
        {
            IBusyIndicator busyVm;
            SetBusyFalse(viewModel, out busyVm);

            ClientContext.Instance.Host.MessageService.ShowDialogBlockingOnlyOwnerFrame(viewModel.Frame, modalDialog, callback);

            RestoreBusyState(busyVm, null);
        }

        /// <summary>
        /// Shows a modal dialog for view by setting busy state.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        /// <param name="modalDialog">The modal dialog.</param>
        public static MessageBoxResult ShowDialogBlockingAll(this IViewModel viewModel, IModalDialog modalDialog, bool activateOwnerWindowOnClose = false)
        {
            // The parameter is named explicitly so that the null resolves to the
            // ResourceDictionary overload rather than this one.
            return ShowDialogBlockingAll(viewModel, modalDialog, resources: null, activateOwnerWindowOnClose: activateOwnerWindowOnClose);
        }

        /// <summary>
        /// Shows a modal dialog for view by setting busy state.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        /// <param name="modalDialog">The modal dialog.</param>
        /// <param name="resources">resource dictionary of the dialog.</param>
        /// <returns>MessageBoxResult</returns>
        public static MessageBoxResult ShowDialogBlockingAll(this IViewModel viewModel, IModalDialog modalDialog, ResourceDictionary resources, bool activateOwnerWindowOnClose = false)
        {
            IBusyIndicator busyVm;
            SetBusyFalse(viewModel, out busyVm);

            var result = ClientContext.Instance.Host.MessageService.ShowDialogBlockingAll(viewModel.Frame, modalDialog, resources, activateOwnerWindowOnClose: activateOwnerWindowOnClose);

            RestoreBusyState(busyVm, result);
            return result;
        }

        /// <summary>
        /// A null result, from the non-returning variants, always resumes the indicator. Any result
        /// other than OK or Yes, such as Cancel or No, leaves the indicator suspended.
        /// </summary>
        private static void RestoreBusyState(IBusyIndicator busyVm, MessageBoxResult? result)
        {
            if (busyVm != null)
            {
                // on messagebox results other than OK or Yes, do not release the busy indicator.
                if (result.HasValue && result != MessageBoxResult.OK && result != MessageBoxResult.Yes)
                {
                    return;
                }

                busyVm.ResumeBusyIndicator();
            }
        }

        /// <summary>
        /// View models that do not implement IBusyIndicator yield a null busyVm, which
        /// RestoreBusyState then ignores.
        /// </summary>
        private static void SetBusyFalse(IViewModel viewModel, out IBusyIndicator busyVm)
        {
            busyVm = viewModel as IBusyIndicator;

            if (busyVm != null)
            {
                busyVm.SuspendBusyIndicator();
            }
        }

        /// <summary>
        /// Gets the detail message box.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <param name="description">The description.</param>
        /// <param name="iconResourceKey">The icon resource key.</param>
        /// <param name="frame">The frame.</param>
        /// <returns>Message box details to be shown</returns>
        public static MessageBoxDetail GetDetailMessageBox(string identifier, string description, string iconResourceKey, IViewFrame frame)
        {
            var detail = new System.Collections.Generic.List<string>();
            detail.Add(identifier);
            detail.Add(string.Format(CultureInfo.InvariantCulture, TextResources.DetailInformation, TextResources.SWDescription, description));

            var messageDetails = new MessageBoxDetail(detail, iconResourceKey, frame);
            return messageDetails;
        }

        /// <summary>
        /// Gets the lock message box details.
        /// </summary>
        /// <param name="concurrentUsageFault">The concurrent usage fault.</param>
        /// <param name="frame">The frame.</param>
        /// <returns>Message box details to be shown if concurrentUsageFault is thrown</returns>
        public static MessageBoxDetail GetLockMessageBoxDetails(ConcurrentUsageFault concurrentUsageFault, IViewFrame frame)
        {
            var detail = new System.Collections.Generic.List<string>();
            // Each detail line is formatted as a label and a value through the shared
            // DetailInformation format.
            detail.Add(string.Format(CultureInfo.InvariantCulture, TextResources.DetailInformation, TextResources.LabelName, concurrentUsageFault.EntityLockDetails.EntityIdentifier));
            detail.Add(string.Format(CultureInfo.InvariantCulture, TextResources.DetailInformation, TextResources.System, concurrentUsageFault.EntityLockDetails.SystemName));
            // An empty lock user falls back to the current session user.
            detail.Add(string.Format(CultureInfo.InvariantCulture, TextResources.DetailInformation, TextResources.LabelUser, string.IsNullOrEmpty(concurrentUsageFault.EntityLockDetails.User) ? ClientContext.Instance.Host.CommunicationObject.Session.User.ToString() : concurrentUsageFault.EntityLockDetails.User));
            // An empty client host falls back to this machine's name.
            detail.Add(string.Format(CultureInfo.InvariantCulture, TextResources.DetailInformation, TextResources.MachineName, string.IsNullOrEmpty(concurrentUsageFault.EntityLockDetails.ClientHost) ? Environment.MachineName : concurrentUsageFault.EntityLockDetails.ClientHost));

            var messageDetails = new MessageBoxDetail(detail, "GxAppxLock", frame) { IconFill = "SE_Spruce_green", OverrideContentFill = true };
            return messageDetails;
        }
    }
}
