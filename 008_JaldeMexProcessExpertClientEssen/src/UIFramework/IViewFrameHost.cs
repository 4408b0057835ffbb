namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
	/// <summary>
	/// interface for View frame host 
	/// </summary>
    public interface IViewFrameHost
    {
        /// <summary>
        /// Provides access to the view frame host by view frame .
        /// </summary>
        /// <value>
        /// The frame.
        /// </value>
        IViewFrame Frame { get; }

        /// <summary>
        /// Attaches the view frame.
        /// </summary>
        /// <param name="frame">The Frame.</param>
        void Attach(IViewFrame frame);
    }
}
