namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// ViewModel interface to support validating whether drag data is valid.
    /// </summary>
    internal interface IObjectDropValidator
    {
        /// <summary>
        /// Check whether dragged data is valid to perform drop.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns><c>true</c> if this instance is drag data valid] the specified data; otherwise, <c>false</c>.</returns>
        bool IsDragDataValid(DragDropDataSet data);
    }
}
