namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System.Runtime.Serialization;

    using CommonResources;
    using FoundationEssentials.Commands;
    using FoundationEssentials.DataContracts;
    using Resources = CommonResources.Resources.TextResources;

    /// <summary>
    /// A command that opens a frame in new window.
    /// </summary>
    [CommandBinding(typeof(WorkFrame), CommandTriggers.OnInvokeSync, CommandInvokingEnvironments.ProcessModeOnly, "", DisplayOrder = 10)]
    [DataContract]
    class OpenFrameInNewWindow : StaticTargetCommand
    {
        /// <summary>
        /// Determines whether this instance can execute.
        /// </summary>
        /// <returns><value>true</value> if this instance can execute; otherwise, <value>false</value>.</returns>
        public override bool CanExecute()
        {
            // Runtime-domain frames, compared case-insensitively, are never opened in a new
            // window.
            var wf = this.Target as WorkFrame;
            if (wf != null && !string.IsNullOrEmpty(wf.Domain) && wf.Domain.Equals("Runtime", System.StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            // The frame must be closable, its workspace must allow closing it now, and items must
            // be allowed to be dragged out.
            return wf != null && wf.IsClosable && wf.WorkArea.Workspace.CanCloseWorkFrameNow() && wf.WorkArea.Workspace.AllowItemDragOut;
        }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <returns>
        /// Result of the command execution.
        /// </returns>
        public override Result Execute()
        {
            // A non-WorkFrame target is passed on as null. Success is reported without checking
            // the outcome of opening the window.
            ClientContext.Instance.Host.UiManager.OpenMainViewFrame(this.Target as WorkFrame);
            return new Result { IsSuccess = true };
        }

        /// <summary>
        /// Initializes OpenInNewWindow command
        /// </summary>
        public override void Initialize()
        {
            this.DisplayName = Resources.LabelOpenInNewWindow;
            this.AdditionalInfo = Resources.ToolTipOpenInNewWindow;
        }
    }
}
