using System;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// View model interface that should be used in implementations that present perspective content.
    /// </summary>
    public interface IMainViewFrameViewModel
    {
        /// <summary>
        /// Workspace used when no other workspace is specified.
        /// </summary>
        IWorkspace DefaultWorkspace { get; }

        /// <summary>
        /// Occurs when [login succeeded].
        /// </summary>
        event EventHandler LoginSucceeded;

        /// <summary>
        /// Occurs when [login failed].
        /// </summary>
        event EventHandler LoginFailed;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is primary window.
        /// </summary>
        /// <value><c>true</c> if this instance is primary; otherwise, <c>false</c>.</value>
        bool IsPrimary { get; set; }

        /// <summary>
        /// Opens the start page.
        /// </summary>
        /// <param name="startPageParameters">The parameters.</param>
        /// <returns>created frame</returns>
        IViewFrame OpenStartPage(FrameCreationParameters startPageParameters);

        /// <summary>
        /// Opens the start page.
        /// </summary>
        /// <param name="frame">The frame.</param>
        void OpenStartPage(IViewFrame frame);

        /// <summary>
        /// Gets a list of all frames binded to the <paramref name="system"/>.
        /// </summary>
        /// <param name="system">The system.</param>
        /// <returns>a <see cref="IEnumerable&lt;IViewFrame&gt;"/> that can be empty but not null.</returns>
        IEnumerable<IViewFrame> GetFramesBySystem(string system);

        /// <summary>
        /// Determines whether the specified frame ID is owns the frame.
        /// </summary>
        /// <param name="frameId">The frame ID.</param>
        /// <returns>
        ///   <c>true</c> if the specified frame ID owns frame; otherwise, <c>false</c>.
        /// </returns>
        bool OwnsFrame(Guid frameId);
    }
}
