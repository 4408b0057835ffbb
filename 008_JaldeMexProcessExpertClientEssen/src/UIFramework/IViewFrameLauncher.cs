namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System;

    /// <summary>
    /// Shows or hides frames for the frame content types it supports. IsSpecific separates
    /// launchers tied to particular content from general ones.
    /// </summary>
    public interface IViewFrameLauncher
    {
        /// <summary>
        /// Gets a value indicating whether this instance is specific for a particular type of content.
        /// </summary>
        bool IsSpecific { get; }

        /// <summary>
        /// Determines whether the specified type is supported for frame content.
        /// </summary>
        /// <param name="frameContentType">Type of the frame content.</param>
        bool IsSupported(Type frameContentType);

        /// <summary>
        /// Shows the specified frame based on the provided parameters.
        /// </summary>
        /// <param name="frame">The frame.</param>
        /// <param name="param">The param.</param>
        void Show(IViewFrame frame, FrameCreationParameters param);

        /// <summary>
        /// Counterpart to Show for the same frame.
        /// </summary>
        void Hide(IViewFrame frame);
    }
}
