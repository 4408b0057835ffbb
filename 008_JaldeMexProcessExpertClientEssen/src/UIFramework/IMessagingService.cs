using System.Diagnostics.CodeAnalysis;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Service for delivering and managing any messages such as error, warning or information.
    /// </summary>
    /// <remarks>
    /// This interface fully replaces most functinality of the <see cref="System.Windows.MessageBox"/> service.
    /// </remarks>
    public interface IMessagingService
    {
        /// <summary>
        /// Show MessageBox dialog.<br/>
        /// This message box can only be active when the owner view frame is opened and active
        /// </summary>
        /// <param name="frame">Owner view frame</param>
        /// <param name="messageBoxText">Message Body Text</param>
        /// <param name="caption">Message Caption</param>
        /// <param name="button">Button type</param>
        /// <param name="icon">Icon</param>
        /// <param name="defaultResult">MessageBox default result</param>
        /// <param name="callback">method to called after messageBox is active</param>
        /// <param name="detail">Detail message to be passed to the messagebox. Can have string or UI elements.</param>
        /// <param name="width">Width parameter sets the minimum width of messages box</param>
        /// <param name="height">Height parameter sets the minimum height of messages box</param>
        [SuppressMessage(
            "PESRules.PESStyleRules", 
            "SE4000:MaxMethodParameters", 
            Justification = "Reviewed. Suppression is OK here.Want windows like message box API")]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1026:DefaultParametersShouldNotBeUsed",
            Justification = "Reviewed. Suppression is OK here")]
        void ShowMessageBlockingOnlyOwnerFrame(
            IViewFrame frame,
            string messageBoxText,
            string caption = null,
            string titleIconResourceKey = null,
            MessageBoxButton button = MessageBoxButton.OK,
            MessageBoxImage icon = MessageBoxImage.Information,
            MessageBoxResult defaultResult = MessageBoxResult.OK,
            System.Action<MessageBoxResult> callback = null,
            object detail = null,
            double width = double.NaN,
            double height = double.NaN);

        /// <summary>
        /// Show MessageBox dialog.
        /// <br/>
        /// By default the message box is blocking on active view only and it can be moved over different frames.
        /// </summary>
        /// <param name="frame">View from which the message has to be invoked</param>
        /// <param name="messageBoxText">Message Body text.</param>
        /// <param name="caption">Message caption</param>
        /// <param name="button">Message button</param>
        /// <param name="icon">Icon for the message</param>
        /// <param name="defaultResult">Message box default result</param>
        /// <param name="detail">Detail message to be passed to the messagebox. Can have string or UI elements.</param>
        /// <param name="resources">To know why need this is resource that contain the wanted css</param>
        /// <param name="closeWithYesAndNoDialog">to close the window when close close button got clicked</param>
        /// <param name="width">Width parameter sets the minimum width of messages box</param>
        /// <param name="height">Height parameter sets the minimum height of messages box</param>
        /// <param name="activateOwnerWindowOnClose">Flag whether to activate the owner window or not</param>
        /// <returns>Result of the message box.</returns>
        [SuppressMessage(
            "PESRules.PESStyleRules", 
            "SE4000:MaxMethodParameters", 
            Justification = "Reviewed. Suppression is OK here.Want windows like message box API")]
        [SuppressMessage(
            "Microsoft.Design", 
            "CA1026:DefaultParametersShouldNotBeUsed", 
            Justification = "Reviewed. Suppression is OK here")]
        MessageBoxResult ShowMessageBlockingAll(
            IViewFrame frame,
            string messageBoxText,
            string caption = null,
            object titleIconResourceKey = null,
            MessageBoxButton button = MessageBoxButton.OK,
            MessageBoxImage icon = MessageBoxImage.Information,
            MessageBoxResult defaultResult = MessageBoxResult.OK,
            object detail = null,
            ResourceDictionary resources=null,
            bool closeWithYesAndNoDialog = false,
            double width = double.NaN,
            double height = double.NaN,
            bool activateOwnerWindowOnClose = false);

        /// <summary>
        /// Show MessageBox dialog.
        /// <br/>
        /// By default the message box is blocking on active view only and it can be moved over different frames.
        /// <seealso cref="ILockable.LockText"/>
        /// </summary>
        /// <param name="frame">Owning view frame</param>
        /// <param name="messageBoxText">Message text</param>
        /// <param name="isLocable">Decides whether this window should be locked or not</param>
        /// <param name="caption">Message caption</param>
        /// <param name="button">Message buttons</param>
        /// <param name="icon">Message icon</param>
        /// <param name="defaultResult">Default message result</param>
        /// <param name="detail">Detail message to be passed to the messagebox. Can have string or UI elements.</param>
        /// <param name="resources">To know why need this is resource that contain the wanted css</param>
        /// <param name="closeWithYesAndNoDialog">to close the window when close close button got clicked</param>
        /// <returns></returns>
        [SuppressMessage(
            "PESRules.PESStyleRules", 
            "SE4000:MaxMethodParameters", 
            Justification = "Reviewed. Suppression is OK here.Want windows like message box API")]
        [SuppressMessage(
            "Microsoft.Design", 
            "CA1026:DefaultParametersShouldNotBeUsed", 
            Justification = "Reviewed. Suppression is OK here")]
        MessageBoxResult ShowMessageBlockingAll(
            IViewFrame frame,
            string messageBoxText,
            bool isLocable=true,
            string caption = null,
            object titleIconResourceKey = null,
            MessageBoxButton button = MessageBoxButton.OK,
            MessageBoxImage icon = MessageBoxImage.Information,
            MessageBoxResult defaultResult = MessageBoxResult.OK,
            object detail = null,
            ResourceDictionary resources = null,
            bool closeWithYesAndNoDialog = false);

        /// <summary>
        /// A blocking message with a detail content shown below its text.
        /// </summary>
        MessageBoxResult ShowMessageBlockingAll(
            IViewFrame frame,
            string messageBoxText,
            string caption,
            object titleIconResourceKey,
            object detailContent,
            object[] parameters,
            bool protectSkipOnClose,
            double width,
            double height);


        /// <summary>
        /// Show MessageBox dialog.
        /// <br/>
        /// By default the message box is blocking on active view only and it can be moved over different frames.
        /// </summary>
        /// <param name="frame">View from which the message has to be invoked</param>
        /// <param name="messageBoxText">Message Body text.</param>
        /// <param name="detailsText">Details to be contained inside the message box.</param>
        /// <param name="caption">Message caption</param>
        /// <param name="button">Message button</param>
        /// <param name="icon">Icon for the message</param>
        /// <param name="defaultResult">Message box default result</param> 
        /// <param name="titleIconResourceKey">Icon resource</param>       
        /// <returns>Result of the message box.</returns>
        [SuppressMessage(
            "PESRules.PESStyleRules", 
            "SE4000:MaxMethodParameters", 
            Justification = "Reviewed. Suppression is OK here.Want windows like message box API")]
        [SuppressMessage(
            "Microsoft.Design", 
            "CA1026:DefaultParametersShouldNotBeUsed", 
            Justification = "Reviewed. Suppression is OK here")]
        MessageBoxResult ShowDetailedMessageBlockingAll(
            IViewFrame frame,
            string messageBoxText,
            string detailsText,
            string caption = null,
            string titleIconResourceKey = null,
            MessageBoxButton button = MessageBoxButton.OK,
            MessageBoxImage icon = MessageBoxImage.Information,
            MessageBoxResult defaultResult = MessageBoxResult.OK);

        /// <summary>
        /// Show MessageBox dialog.
        /// <br/>
        /// By default the message box is blocking on active view only and it can be moved over different frames.
        /// </summary>
        /// <param name="frame">View from which the message has to be invoked</param>
        /// <param name="messageBoxText">Message Body text.</param>
        /// <param name="detailsText">Details to be contained inside the message box.</param>
        /// <param name="caption">Message caption</param>
        /// <param name="button">Message button</param>
        /// <param name="icon">Icon for the message</param>
        /// <param name="defaultResult">Message box default result</param>
        /// <param name="titleIconResourceKey">Icon resource</param>        
        /// <param name="detailsGridExpaned">Flag to determine wheather details window has to be rendered in 
        /// expanded state or not</param>
        /// <returns></returns>
        [SuppressMessage(
            "PESRules.PESStyleRules", 
            "SE4000:MaxMethodParameters", 
            Justification = "Reviewed. Suppression is OK here.Want windows like message box API")]
         MessageBoxResult ShowDetailedMessageBlockingAll(
            IViewFrame frame,
            string messageBoxText,
            string detailsText,
            string caption,
            string titleIconResourceKey,
            MessageBoxButton button,
            MessageBoxImage icon,
            MessageBoxResult defaultResult,
            bool detailsGridExpaned);

        /// <summary>
        /// Show MessageBox dialog.
        /// <br/>
        /// By default the message box is blocking on active view only and it can be moved over different frames.
        /// </summary>
        /// <param name="frame">View from which the message has to be invoked</param>
        /// <param name="messageBoxText">Message Body text.</param>
        /// <param name="detailsText">Details to be contained inside the message box.</param>
        /// <param name="caption">Message caption</param>
        /// <param name="button">Message button</param>
        /// <param name="icon">Icon for the message</param>
        /// <param name="defaultResult">Message box default result</param>
        /// <param name="titleIconResourceKey">Icon resource</param>
        /// <param name="detailsGridExpaned">Flag to determine wheather details window has to be rendered in 
        /// expanded state or not</param>
        /// <param name="additionalInformation">Information which is extra which will be shown in details panel</param>
        /// <returns></returns>
        [SuppressMessage(
            "PESRules.PESStyleRules", 
            "SE4000:MaxMethodParameters", 
            Justification = "Reviewed. Suppression is OK here.Want windows like message box API")]
        MessageBoxResult ShowDetailedMessageBlockingAll(
            IViewFrame frame,
            string messageBoxText,
            string detailsText,
            string caption,
            string titleIconResourceKey,
            MessageBoxButton button,
            MessageBoxImage icon,
            MessageBoxResult defaultResult,
            bool detailsGridExpaned,
            string additionalInformation=null);

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <param name="viewFrame">Owning view frame</param>
        /// <param name="modalDialog">Dialog</param>
        /// <param name="callback">method to called after messageBox is active</param>
        [SuppressMessage(
            "Microsoft.Design", 
            "CA1026:DefaultParametersShouldNotBeUsed", 
            Justification = "Reviewed. Suppression is OK here")]
        void ShowDialogBlockingOnlyOwnerFrame(
            IViewFrame viewFrame,
            IModalDialog modalDialog,
            System.Action<MessageBoxResult> callback = null);

        /// <summary>
        /// Shows modal dialog.
        /// </summary>
        /// <param name="sourceFrame">The source frame.</param>
        /// <param name="modalDialog">The modal dialog.</param>
        /// <param name="isTopMost">if set to <c>true</c> [is top most].</param>
        /// <returns>Result of the popup.</returns>
        MessageBoxResult ShowDialogBlockingAll(
            IViewFrame sourceFrame, 
            IModalDialog modalDialog,
            bool isTopMost = false);

        /// <summary>
        /// Shows modal dialog.
        /// </summary>
        /// <param name="sourceFrame">The source frame.</param>
        /// <param name="modalDialog">The modal dialog.</param>
        /// <param name="resources"></param>
        /// <param name="isTopMost">if set to <c>true</c> [is top most].</param>
        /// <param name="activateOwnerWindowOnClose">Flag whether to activate the owner window or not</param>
        /// <returns>Result of the popup.</returns>
        MessageBoxResult ShowDialogBlockingAll(
            IViewFrame sourceFrame, 
            IModalDialog modalDialog,
            ResourceDictionary resources,
            bool isTopMost = false,
            bool activateOwnerWindowOnClose = false);

        /// <summary>
        /// Closes all active modal dialogs.
        /// </summary>
        void CloseAllActiveModalDialogs();

        /// <summary>
        /// Determines whether there is any modal dialog active or not.
        /// </summary>
        /// <returns>
        /// true - If there is any modal dialog active otherwise false.
        /// </returns>
        bool IsActiveModalDialogs();
    }
}
