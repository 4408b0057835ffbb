/*
 * Shows a Port model as a block on the canvas, labelled port A or port B, and handles its
 * renaming, cardinality and drag-and-drop. Renames go through the context's UpdateElementProperty,
 * and a model change of Cardinality is passed on to every child that implements IPortChild. During
 * a drag, GetDragOverInformation calls CanDrop first and only then builds a position message. On
 * drop, a browser item selects the flow of its target base template, while any other graph object
 * is moved within this block by executing a ReorderBlockMember command.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.CanvasFoundation.Core;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Converters;
using System.Text;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Utilities;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class GraphPortViewModel : GraphBlockViewModel, IDragHandler, IDragSource, IFeedbackProvider
    {
        /// <summary>
        /// Backing field for ErrorCardinality; it is changed only through the property setter, so a
        /// change notification is raised only when the value really differs.
        /// </summary>
        private string errorCardinality;

        /// <summary>
        /// Decides whether this view model acts as port A or port B, which drives both Position and
        /// PortName.
        /// </summary>
        private bool isPortA;

        /// <summary>
        /// Gets the model.
        /// </summary>
        public new Port Model
        {
            get { return (Port)base.Model; }
        }

        /// <summary>
        /// Gets the port position relative to the object.
        /// </summary>
        public override Position Position
        {
            get
            {
                // Port A uses the position stored in the model; port B ignores the model and
                // always sits at the fixed point X = 650, Y = 0.
                if (this.IsPortA)
                {
                    return Model.Position;
                }
                
                return new Position() { X = 650, Y = 0 };
            }
        }

        /// <summary>
        /// Gets the port cardinality.
        /// </summary>
        public string Cardinality
        {
            get
            {
                // Formats the model's cardinality value through the shared CardinalityConverter
                // instance, passing null for the target type, parameter and culture, and returns
                // the result as text.
                return CardinalityConverter.Instance.Convert(this.Model.Cardinality.Value, null, null, null).ToString();
            }
        }

        /// <summary>
        /// Gets the cardinality validation error.
        /// </summary>
        [RaisePropertyChanged]
        public string ErrorCardinality
        {
            get
            {
                return this.errorCardinality;
            }

            set
            {
                if (this.errorCardinality != value)
                {
                    this.errorCardinality = value;
                    this.RaiseViewModelPropertyChanged("ErrorCardinality");
                }
            }
        }

        public string PortName
        {
            get
            {
                // Mirrors the IsPortA choice made in Position: false gives "B" and true gives "A".
                if (!this.IsPortA)
                {
                    return "B";
                }
                return "A";
            }
        }

        [RaisePropertyChanged]
        public bool IsPortA
        {
            get
            {
                return this.isPortA;
            }
            set
            {
                if (this.isPortA != value)
                {
                    this.isPortA = value;
                    RaiseViewModelPropertyChanged("IsPortA");
                }
            }
        }


        public GraphPortViewModel(Port model, IViewFrame frame)
           : base(model, frame)
        {
        }

        /// <summary>
        /// Processes the change name.
        /// </summary>
        /// <param name="args">The arguments.</param>
        protected override void ProcessChangeName(ChangeValueEventArgs args)
        {
            // The rename is not applied to the model here; it is sent to the context as an update
            // of the Identifier property, and ProcessChangeNameResult handles the outcome.
            this.Context.UpdateElementProperty(this.Model, "Identifier", args.NewValue, this.ProcessChangeNameResult);
        }

        private void OnCardinalityChanged()
        {
            // Only children in the adapter's collection that implement IPortChild are told the new
            // cardinality; every other child is skipped.
            foreach (var child in CollectionAdapter.Collection.OfType<IPortChild>())
            {
                child.OnCardinalityChanged(this.Model.Cardinality.Value);
            }
        }

        private void CreateNested(IContextualizedObject item)
        {
            var baseTemplateProvider = item as IBaseTemplateProvider;
            // Items that provide no base template, or that belong to a different context, are
            // ignored; otherwise the graph, cast to GraphInterfaceEditor, selects the flow of the
            // target base template, which is passed as null when it is not an Interface.
            if (baseTemplateProvider == null || item.Context != this.Context)
            {
                return;
            }
            ((GraphInterfaceEditor)this.Context.Graph).SelectFlow(baseTemplateProvider.GetTargetBaseTemplate() as Interface);
        }

        /// <summary>
        /// Called when Drop operation happened.
        /// </summary>
        /// <param name="dragDropInformation">The drag drop information of the drop operation.</param>
        public override void OnDrop(DragDropInformation dragDropInformation)
        {
            var browserSource = dragDropInformation.DragSource as BrowserItemViewModel;
            if (browserSource != null)
            {
                // A browser item never reorders members; it only opens its flow through
                // CreateNested.
                CreateNested(browserSource);
                return;
            }

            // Every other drag source and drop target is cast directly to GraphObject, so a source
            // of any other type throws an InvalidCastException here.
            var source = (GraphObject)dragDropInformation.DragSource;
            var dest = (GraphObject)dragDropInformation.DropTarget;

            // IsAfter is true only for the On position. For example, a drop at Before puts the
            // dragged member ahead of the reference member, and a drop On puts it after.
            this.Context.Execute(new ReorderBlockMember
            {
                Block = (Block)this.Model,
                Target = source.Model,
                Reference = (Member)dest.Model,
                IsAfter = dragDropInformation.CurrentDropPosition == DragDropPosition.On
            });
        }

        /// <summary>
        /// Function called when during a drag. Used to determine if a drop can occurs.
        /// </summary>
        /// <param name="feedback">The feedback object.</param>
        /// <param name="dragDropInformation">Object containing the drag drop information of the drop operation.</param>
        /// <returns>Returns the DragStatus of the operation.</returns>
        public override DragStatus GetDragOverInformation(FeedbackEventArgs feedback, DragDropInformation dragDropInformation)
        {
            DragStatus dragDropStatus = null;

            // CanDrop decides validity first. An invalid result is rewrapped with its own
            // information text, and a browser source reuses the CanDrop status unchanged.
            var result = CanDrop(dragDropInformation);
            if (!result.DragDropValid)
            {
                dragDropStatus = Helper.InvalidDrag(result.Information);
            }
            else if (dragDropInformation.DragSource is BrowserItemViewModel)
            {
                dragDropStatus = result;
            }
            else
            {
                // The position comes from the pointer, not from CurrentDropPosition: Y = 4 gives
                // Before, while Y = 25 gives On.
                DragDropPosition position = feedback.RelativePointToSource.Y <= 10.0d ? DragDropPosition.Before : DragDropPosition.On;

                // These casts assume that both the source and the target implement IIdentifiable.
                var source = (IIdentifiable)dragDropInformation.DragSource;
                var target = (IIdentifiable)dragDropInformation.DropTarget;
                dragDropStatus = DragOverInformation(source, target, position);
            }

            return dragDropStatus;
        }

        public IDataObject GetData(DragDropInformation dragDropInformation)
        {
            // No data object is supplied, every drag is allowed to start, and every drag source is
            // accepted for handling.
            return null;
        }

        public DragStatus CanDrag(DragDropInformation dragDropInformation)
        {
            return Helper.ValidDrag();
        }

        public bool CanHandle(IDragSource dragSource)
        {
            return true;
        }

        /// <summary>
        /// Determines whether the drag drop operation can be performed or not
        /// </summary>
        /// <param name="dragDropInformation">Container for drag drop information</param>
        /// <returns> DragStatus </returns>
        public override DragStatus CanDrop(DragDropInformation dragDropInformation)
        {
            DragStatus dragDropStatus;
            // When the binder's external-drag check takes over the drag, its status is returned
            // as-is and no other check runs.
            if (Helper.ManageExternalDrag(this.Context.Editor.Graph.Binder, out dragDropStatus))
            {
                return dragDropStatus;
            }

            var target = dragDropInformation.DropTarget as GraphObject;
            var source = dragDropInformation.DragSource as GraphObject;
            // Dragging an object onto itself, or a source that is not a graph object, falls
            // through to the base-template check below.
            if (target != null && source != null && target != source)
            {
                string errorMessage;
                // The error message is not used here, because GetDragDropStatus already puts it
                // into the invalid status it returns.
                dragDropStatus = this.GetDragDropStatus(dragDropInformation, out errorMessage);
            }
            else
            {
                var baseTemplateProvider = dragDropInformation.DragSource as IBaseTemplateProvider;
                if (baseTemplateProvider == null || baseTemplateProvider.Context != this.Context)
                {
                    // Sources from another context, and sources that are not base-template
                    // providers, are rejected with no message.
                    dragDropStatus = Helper.InvalidDrag(null);
                }
                else
                {
                    var baseTemplate = baseTemplateProvider.GetTargetBaseTemplate();

                    // The feedback text wraps the target's identifier and version, formatted by
                    // VersionInformation, inside the DragOverFeedbackBrowser text.
                    var infoMessage = string.Format(CultureInfo.CurrentCulture, Strings.DragOverFeedbackBrowser, string.Format(CultureInfo.CurrentCulture, Strings.VersionInformation, baseTemplate.Identifier, baseTemplate.Version));
                    dragDropStatus = Helper.ValidDrag(infoMessage);
                }
            }
            
            return dragDropStatus;
        }

        private DragStatus GetDragDropStatus(DragDropInformation dragDropInformation, out string invalidMessage)
        {
            var target = dragDropInformation.DropTarget as GraphObject;
            var source = dragDropInformation.DragSource as GraphObject;
            // The aggregate view model checks whether the source entity can move relative to the
            // target entity. When the move is refused, the reason it gives becomes the
            // invalid-drag message.
            if (this.Context.AggregateViewModel.CanMove((Entity)source.Model, (Entity)target.Model, out invalidMessage))
            {
                return DragOverInformation((IIdentifiable)source, (IIdentifiable)target, dragDropInformation.CurrentDropPosition);
            }

            return Helper.InvalidDrag(invalidMessage);
        }

        private static DragStatus DragOverInformation(IIdentifiable source, IIdentifiable destination, DragDropPosition position)
        {
            // The message names the source identifier, the position and the destination
            // identifier, in that order, as laid out by the DropPosition format.
            return Helper.ValidDrag(string.Format(CultureInfo.CurrentCulture, Strings.DropPosition, source.Identifier, position, destination.Identifier));
        }

        /// <summary>
        /// Keeps in sync the caracteristics of the model with the VM
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Property that has changed</param>
        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Cardinality")
            {
                // Children hear the new cardinality before base processing runs, and the base
                // handler still receives every property change, Cardinality included.
                this.OnCardinalityChanged();
            }

            base.OnModelPropertyChanged(sender, e);
        }
    }
}
