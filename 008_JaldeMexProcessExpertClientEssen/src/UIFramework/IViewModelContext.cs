namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Contains extra construction information of the context of a view model.
    /// </summary>
    public interface IViewModelContext
    {
        /// <summary>
        /// Gets or Sets the View Frame that is being passed into the construction of view model.
        /// </summary>
        IViewFrame ViewFrame { get; set; }

        /// <summary>
        /// Gets the Model Object of a View Model.
        /// </summary>
        object Model { get; set; }

        /// <summary>
        /// Gets or sets the extra information about the view frame's ui context
        /// </summary>
        object UiContext { get; set; }
    }
}
