namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Collections.Generic;
    using System.Windows.Input;
    using ModifierKeys = System.Windows.Input.ModifierKeys;
    using ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
    using ProcessExpert.FoundationEssentials.Commands;
    using ProcessExpert.FoundationEssentials.Queries;
    using ProcessExpert.ClientEssentials.UIFramework.Wrap.Commands;
    using ProcessExpert.Data;
    using System.Windows;
    using ProcessExpert.FoundationEssentials.DataContracts;

    /// <summary>
    /// Internal class containing the parameters of the Wrap
    /// </summary>
    public class WrapParameters
    {
        #region Properties for Wrap command management

        /// <summary>
        /// Gets or sets the entity model object.
        /// </summary>
        public Entity EntityModel { get; set; }

        /// <summary>
        /// Gets or sets the model object (document or project)
        /// </summary>
        public Entity Model { get; set; }

        /// <summary>
        /// Gets or sets the open command
        /// </summary>
        public UserCommand OpenCommand { get; set; }

        /// <summary>
        /// Gets or sets the save command
        /// </summary>
        public UserCommand SaveCommand { get; set; }
        /// <summary>
        /// Gets or sets the Save all command
        /// </summary>
        public UserCommand SaveAllCommand { get; set; }
        /// <summary>
        /// Gets or sets the close command
        /// </summary>
        public UserCommand CloseCommand { get; set; }

        /// <summary>
        /// Gets or sets the close command of an extracted wrap
        /// </summary>
        public CloseCommand CloseExtractedCommand { get; set; }
        /// <summary>
        /// Gets or sets the list of custom commands
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Usage",
            "CA2227:CollectionPropertiesShouldBeReadOnly",
            Justification = "Reviewed. Ok to suppress")]
        public IList<UserCommand> CustomCommands { get; set; }

        /// <summary>
        /// Gets or sets the list of grouped custom commands
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Usage",
            "CA2227:CollectionPropertiesShouldBeReadOnly",
            Justification = "Reviewed. Ok to suppress")]
        public IList<UserCommand> CustomGroupedCommands { get; set; }

        /// <summary>
        /// Gets or sets the query info used to know if the ViewModel is dirty or not
        /// </summary>
        public QueryInfo IsDirtyQuery { get; set; }

        /// <summary>
        /// Gets or sets the internal name of the frame
        /// </summary>
        public string FrameInternalName { get; set; }

        /// <summary>
        /// Gets or sets the Id
        /// </summary>
        public virtual string Identifier { get; set; }

        /// <summary>
        /// Gets or sets the title of the view
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the description of the view (when not docked)
        /// </summary>
        public virtual string Description { get; set; }

        /// <summary>
        /// Gets or sets the icon of the view
        /// </summary>
        public string IconResourceKey { get; set; }

        /// <summary>
        /// Gets or sets the first question message in the Ok/Cancel question dialog when the frame is closing
        /// </summary>
        public string QuestionMessageSaveOnClose { get; set; }

        /// <summary>
        /// Gets or sets the second question message asked if the answer is yes and the model need to be closed before closing the frame
        /// </summary>
        public string QuestionMessageToBeAskedOnClose { get; set; }

        #endregion

        #region Actions for wrap life cycle management

        /// <summary>
        /// Gets or sets the function to where to set the busy state according the task into background
        /// </summary>
        public Action<bool> OnBusy { get; set; }

        /// <summary>
        /// Gets or sets the action to launch after initializing the frame
        /// </summary>
        public Action AfterInitialize { get; set; }

        /// <summary>
        /// Gets or sets the delegate to call when the load of the view is complete
        /// </summary>
        public Action SetLoadComplete { get; set; }

        /// <summary>
        /// Gets or sets the action to launch before terminating the frame
        /// </summary>
        public Action BeforeTerminate { get; set; }

        /// <summary>
        /// Gets or sets the action to launch when terminating the frame
        /// </summary>
        public Action OnTerminate { get; set; }

        /// <summary>
        /// Gets or sets the action to launch when save is successful
        /// </summary>
        public Action<Result> OnSaveSuccess { get; set; }

        /// <summary>
        /// Gets or sets the action to launch when save failed
        /// </summary>
        public Action<Result> OnSaveFailure { get; set; }

        #endregion

        #region Actions for framework commands

        /// <summary>
        /// Gets or sets the command to ask locking for view
        /// </summary>
        public UserCommand AcquireModelFrameLock { get; set; }

        /// <summary>
        /// Gets or sets the mapping between a command and its execution callback
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Usage",
            "CA2227:CollectionPropertiesShouldBeReadOnly",
            Justification = "Reviewed. Ok to suppress")]
        public Dictionary<Key, ModifierKeys[]> FilteredKeys { get; set; }

        /// <summary>
        /// Gets or sets the action to launch when closing the frame
        /// </summary>
        public Action OnClose { get; set; }

        /// <summary>
        /// Gets or sets the action to launch when activating the frame
        /// </summary>
        public Action OnActivated { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the frame is closable
        /// </summary>
        public bool IsClosable { get; set; }

        /// <summary>
        /// Gets or sets the help key
        /// </summary>
        public string HelpKey { get; set; }

        /// <summary>
        /// Gets or sets the button will be displayed when we close the wrap from main window. Used for error scenario message only.
        /// </summary>
        public MessageBoxButton OnCloseButtons { get; set; } = MessageBoxButton.YesNoCancel;

        /// <summary>
        /// Gets or sets a value indicating whether the frame has window style set.
        /// </summary>
        public bool IsWindowStyleSet { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the frame needs to be terminated when the VM use to open sends a failure status.
        /// </summary>
        public bool IsTerminateAfterFailure { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to ignore SingletonCheck for Wrap View Models. Default is false.
        /// </summary>
        public bool IsMultiViewFrame { get; set; }
        #endregion

    }
}
