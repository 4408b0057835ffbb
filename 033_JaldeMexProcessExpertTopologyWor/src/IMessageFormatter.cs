using System.Text;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.TopologyWorkArea
{
    /// <summary>
    /// Implemented by controller viewmodel
    /// </summary>
    public interface IMessageFormatter
    {
        /// <summary>
        /// Return usages 
        /// </summary>
        /// <param name="viewModel">ViewModel for which usages have to be formatted</param>
        /// <returns>Returns formatted usages message</returns>
        string GetUsagesMessage(IViewModel viewModel);

        /// <summary>
        /// Return physical connection usages 
        /// </summary>
        /// <param name="viewModel">ViewModel for which physical connection usages have to be formatted</param>
        /// <returns>Returns formatted physical connection usages message</returns>
        string GetPhysicalResourceUsageMessage(IViewModel viewModel);

        /// <summary>
        /// Return communication device usages 
        /// </summary>
        /// <param name="viewModel">ViewModel for which communication device usages have to be formatted</param>
        /// <returns>Returns formatted communication device usages message</returns>
        string GetCommunicationDeviceUsageMessage(IViewModel viewModel);

        /// <summary>
        /// Return DeviceIO hardware mapping usages 
        /// </summary>
        /// <param name="viewModel">ViewModel for which terminal hardware devices usages have to be formatted</param>
        /// <returns>Returns formatted hardware DeviceIO mapping usages message</returns>
        string GetDeviceIoHardwareMappingUsageMessage(IViewModel viewModel);

        /// <summary>
        /// Return DeviceIO communication device usages 
        /// </summary>
        /// <param name="viewModel">ViewModel for which communication device usages have to be formatted</param>
        /// <returns>Returns formatted DeviceIO communication mapping usages message</returns>
        string GetDeviceIoCommunicationMappingUsageMessage(IViewModel viewModel);

        /// <summary>
        /// Append Physical Connection message
        /// </summary>
        /// <param name="message">Message to check for physical connection</param>
        /// <param name="identifier">identifier</param>
        /// <returns>Returns with formatted message appending physical connection usage</returns>
        string AppendPhysicalConnectionMessage(StringBuilder message, string identifier);

        /// <summary>
        /// Return hardware mapping usages 
        /// </summary>
        /// <param name="viewModel">ViewModel for which terminal hardware usages have to be formatted</param>
        /// <returns>Returns formatted hardware mapping usages message</returns>
        string GetHardwareMappingUsageMessage(IViewModel viewModel);

        /// <summary>
        /// Shows the message dialog.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        /// <param name="confirmationTitle">The confirmation title.</param>
        /// <param name="confirmationMessage">The confirmation message.</param>
        /// <returns></returns>
        bool ShowMessageDialog(IViewModel viewModel, string confirmationTitle, string confirmationMessage);
    }
}
