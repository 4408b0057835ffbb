using System;
using System.Globalization;
using System.Linq.Expressions;
using JaldeMex.ProcessExpert.CanvasFoundation.Controls.Resources.Commands.Canvas.Editing;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.Core.Bindings;
using JaldeMex.ProcessExpert.FoundationEssentials.Core.DomainObjectService.Contracts;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Dialogs.Generic;
using JaldeMex.ProcessExpert.Templatization.Feedbacks;
using JaldeMex.ProcessExpert.Templatization.Services;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Helpers;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Dialogs;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;
using JaldeMex.ProcessExpert.Templatization.Rules;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// The graph included port.
    /// </summary>
    /// <seealso cref="JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.GraphBasePortViewModel" />
    /// <seealso cref="JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts.IIncluded" />
    /// <seealso cref="JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts.IDeletableViewModel" />
    public class GraphIncludedPortViewModel : GraphBasePortViewModel, IIncluded, IBaseTemplateProvider, IGraphElementUpdateable, IDeletableViewModel, IFeedbackProvider
    {
        #region Properties
        /// <summary>
        /// Gets the model.
        /// </summary>
        /// <value>
        /// The model.
        /// </value>
        public IncludedPort Model
        {
            get { return (IncludedPort)base.Model; }
        }

        /// <summary>
        /// Gets the target.
        /// </summary>
        /// <value>
        /// The target.
        /// </value>
        public Port Target
        {
            get { return Model.Target; }
        }

        /// <summary>
        /// Gets a value indicating whether [allow drop].
        /// </summary>
        /// <value> <c>true</c> if [allow drop]; otherwise, <c>false</c> . </value>
        public override bool AllowDrop
        {
            get { return true; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="GraphIncludedPortViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="frame">The frame.</param>
        public GraphIncludedPortViewModel(IncludedPort model, IViewFrame frame)
            : base(model, frame)
        {
        }
        #endregion

        #region IIncluded Implementation
        /// <summary>
        /// This method find the included and try to update the current reference
        /// </summary>
        /// <param name="target">The target.</param>
        public void Update(object target)
        {
            // A drop target that is not a BaseTemplate reaches TryUpdate as null, because the "as"
            // cast yields null instead of throwing.
            Context.AggregateViewModel.TryUpdate(this, target as BaseTemplate, false);
        }
        #endregion

        #region Implementation of IDndEventCapture

        /// <summary>
        /// This method is called from the DragAndDrpService when the Drop is initiated.
        /// </summary>
        /// <param name="dragDropInformation">The drag and drop information.</param>
        public override void OnDrop(DragDropInformation dragDropInformation)
        {
            if (dragDropInformation != null)
            {
                // Only sources that can name a target base template take part; any other drag
                // source is ignored without feedback.
                var instanceToUpdate = dragDropInformation.DragSource as IBaseTemplateProvider;

                if (instanceToUpdate != null)
                {
                    // The dragged item's template becomes the new reference for this included
                    // port.
                    Update(instanceToUpdate.GetTargetBaseTemplate());
                }
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Processes a <see cref="FeedbackRequest" />.
        /// </summary>
        /// <param name="feedback">The command request.</param>
        public override void ProcessCommandFeedback(JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.FeedbackRequest feedback)
        {
            // Only ReplaceObsoleteElements feedback is handled here; every other feedback type is
            // dropped silently.
            var typed = feedback as ReplaceObsoleteElements;

            if (typed != null)
            {
                Context.Feedbacks.ReplaceObsoleteElements(this, typed);
            }
        }

        /// <summary>
        /// Gets the target base template.
        /// </summary>
        /// <returns></returns>
        public BaseTemplate GetTargetBaseTemplate()
        {
            // Throws if Target is null, since Owner is read without a check.
            return Model.Target.Owner;
        }
        #endregion

        /// <summary>
        /// Gets the drag over information.
        /// </summary>
        /// <param name="feedback">The feedback.</param>
        /// <param name="dragDropInformation">The drag drop information.</param>
        /// <returns>
        /// The <see cref="DragStatus" />.
        /// </returns>
        public override DragStatus GetDragOverInformation(FeedbackEventArgs feedback, DragDropInformation dragDropInformation)
        {
            // An invalid status is rebuilt through Helper.InvalidDrag with the same message, so
            // the drag-over visuals follow the helper's invalid style.
            var dragStatus = CanDrop(dragDropInformation);

            if (!dragStatus.DragDropValid)
            {
                dragStatus = Helper.InvalidDrag(dragStatus.Information);
            }

            return dragStatus;
        }

        /// <summary>
        /// Determines whether this instance can drop the specified drag drop information.
        /// </summary>
        /// <param name="dragDropInformation">The drag drop information.</param>
        /// <returns>Indication about the possibility of dropping.</returns>
        public override DragStatus CanDrop(DragDropInformation dragDropInformation)
        {
            DragStatus foo;

            // External drags are settled by the helper first; when it handles one, its status wins
            // and the checks below are skipped.
            if (Helper.ManageExternalDrag(Context.Editor.Graph.Binder, out foo))
            {
                return foo;
            }

            // A missing source yields an invalid drag with an empty message instead of an error
            // text.
            if (dragDropInformation.DragSource == null)
            {
                return Helper.InvalidDrag(string.Empty);
            }

            var dragSource = dragDropInformation.DragSource as IBaseTemplateProvider;
            if (dragSource == null)
            {
                return Helper.InvalidDrag(string.Format(CultureInfo.CurrentCulture, Strings.MsgxUpdatexErrorxGeneric));
            }

            var baseTemplate = dragSource.GetTargetBaseTemplate();
            // A Template may not replace an included port's target; the message reports a
            // conversion from Template to Interface.
            if (baseTemplate is Template)
            {
                return Helper.InvalidDrag(string.Format(CultureInfo.CurrentCulture, Strings.MsgxUpdatexErrorxConvert, Strings.Template, Strings.Interface));
            }

            // Dropping the template already referenced is rejected, because the update would
            // change nothing.
            if (baseTemplate.Equals(this.GetTargetBaseTemplate()))
            {
                return Helper.InvalidDrag(string.Format(CultureInfo.CurrentCulture, Strings.MsgxUpdatexErrorxEqual));
            }

            // Identifier and version are formatted with the invariant culture so the template
            // label looks the same in every locale; only the surrounding message follows the
            // current culture.
            var format = string.Format(CultureInfo.InvariantCulture, Strings.TemplateFormat, baseTemplate.Identifier, baseTemplate.Version);
            return Helper.ValidDrag(string.Format(CultureInfo.CurrentCulture, Strings.MsgxUpdateIncludeTo, format));
        }
    }
}
