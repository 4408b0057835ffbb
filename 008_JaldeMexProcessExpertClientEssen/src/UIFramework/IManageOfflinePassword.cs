namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Specifies properities and methods required to be implemented by the classes implementing
    /// Error Dialog box
    /// </summary>
    public interface IManageOfflinePassword
    {
        /// <summary>
        /// Show Error Dialog Box
        /// </summary>
        void ShowErrorDialog(string error,string title);

        /// <summary>
        /// Gets an identifier used to select the ViewModel.
        /// </summary>
        string Identifier
        {
            // Key used to select this view model.
            get;
        }
    }
}
