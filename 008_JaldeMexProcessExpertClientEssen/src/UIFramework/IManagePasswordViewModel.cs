namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Specifies methods required to be implemented by the classes implementing
    /// Manage password dialog box
    /// </summary>
    public interface IManagePasswordViewModel
    {
        /// <summary>
        /// Used to check if execution of the modify password is in progress
        /// or not
        /// </summary>
        /// <returns>True - Modify password request is in progress
        /// False - password update process is not current in progress</returns>
        bool IsExecutionInProgress();
    }
}
