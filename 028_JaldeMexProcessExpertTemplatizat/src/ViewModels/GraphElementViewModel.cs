namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using ClientEssentials.UIFramework;
    using ClientEssentials.UIFramework.Design;
    using CommonDragDropServices;
    using CommonResources.Enums;
    using CommonResources.Resources;
    using Core.Enums;
    using FoundationEssentials.DataContracts;
    using Core.ObjectContracts;
    using Templatization;
    using TemplatizationWorkArea.Commands;
    using Context;
    using Utilities;
    using Utilities.MVVM;
    using Data;
    using TemplatizationWorkArea.Resources.Base;

    /// <summary>
    /// This class is the base class for every type of element displayed in the Graph.
    /// </summary>
    public class GraphElementViewModel : GraphObject, IGraphElement, IGraphicalPosition, IDesignedObject, IDropHandler, IDropTarget, IIdentifiable
    {
        /// <summary>
        /// Defaults to true. The constructor turns it off for Equipment models.
        /// </summary>
        private bool allowRename = true;

        #region Properties

        /// <summary>
        /// Gets the Element Model.
        /// </summary>
        public new Element Model
        {
            get
            {
                return (Element)base.Model;
            }
        }

        /// <summary>
        /// Gets the <see cref="BaseTemplateEditorContext"/> that belongs to this view model.
        /// </summary>
        /// <value>
        /// The context of this viewmodel.
        /// </value>
        public new BaseTemplateEditorContext Context
        {
            get
            {
                // Throws InvalidCastException when the frame context is not a
                // BaseTemplateEditorContext.
                return (BaseTemplateEditorContext)this.Frame.ContextInfo;
            }
        }

        /// <summary>
        /// Gets the commands.
        /// </summary>
        /// <value>
        /// The commands.
        /// </value>
        public override IEnumerable<ICommand> Commands
        {
            get
            {
                return this.Context.Graph.GetCommands(this);
            }
        }

        /// <summary>
        /// Gets the Element Model Position.
        /// </summary>
        public virtual Position Position
        {
            get
            {
                return this.Model.Position;
            }
        }

        /// <summary>
        /// Gets the element description.
        /// </summary>
        public string Description
        {
            get
            {
                return this.Model.Description;
            }
        }

        /// <summary>
        /// Backing value for the view's position. Position changes from the model go through the
        /// setter, so the change is raised; OnInitialize assigns the field directly.
        /// </summary>
        private Point graphicalPosition;

        /// <summary>
        /// Gets or sets the graphical position.
        /// </summary>
        public Point GraphicalPosition
        {
            get
            {
                return this.graphicalPosition;
            }

            set
            {
                if (this.graphicalPosition != value)
                {
                    this.graphicalPosition = value;
                    this.RaiseViewModelPropertyChanged("GraphicalPosition");
                }
            }
        }

        private GraphicDesign graphicDesign;

        /// <summary>
        /// Gets or sets a graphic design than can be applied over the elements in the base template.
        /// </summary>
        [RaisePropertyChanged]
        public GraphicDesign GraphicDesign
        {
            get
            {
                return this.graphicDesign;
            }

            set
            {
                if (this.graphicDesign != value)
                {
                    this.graphicDesign = value;
                    this.RaiseViewModelPropertyChanged("GraphicDesign");
                }
            }
        }

        /// <summary>
        /// Gets the element identifier.
        /// </summary>
        public string Identifier
        {
            get
            {
                return this.Model.Identifier;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [is excluded].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is excluded]; otherwise, <c>false</c>.
        /// </value>
        public bool IsExcluded
        {
            get
            {
                // False when there is no model, so this can be read safely after the model is
                // gone.
                return this.Model != null && this.Model.IsExcluded;
            }
        }

        private RelayCommand<ChangeValueEventArgs> changeIdentifierCommand;

        /// <summary>
        /// Gets the change <see cref="Identifier"/> command.
        /// </summary>
        [RaisePropertyChanged]
        public RelayCommand<ChangeValueEventArgs> ChangeIdentifierCommand
        {
            get
            {
                return this.changeIdentifierCommand;
            }

            set
            {
                if (this.changeIdentifierCommand != value)
                {
                    this.changeIdentifierCommand = value;
                    this.RaiseViewModelPropertyChanged("ChangeIdentifierCommand");
                }
            }
        }

        private bool isRenaming;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is renaming.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsRenaming
        {
            get
            {
                return this.isRenaming;
            }

            set
            {
                if (this.isRenaming != value)
                {
                    this.isRenaming = value;
                    this.RaiseViewModelPropertyChanged("IsRenaming");
                }
            }
        }

        private bool isEditing;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is editing.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsEditing
        {
            get
            {
                return this.isEditing;
            }

            set
            {
                if (this.isEditing != value)
                {
                    this.isEditing = value;
                    this.RaiseViewModelPropertyChanged("IsEditing");
                }
            }
        }

        private string errorIdentifier;

        /// <summary>
        /// Gets or sets the error identifier text.
        /// </summary>
        /// <value>
        /// The error identifier text.
        /// </value>
        [RaisePropertyChanged]
        public string ErrorIdentifier
        {
            get
            {
                return this.errorIdentifier;
            }

            set
            {
                if (this.errorIdentifier != value)
                {
                    this.errorIdentifier = value;
                    this.RaiseViewModelPropertyChanged("ErrorIdentifier");
                }
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the cancel editing
        /// </summary>
        public bool CancelEditing
        {
            get
            {
                return this.cancelEditing;
            }

            set
            {
                // Raises the change on every set, even when the value is the same, so setting it
                // to true again is still delivered.
                this.cancelEditing = value;
                this.RaiseViewModelPropertyChanged("CancelEditing");
            }
        }

        private bool cancelEditing;

        /// <summary>
        /// Gets a value indicating whether an element can be dropped over the current viewmodel.
        /// </summary>
        public virtual bool AllowDrop
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether an element can be renamed based on its type.
        /// </summary>
        public bool AllowRename
        {
            get
            {
                return this.allowRename;
            }

            set
            {
                this.allowRename = value;
                this.RaiseViewModelPropertyChanged("AllowRename");
            }
        }

        /// <summary>
        /// gets the display information
        /// </summary>
        public override string DisplayInformation
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Description))
                {
                    return string.Format(CultureInfo.InvariantCulture, Strings.MsgxDisplayInformationTwoLines, this.GetIdentifierWithType(), this.Description);
                }

                return this.GetIdentifierWithType();
            }
        }


        #endregion Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="GraphElementViewModel"/> class.
        /// </summary>
        /// <param name="model">The base model.</param>
        /// <param name="frame">The View frame.</param>
        public GraphElementViewModel(Element model, IViewFrame frame) : base(model, frame)
        {
            // Matches on the runtime type name, so a subclass named differently keeps renaming
            // enabled.
            if (model.GetType().Name == "Equipment")
            {
                this.allowRename = false;
            }

            this.ChangeIdentifierCommand = new RelayCommand<ChangeValueEventArgs>(this.ProcessChangeName);
        }

        #endregion Constructor

        #region Initialization

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            this.InputCommand = new TargetInputCommand(this.Frame, this.Model, this);
            // Seeded from the model through the field, so the first read needs no change
            // notification.
            this.graphicalPosition = new Point(this.Model.Position.X, this.Model.Position.Y);
        }
        /// <summary>
        /// Processes the change name.
        /// </summary>
        /// <param name="args">The arguments.</param>
        protected virtual void ProcessChangeName(ChangeValueEventArgs args)
        {
            // The rename is asynchronous. The outcome comes back through ProcessChangeNameResult.
            this.Context.UpdateElementProperty(this.Model, "Identifier", args.NewValue, this.ProcessChangeNameResult);
        }

        /// <summary>
        /// Processes the Change Name Command Result.
        /// </summary>
        /// <param name="invocation">The invocation.</param>
        /// <param name="parameters">The parameters.</param>
        protected void ProcessChangeNameResult(ServiceInvocation invocation, params object[] parameters)
        {
            Result result = invocation.Result;

            // Cleared on success and set to the failure reason otherwise.
            this.ErrorIdentifier = result.IsSuccess ? null : result.ReasonForFailure;
            // The dialog appears only for a failure that has a reason. A failure with an empty
            // reason only updates ErrorIdentifier.
            if (!result.IsSuccess && !string.IsNullOrEmpty(this.ErrorIdentifier))
            {
                this.Context.ShowMessageBlockingAll(this.ErrorIdentifier, new MessageDialog
                {
                    CommandHeader = TextResources.ActionRename,
                    AssociatedTargets = new List<object> { this.Model }
                });

                // Raising Identifier makes the view re-read the unchanged model name.
                // CancelEditing then tells the editor to leave edit mode.
                this.RaiseViewModelPropertyChanged("Identifier");
                this.CancelEditing = true;
            }

            this.RaiseViewModelPropertyChanged(() => this.ErrorIdentifier);
        }

        #endregion Initialization

        #region Methods

        /// <summary>
        /// Updates the graphical position from the external call.
        /// </summary>
        public void UpdateGraphicalPosition()
        {
            this.UpdateGraphicalPosition(false);
        }

        /// <summary>
        /// Updates the graphical position.
        /// </summary>
        /// <param name="avoidAuto">if set to <c>true</c> [avoid automatic].</param>
        /// <param name="onMove">if set to <c>true</c> [on move].</param>
        public void UpdateGraphicalPosition(bool avoidAuto, bool onMove = true)
        {
            // With avoidAuto, a position flagged Auto is left to automatic layout and nothing is
            // written.
            if (avoidAuto)
            {
                var canUpdatePosition = this.Model.Position;
                if (canUpdatePosition.Auto)
                {
                    return;
                }
            }

            // Marks the change as coming from the graph. When the model's Position change comes
            // back, the binder is not told to move the block again, and the flag is then reset.
            this.IsEditing = true;

            if (onMove)
            {
                // Rounded to two decimals, e.g. 12.3456 becomes 12.35.
                this.Context.SetProperty(this.Model, "Position", new Position { X = Math.Round(this.GraphicalPosition.X, 2), Y = Math.Round(this.GraphicalPosition.Y, 2) });
            }
            else
            {
                // Without a move, the position is written only if the element still belongs to its
                // owner's elements.
                if (this.Model.Owner.Elements.ToList().Contains(this.Model))
                {
                    this.Context.SetPositionProperty(this.Model, new Position { X = Math.Round(this.GraphicalPosition.X, 2), Y = Math.Round(this.GraphicalPosition.Y, 2) });
                }
            }
        }

        /// <summary>
        /// Called when [drop].
        /// </summary>
        /// <param name="dragDropInformation">The drag and drop information.</param>
        public virtual void OnDrop(DragDropInformation dragDropInformation)
        {
        }

        /// <summary>
        /// Determines whether this instance can copy.
        /// </summary>
        /// <returns>
        /// The can copy.
        /// </returns>
        public virtual bool CanCopy()
        {
            return true;
        }

        /// <summary>
        /// Determines whether this instance can rename.
        /// </summary>
        /// <returns>
        /// The can rename.
        /// </returns>
        public virtual bool CanRename()
        {
            return this.AllowRename;
        }

        /// <summary>
        /// Performs renaming.
        /// </summary>
        /// <returns>
        /// The new renaming state.
        /// </returns>
        public bool Rename()
        {
            return this.IsRenaming = true;
        }

        /// <summary>
        /// Handles the selection.
        /// </summary>
        /// <returns>True if the selection is treated here.</returns>
        protected override bool HandleSelection()
        {
            return this.IsExcluded;
        }

        /// <summary>
        /// Determines whether this instance can drop the specified drag and drop information.
        /// </summary>
        /// <param name="dragDropInformation">The drag drop information.</param>
        /// <returns>
        ///   <c>true</c> if this instance can drop the specified drag and drop information; otherwise, <c>false</c>.
        /// </returns>
        public virtual DragStatus CanDrop(DragDropInformation dragDropInformation)
        {
            return this.GetDragStatus();
        }

        /// <summary>
        /// Called when [model property changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Position":
                    {
                        // Always syncs from the model. Only changes made outside the graph, when
                        // IsEditing is false, push the position back to the binder.
                        this.GraphicalPosition = new Point(this.Model.Position.X, this.Model.Position.Y);
                        if (!this.IsEditing)
                        {
                            ((CanvasFoundation.Core.Binder.YDefaultGraphBinder)this.Context.Graph.Binder).UpdateBlockPosition(this, this.GraphicalPosition);
                        }

                        // Reset here, so each graph-initiated write suppresses exactly one binder
                        // update.
                        this.IsEditing = false;

                        break;
                    }

                case "IsExcluded":
                    {
                        // Selection is cleared when an element is no longer excluded, and focus
                        // returns to the graph canvas.
                        if (!this.IsExcluded)
                        {
                            this.IsSelected = false;
                        }

                        ((UIElement)((CanvasFoundation.Core.Binder.YDefaultGraphBinder)this.Context.Graph.Binder).BaseGraph).Focus();
                        break;
                    }
                case "Description":
                case "Identifier":
                    {
                        this.RaiseViewModelPropertyChanged("DisplayInformation");
                        break;
                    }

            }

            base.OnModelPropertyChanged(sender, e);

        }

        /// <summary>
        /// Return Identifier with the additional type description if needed
        /// </summary>
        /// <returns>The identifier to display.</returns>
        protected virtual string GetIdentifierWithType()
        {
            return this.Identifier;
        }

        #endregion Methods
    }
}
