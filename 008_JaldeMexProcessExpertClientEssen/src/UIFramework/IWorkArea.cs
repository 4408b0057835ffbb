namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System;
    using System.Collections.ObjectModel;
    using System.Windows.Controls;

    /// <summary>
    /// Provides a mechanism to organize multiple <see cref="IViewFrame"/> views, usually hosted on a <see cref="TabControl"/>
    /// instance.
    /// </summary>
    public interface IWorkArea
    {
        /// <summary>
        /// An event that is raised whenever a frame within that work area is activated, regardeless of current activeness of area itself.
        /// </summary>
        event EventHandler<FrameActivatedEventArgs> FrameActivated;

        /// <summary>
        /// An event that is raised whenever a frame within that work area is added.
        /// </summary>
        event EventHandler<FrameAddedEventArgs> FrameAdded;

        /// <summary>
        /// Gets the associated IWorkspace that holds this work area.
        /// </summary>
        IWorkspace Owner { get; }

        /// <summary>
        /// Gets an observable readonly collection of container <see cref="IViewFrame"/> views.
        /// </summary>
        ReadOnlyObservableCollection<IViewFrame> Frames { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the tabcontrol should be displayed.
        /// </summary>
        bool ShowTabControl { get; set; }

        /// <summary>
        /// Opens and displays a frame on this work area.
        /// </summary>
        /// <param name="parameters">
        /// The configurations to be applied to the frame.
        /// </param>
        /// <returns>
        /// The <see cref="IViewFrame"/> that was attached to this work area.
        /// </returns>
        IViewFrame OpenFrame(FrameCreationParameters parameters);

        /// <summary>
        /// newArea and newGroup choose whether a new area or group is created for the frame.
        /// insertAt is the position. defaultHeightIndicator sizes a newly created area.
        /// </summary>
        IViewFrame OpenFrame(FrameCreationParameters parameters, bool newArea, bool newGroup, int insertAt, double defaultHeightIndicator);

        /// <summary>
        /// Removes a frame from this work area.
        /// </summary>
        /// <param name="frame">
        /// The frame to be removed.
        /// </param>
        void RemoveFrame(IViewFrame frame);

        /// <summary>
        /// Attaches a frame.
        /// </summary>
        /// <param name="frame">
        /// The frame.
        /// </param>
        void AttachFrame(IViewFrame frame);

        /// <summary>
        /// Get the index at which the new frame will be inserted. This is evaluated on the presence of internal domains.
        /// </summary>
        /// <param name="system">
        /// The system.
        /// </param>
        /// <param name="domain">
        /// The domain.
        /// </param>
        /// <param name="internalDomains">
        /// A list of internal domains.
        /// </param>
        /// <returns>
        /// An int that represents the index at which the frame will be inserted.
        /// </returns>
        int GetIndex(string system, string domain, System.Collections.Generic.IList<string> internalDomains);

        /// <summary>
        /// The default int.MaxValue means append, because the index is past any real position.
        /// </summary>
        void AttachFrame(IViewFrame frame, int insertIndex = int.MaxValue);

        /// <summary>
        /// Closes this work area together with the frames it holds.
        /// </summary>
        void CloseWorkArea();
    }
}
