namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// interface that handles the behavior of a PropertyGrid for exit edit scenario
    /// </summary>
    public interface IPropertyGridEditHandler
    {
        /// <summary>
        /// called when the last property was exited.
        /// </summary>
        void LastPropertyChanged();
    }
}
