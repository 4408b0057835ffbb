using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using JaldeMex.ProcessExpert.CanvasFoundation.Interfaces;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Core.Storage;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Defines the base graph object ViewModel
    /// </summary>
    public abstract class GraphObject : InteractiveViewModelBase, IGraphicalSelection, IContextualizedObject, IFeedbackProvider
    {
        #region Fields

        /// <summary>
        /// IsSelected field.
        /// </summary>
        private bool isSelected;

        #endregion Fields

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }

            set
            {
                if (this.isSelected != value)
                {
                    this.isSelected = value;
                    // When HandleSelection returns true, the change is still raised, but the
                    // graph's selected-object update is skipped.
                    if (HandleSelection())
                    {
                        RaiseViewModelPropertyChanged("IsSelected");
                        return;
                    }
                    RaiseViewModelPropertyChanged("IsSelected");
                    this.UpdatedGraphicalSelection();
                }
            }
        }

        /// <summary>
        /// Gets the context.
        /// </summary>
        public BaseTemplateEditorContext EditorContext
        {
            // Null-safe variant: yields null when there is no frame, unlike Context, which throws.
            get { return (BaseTemplateEditorContext)((IContextProvider)this.Frame)?.ContextInfo; }
        }

        /// <summary>
        /// Gets the context
        /// </summary>
        public TemplatizationContext Context
        {
            // Hidden by the derived Context property in GraphMemberViewModel, which casts to
            // BaseTemplateEditorContext instead.
            get { return (TemplatizationContext)((IContextProvider)Frame).ContextInfo; }
        }

        /// <summary>
        /// Gets the frame commands of the view model (for the context menu).
        /// </summary>
        /// <returns>Returns  enumerator of <code>ICommand</code>.</returns>
        public override IEnumerable<ICommand> Commands
        {
            get
            {
                return this.Frame.DomainObjectService.GetContextMenuCommands(this.Model, this);
            }
        }

        public virtual string DisplayInformation
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GraphObject" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="frame">The frame.</param>
        protected GraphObject(object model, IViewFrame frame)
            : base(model, frame)
        {
            // Calls the virtual OnInitialize from the base constructor, so overrides run before
            // any derived constructor body or field initializer.
            Initialize();
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            this.OnInitialize();
        }

        /// <summary>
        /// Called when [initialize].
        /// </summary>
        protected virtual void OnInitialize()
        {
        }

        /// <summary>
        /// Handles the selection.
        /// Is called before updating selection flag.
        /// Returns true if is should prevent to notify.
        /// </summary>
        /// <returns>True if selection flag notification should be prevented</returns>
        protected virtual bool HandleSelection()
        {
            return false;
        }

        /// <summary>
        /// Brings this graph object into view.
        /// </summary>
        public virtual void BringIntoView()
        {
            this.IsSelected = true;
        }

        public void UpdatedGraphicalSelection()
        {
            // With no frame there is no context to reach, so selection is not propagated to the
            // graph.
            if(this.Frame == null)
            {
                return;
            }
            this.EditorContext.Graph.UpdatedSelectedObject(this);
        }

        public virtual DragStatus GetDragOverInformation(FeedbackEventArgs feedback, DragDropInformation dragDropInformation)
        {
            return GetDragStatus();
        }

        /// <summary>
        /// Utility method to cast drag infos to valid or invalid drag (used by children classes)
        /// </summary>
        /// <returns>
        /// Returns the messages for the drag over.
        /// </returns>
        protected DragStatus GetDragStatus()
        {
            var dragDropStatus = new DragStatus();

            // The drag source is read from the shared drag-drop service, not from the arguments,
            // so it is null when no drag is in progress.
            var dragSource = DragDropService.DragDropInformation?.DragSource;

            // If it is a drag and drop for a toolbox
            var toolboxSource = dragSource as ToolboxChildViewModel;
            if (toolboxSource != null)
            {
                // Dragging a toolbox item or a browser item onto a plain graph object is always
                // reported as invalid, with a message naming the item.
                dragDropStatus = Helper.InvalidDrag(string.Format(CultureInfo.InvariantCulture, Strings.DragOverFeedbackToolbox, toolboxSource.NameToShow));
            }

            // If it is a drag and drop for a browser
            var browserSource = dragSource as BrowserItemViewModel;
            if (browserSource != null)
            {
                var msgBlock = string.Format(CultureInfo.CurrentCulture, Strings.DragOverFeedbackBrowser, browserSource.Identifier);
                // The version text is formatted separately and simply appended to the block
                // message.
                var versionMsg = string.Format(CultureInfo.CurrentCulture, Strings.VersionFormat, browserSource.Version);

                dragDropStatus = Helper.InvalidDrag(msgBlock + versionMsg);
            }

            // Any other source returns a default DragStatus, whose validity depends on that type's
            // defaults.
            return dragDropStatus;
        }

        protected override void CleanUpmanagedResources()
        {
            (((IContextProvider)this.Frame)?.ContextInfo as BaseTemplateEditorContext)?.Graph?.UnregisterObject(this);
            base.CleanUpmanagedResources();
        }
    }
}
