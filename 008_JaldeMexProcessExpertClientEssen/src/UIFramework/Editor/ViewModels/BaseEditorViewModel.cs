using JaldeMex.ProcessExpert.CanvasFoundation.Command;
using JaldeMex.ProcessExpert.CanvasFoundation.Control;
using JaldeMex.ProcessExpert.CanvasFoundation.Core;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Actions;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Binder;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Graphic;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.History;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Selector;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Strategy;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.CanvasFoundation.Model.Enum;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Interfaces;
using JaldeMex.ProcessExpert.DataContract.Library;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.UtilitiesEssentials.Collections;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Editor.ViewModels
{
    /// <summary>
    /// Base class for a graph editor view model.
    /// </summary>
    public abstract class BaseEditorViewModel : FrameContent, IMessagableViewModel, IGraphViewModel, ISalvage
    {
        /// <summary>
        /// Initializes the components.
        /// </summary>
        public override void InitializeComponents()
        {
            // The base setup runs first so that the graph editor environment type is assigned last
            // and is not overwritten by the base initialization.
            base.InitializeComponents();
            // Commands invoked from this view model are marked as coming from the graph editor
            // environment.
            this.EnvironmentType = CommandInvokingEnvironments.GraphEditor;
        }

        /// <summary>
        /// Gets or sets the graph binder.
        /// </summary>
        public IGraphBinder GraphBinder { get; set; }

        /// <summary>
        /// Gets or sets the value indicating whether this instance has not saved changes.
        /// </summary>
        public virtual bool IsUnsavedChanges { get; set; }

        /// <summary>
        /// Focus the screen in the current point
        /// </summary>
        /// <param name="sender">The sender of this call.</param>
        public virtual void BringIntoView(object sender)
        {
            // GraphBinder must be set before this is called, because a null binder throws here.
            this.GraphBinder.BringIntoView(sender);
        }

        /// <summary>
        /// Notification arrived.
        /// </summary>
        /// <param name="message">The message.</param>
        protected override void OnNotification(NotificationItemBase message)
        {
        }
    }
}
