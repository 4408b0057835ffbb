namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer
{
    using System;
    using System.Globalization;
    using ClientEssentials.UIFramework;
    using ClientEssentials.UIFramework.Explorer.ViewModels;
    using CommonDragDropServices;
    using CommonResources.Resources;
    using Systems;
    using Source.Resources;
    using System.Windows;


    /// <summary>
    /// Base node model
    /// </summary>
    public abstract class NodeViewModel : InnerContentContainerTreeItemViewModel, IDragHandler, IDragSource, IFeedbackProvider
    {
        public new Node Model
        {
            // Hard cast: the base model must be a Node, which the constructor enforces by taking a
            // Node.
            get { return (Node)base.Model; }
        }

        public bool IsDisposed
        {
            get
            {
                // A node counts as disposed once either its frame or its model is cleared, so
                // callers should check this before touching Model.
                return Frame == null || Model == null;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NodeViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="frame">The frame.</param>
        protected NodeViewModel(Node model, IViewModel parent, IViewFrame frame) : base(model, parent, frame)
        {
            IconResourceKey = "Folder";
            // Fixed at construction; a node's root status never changes afterwards.
            IsRoot = model is Root;
        }

        /// <summary>
        /// Method used to determine if a node can be renamed or not
        /// </summary>
        /// <returns>A tuple that specifies if the node can be renamed and if admin rights are required for the rename operation</returns>
        public override Tuple<bool, bool> CanRename()
        {
            if (IsRoot)
            {
                // Root cannot be renamed, and admin rights are irrelevant, so both flags are
                // false.
                return new Tuple<bool, bool>(false, false);
            }

            return base.CanRename();
        }

        /// <summary>
        /// Confirmation message for the current node (delete panel)
        /// </summary>
        /// <returns></returns>
        public override string ConfirmationMessage()
        {
            return string.Format(CultureInfo.CurrentCulture, TextResources.DeleteConfirmationMessage, Identifier);
        }

        /// <summary>
        /// Confirmation title for the current node (delete panel)
        /// </summary>
        /// <returns></returns>
        public override string ConfirmationTitle()
        {
            // Example: an item "Pump1" gives "Pump1: " followed by the localized delete action
            // text.
            return string.Format(CultureInfo.CurrentCulture, "{0}: {1}", Identifier, TextResources.ActionDelete);
        }

        /// <summary>
        /// Returns the display name for the root node
        /// </summary>
        /// <returns></returns>
        protected override string DomainRootDisplayName()
        {
            return TextResources.LabelSystemExplorer;
        }

        #region IDragHandler
        /// <summary>
        /// Method used to decide wether this component can handle drop requests of the drag source component
        /// </summary>
        /// <param name="dragSource"></param>
        /// <returns></returns>
        public bool CanHandle(IDragSource dragSource)
        {
            // Only the root refuses; any other node accepts the drag source here, and the
            // drag-over check then decides whether a drop is allowed.
            return !IsRoot;
        }

        /// <summary>
        /// Returns a result object indicating whether component can be dragged by the user
        /// </summary>
        /// <param name="dragDropInformation"></param>
        /// <returns></returns>
        public DragStatus CanDrag(DragDropInformation dragDropInformation)
        {
            if (IsRoot)
            {
                // The root cannot be moved. Passing null gives the generic drop-not-possible
                // message.
                return InvalidDrag(null);
            }

            return ValidDrag();
        }

        /// <summary>
        /// Returns a result object indicating whether the drag over operation this component is allowed
        /// </summary>
        /// <param name="feedback"></param>
        /// <returns></returns>
        public DragStatus GetDragOverInformation(FeedbackEventArgs feedback, DragDropInformation dragDropInformation)
        {
            // Always refuses, whatever is dragged over; the empty message makes InvalidDrag fall
            // back to the generic drop-not-possible text.
            return InvalidDrag(string.Empty);
        }

        /// <summary>
        /// Method used to create a DragStatus class instance for the invalid drag case
        /// </summary>
        /// <param name="invalidMessage"></param>
        /// <returns></returns>
        public static DragStatus InvalidDrag(string invalidMessage)
        {
            return new DragStatus
            {
                DragDropValid = false,
                ShowInformation = true,
                Information = string.IsNullOrEmpty(invalidMessage) ? SystemsTextResources.DropNotPossible : invalidMessage,
                Effects = DragDropEffects.None
            };
        }

        /// <summary>
        /// Method used to create a DragStatus class instance for the valid drag case
        /// </summary>
        /// <returns></returns>
        public static DragStatus ValidDrag()
        {
            // Move is the only effect offered for a valid drag; information stays off unless
            // feedback is added.
            return new DragStatus
            {
                DragDropValid = true,
                Effects = DragDropEffects.Move
            };
        }

        /// <summary>
        /// Method used to create a DragStatus class instance for the valid drag case
        /// </summary>
        /// <param name="feedback"></param>
        /// <returns></returns>
        public static DragStatus ValidDrag(string feedback)
        {
            var dragStatus = ValidDrag();

            // With no feedback, the status stays as plain ValidDrag, with no information shown.
            if (!string.IsNullOrEmpty(feedback))
            {
                dragStatus.ShowInformation = true;
                dragStatus.Information = feedback;
            }

            return dragStatus;
        }

        #endregion
    }
}
