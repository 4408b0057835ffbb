namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// A tree view item is a special type of ViewModel which provides a tree reference interface.
    /// </summary>
    public interface ITreeViewItemViewModel
    {
        /// <summary>
        /// An identifier used to select the ViewModel.
        /// </summary>
        System.String Identifier { get; }

        /// <summary>
        /// A flag indicating if this ViewModel is a folder.
        /// </summary>
        System.Boolean IsFolder { get; }
    }
}
