namespace JaldeMex.ProcessExpert.Dashboard.Source.Interface
{
    /// <summary>
    /// Implemented by views so callers can close a window without depending on its concrete type.
    /// </summary>
    public interface IClosable
    {
        /// <summary>
        /// This function will close the underlying window.
        /// </summary>
        void Close();
    }
}
