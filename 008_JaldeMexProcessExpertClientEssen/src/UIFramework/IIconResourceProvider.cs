// using JaldeMex.ProcessExpert.IconTemplateLibrary; (no such namespace; nothing of it is used)

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Provides the icon resource of a frame.
    /// </summary>
    public interface IIconResourceProvider
    {
        /// <summary>
        /// Gets the owning frame of the resource.
        /// </summary>
        /// <value>The resource frame.</value>
        IViewFrame Frame { get; }

        /// <summary>
        /// Gets the icon template key.
        /// </summary>
        /// <value>The icon resource.</value>
        string IconResource { get; }

        /// <summary>
        /// Gets the fill color associated with an icon.
        /// </summary>
        /// <value>The icon fill.</value>
        string IconFill { get; }
    }
}
