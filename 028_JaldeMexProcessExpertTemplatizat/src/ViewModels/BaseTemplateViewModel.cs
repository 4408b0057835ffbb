/*
 * Provides shared view-model behaviour for the templatization editor. It supplies the rules that
 * decide whether a graph binding may start from or end at an element, and user-confirmed actions
 * that exclude, bind or replace template elements. Every action goes through the editor context
 * taken from the frame: either directly with Execute, or from the callback of a ShowMessage or
 * ShowDialog prompt. Binding creation keeps the context's LastBindingCreated in step with the
 * command's outcome. Replacement flows from TryUpdate through the private Update into
 * Context.Update. Attribute values are cached per instance: LoadAttributeValues fills the cache
 * and GetAttributeValues reads it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;

using JaldeMex.ProcessExpert.CanvasFoundation.Interfaces;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.Templatization.Feedbacks;
using JaldeMex.ProcessExpert.Templatization.Queries;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Converters;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Base class for templatization view models.
    /// </summary>
    public abstract class BaseTemplateViewModel : ViewModelBaseWithContext, IFeedbackHandler
    {
        /// <summary>
        /// Starts empty so that GetAttributeValues answers with empty lists before
        /// LoadAttributeValues has run. Each load replaces the whole dictionary rather than merging
        /// into it.
        /// </summary>
        private IDictionary<Templatization.Attribute, List<string>> attributes = new Dictionary<Templatization.Attribute, List<string>>();

        /// <summary>
		/// Gets the Templatization Editor Context
		/// </summary>
		public new BaseTemplateEditorContext Context => (BaseTemplateEditorContext)((IContextProvider)Frame).ContextInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseTemplateViewModel" /> class.
        /// </summary>
        /// <param name="model">
        /// The model.
        /// </param>
        /// <param name="frame">
        /// The frame.
        /// </param>
        protected BaseTemplateViewModel(BaseTemplate model, IViewFrame frame)
            : base(model, frame)
        {
            frame.IsGcForced = true;
        }

        /// <inheritdoc/>
        public virtual bool IsAllowedBindingFrom(GraphBindingCreationArgs args)
        {
            // Only direction-aware view models can be a binding source, and only when their
            // direction is INPUT or INPUT_OUTPUT. For example, an OUTPUT element gets false, and
            // so does an INPUT_OUTPUT element that is also IIncluded.
            if (args.Source is IDirectionableViewModel source)
            {
                if (source.Direction == DirectionType.INPUT || source.Direction == DirectionType.INPUT_OUTPUT)
                {
                    return !(args.Source is IIncluded);
                }
            }

            return false;
        }

        /// <inheritdoc/>
        public virtual bool CanCreateBindingFrom(GraphBindingCreationArgs args)
        {
            var source = (IDirectionableViewModel)args.Source;
            var bindableSource = (IBindableObject)args.Source;
            var sourcePortIsSet = args.SourcePort != null;
            var result = true;
            // When a source port is given, the only refusal is a source that already has bindings
            // and whose port is a PortInputArgument. Any other port kind on a bound source stays
            // allowed.
            if (sourcePortIsSet)
            {
                if (bindableSource.HasBindings && args.SourcePort is PortInputArgument)
                {
                    result = false;
                }
            }
            else if (source.Direction == DirectionType.OUTPUT || source.Direction == DirectionType.INPUT_OUTPUT && args.SourcePort != null && bindableSource.HasBindings && args.SourcePort is PortInputArgument)
            {
                result = false;
            }

            return result;
        }

        /// <inheritdoc/>
        public virtual bool IsAllowedBindingTo(GraphBindingCreationArgs args)
        {
            // Mirrors IsAllowedBindingFrom for the other end: destinations must be OUTPUT or
            // INPUT_OUTPUT and must not be IIncluded.
            if (args.Destination is IDirectionableViewModel destination)
            {
                if (destination.Direction == DirectionType.OUTPUT || destination.Direction == DirectionType.INPUT_OUTPUT)
                {
                    return !(args.Destination is IIncluded);
                }
            }

            return false;
        }

        /// <inheritdoc/>
        public virtual bool CanCreateBindingTo(GraphBindingCreationArgs args)
        {
            // Refuses INPUT destinations and those already acting as the destination of one of
            // their bindings. When HasBindings is false the short-circuit skips the graph lookup
            // entirely. The check is on direction != INPUT, so any direction other than INPUT
            // passes this test.
            if (args.Destination is IDirectionableViewModel destination &&
                args.Destination is IBindableObject bindableDestination && 
                (!bindableDestination.HasBindings || Context.Graph.Factories.GetBindings(args.Destination).All(b => b.DestinationViewModel != args.Destination)) &&
                destination.Direction != DirectionType.INPUT)
            {
                return !(args.Destination is IIncluded);
            }

            return false;
        }

        /// <inheritdoc />
        public virtual bool CanCreateBinding(GraphBindingCreationArgs args)
        {
            return Bindings.CanCreateBinding(args);
        }

        /// <inheritdoc/>
        public virtual bool CanMove(Entity source, Entity target, out string invalidMessage)
        {
            // At this level every move is accepted with no message. Overrides can set
            // invalidMessage and return false.
            invalidMessage = null;
            return true;
        }

        /// <summary>
        /// Load attribute values.
        /// </summary>
        protected void LoadAttributeValues()
        {
            // The query runs synchronously against the current Model, so attribute lists reflect
            // the model at call time. Call it again after the model changes to refresh the cache.
            this.attributes = this.Context.SyncQuery<IDictionary<Templatization.Attribute, List<string>>>(
                new GetAttributesValues
                {
                    Target = this.Model
                });
        }

        /// <summary>
        /// Gets the values for the attribute.
        /// </summary>
        /// <param name="attribute">
        /// The attribute.
        /// </param>
        /// <returns>
        /// possible values list for attribute.
        /// </returns>
        public IEnumerable<string> GetAttributeValues(Templatization.Attribute attribute)
        {
            if (!this.attributes.ContainsKey(attribute))
            {
                // Unknown attributes yield a new empty list instead of throwing a
                // KeyNotFoundException. Known attributes return the cached list instance itself.
                return new List<string>();
            }

            return this.attributes[attribute];
        }

        /// <summary>
        /// Exclude template
        /// </summary>
        /// <param name="model"> View model</param>
        public void Exclude(ViewModelBase model)
        {
            // The confirmation defaults to Cancel, and the element's detail from
            // Helper.GetDetailMessage is shown alongside the question.
            this.Context.ShowMessage(
                Strings.MsgxExcludeElement, 
                new MessageDialog { CommandHeader = Strings.LxExclude, AssociatedTargets = new List<object> { model.Model } }, 
                MessageBoxButton.OKCancel, 
                MessageBoxImage.Question, 
                MessageBoxResult.Cancel, 
                r =>
                    {
                        // Only an explicit Cancel aborts; any other result goes on to exclude the
                        // element.
                        if (r == MessageBoxResult.Cancel)
                        {
                            return;
                        }

                        // Selection is cleared before the ExcludeElement command runs on the
                        // underlying model, not on the view model.
                        if (model is IGraphicalSelection selection)
                        {
                            selection.IsSelected = false;
                        }

                        this.Context.Execute(new ExcludeElement { Target = model.Model });
                    }, 
                Helper.GetDetailMessage(model, this.Context));
        }

        /// <summary>
        /// Create a binding between two elements.
        /// </summary>
        /// <param name="source">
        /// The source. 
        /// </param>
        /// <param name="destination">
        /// The destination. 
        /// </param>
        /// <param name="bindingType">
        /// Type of the binding.
        /// </param>
        public void CreateBinding(ViewModelBase source, ViewModelBase destination, BindingType bindingType = default(BindingType))
        {
            // Both models are cast to IBindable, so a view model whose Model is not IBindable
            // throws InvalidCastException here. An omitted bindingType means the enum's zero
            // value.
            this.CreateBinding((IBindable)source.Model, (IBindable)destination.Model, bindingType);
        }

        /// <summary>
        /// Create a binding between two elements.
        /// </summary>
        /// <param name="source">
        /// The source. 
        /// </param>
        /// <param name="destination">
        /// The destination. 
        /// </param>
        /// <param name="bindingType">
        /// Type of the binding.
        /// </param>
        /// <param name="callback">
        /// Custom actions to be preformed after call back method.
        /// </param>
        internal void CreateBinding(
            IBindable source, 
            IBindable destination, 
            BindingType bindingType, 
            Action<CommandInvocation, object[]> callback = null)
        {
            // A placeholder binding view model is published before the command runs, so the
            // context has it while the command executes.
            this.Context.LastBindingCreated = new GraphDummyBindingViewModel(source, destination, this.Frame);
            this.Context.Execute(
                new CreateBinding { Source = source, Destination = destination, BindingType = bindingType },
                (i, o) =>
                    {
                        // A missing result counts as failure just like an unsuccessful one, and
                        // either clears the placeholder.
                        if (i.Result == null || !i.Result.IsSuccess)
                        {
                            this.Context.LastBindingCreated = null;
                        }

                        // The caller's callback runs after the cleanup, on success and on failure
                        // alike.
                        callback?.Invoke(i, o);
                    });
        }

        /// <summary>
        /// Try to update target element reference
        /// </summary>
        /// <param name="target">
        /// Target element to be updated
        /// </param>
        /// <param name="reference">
        /// Update to reference model
        /// </param>
        /// <param name="anyUpdateFromChild">
        /// If its an update on one inner template element
        /// </param>
        public void TryUpdate(IViewModel target, BaseTemplate reference, bool anyUpdateFromChild = false)
        {
            // A null reference skips every prompt. Update then forwards it straight to
            // Context.Update, because null is never an Interface.
            if (reference == null)
            {
                this.Update(target, null);
                return;
            }

            // Updates coming from an inner template element are applied without asking the user.
            if (anyUpdateFromChild)
            {
                this.Update(target, reference);
            }
            else
            {
                // In the prompting path the target must implement IIncluded, otherwise this cast
                // throws.
                var tempTarget = ((IIncluded)target).GetTargetBaseTemplate();

                var targetBaseTemplateGraphicDesign = this.Context.GetGraphicDesign(tempTarget);
                var referenceGraphicDesign = this.Context.GetGraphicDesign(reference);

                // Builds one detail panel for the current template and one for the replacement.
                // Each uses its own graphic design name and resource key, so the user can compare
                // the two in the dialog.
                var detailTarget = new MessageBoxDetail(
                    (List<string>)ModelToDetailConverter.Instance.Convert(tempTarget, null, targetBaseTemplateGraphicDesign.Name, null),
                    targetBaseTemplateGraphicDesign.GraphicResourceKey,
                    this.Context.ViewFrame);

                var detailReference = new MessageBoxDetail(
                    (List<string>)ModelToDetailConverter.Instance.Convert(reference, null, referenceGraphicDesign.Name, null),
                    referenceGraphicDesign.GraphicResourceKey,
                    this.Context.ViewFrame);

                var detailSource = new DialogDetailSelectorViewModel(detailTarget, detailReference);

                this.Context.ShowMessage(
                    string.Format(CultureInfo.CurrentCulture, Strings.MsgxDialogxReplace), 
                    new MessageDialog { CommandHeader = Strings.LxReplace, AssociatedTargets = new List<object> { target.Model } }, 
                    MessageBoxButton.YesNo, 
                    MessageBoxImage.Question, 
                    MessageBoxResult.Yes,
                    r =>
                        {
                            // Yes is also the default button; any other answer leaves the target
                            // unchanged.
                            if (r == MessageBoxResult.Yes)
                            {
                                this.Update(target, reference);
                            }
                        }, 
                    detailSource);
            }
        }

        /// <summary>
        /// Chooses how a replacement is applied. Interface references need a role chosen in a
        /// dialog first, while every other reference, including null, is applied directly.
        /// </summary>
        private void Update(IViewModel target, BaseTemplate reference)
        {
            if (reference is Interface)
            {
                // The identifier is carried into the dialog when the target is IIdentifiable, and
                // left empty otherwise.
                var id = target as IIdentifiable;
                var dialog = new NewEntityDialog { AssociatedTargets = new List<object> { this.Context.Editor.Original }, CommandHeader = Strings.LxReplace };

                var args = new NewEntityArguments(
                    this.Context, 
                    new Position(), 
                    dialog, 
                    reference, 
                    true) { Identifier = id == null ? string.Empty : id.Identifier };

                // The dialog binds to args, which is how SelectedRole is filled in before the
                // close callback reads it.
                dialog.DataContext = args;

                this.Context.ShowDialog(
                    dialog,
                    (result, eventArgs) =>
                    {
                        // The update runs only on OK, passing the role the user picked.
                        if (result == MessageBoxResult.OK)
                        {
                            this.Context.Update(target, reference, args.SelectedRole);
                        }
                    });
            }
            else
            {
                this.Context.Update(target, reference);
            }
        }

        /// <inheritdoc/>
        public void BeforeCommandExecution(ClientEssentials.Commands.IContextMenuCommand command)
        {
        }

        /// <inheritdoc/>
        public void ProcessCommandFeedback(FoundationEssentials.DataContracts.FeedbackRequest feedback)
        {
            // Only SaveFails feedback is handled, by handing it to the context's feedback handler
            // together with this view model. Other feedback types are ignored.
            if (feedback is SaveFails fail)
            {
                this.Context.Feedbacks.SaveFails(this, fail);
            }
        }

        /// <inheritdoc/>
        public void AfterCommandExecution(ClientEssentials.Commands.IContextMenuCommand command)
        {
        }
    }
}
