/*
 * Represents an include block in the graph. It exposes the included template, its version and its
 * rule setting, and lets the user replace the target by dropping another template provider onto
 * it. CanDrop decides whether a drop is valid and which message is shown, and
 * GetDragOverInformation reuses that result. OnDrop passes the provider's template to the
 * context's aggregate view model, which updates the include. Command feedback asking to replace
 * obsolete elements is forwarded to the context's feedback handler.
 */
using System.Globalization;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.Support;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Feedbacks;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class GraphIncludeViewModel : GraphBlockViewModel, IIncludedTemplate, IBaseTemplateProvider, IGraphElementUpdateable, IRulableViewModel, IDeletableViewModel
    {
        #region [Properties]

        public new Include Model
        {
            get { return (Include)base.Model; }
        }

        public RuleType Always
        {
            get { return Model.Always; }
        }

        public new Template Target
        {
            get { return Model.Target; }
        }

        public string DisplayType
        {
            // Formats the target identifier and the include version through a resource pattern
            // using the invariant culture, so the text is built the same way in every locale.
            get { return string.Format(CultureInfo.InvariantCulture, Resources.Base.Strings.VersionInformation, Model.Target.Identifier, Model.Version); }
        }

        public bool IsComposite
        {
            get { return Target is Composite; }
        }

        public override bool AllowDrop
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region [Constructors]

        public GraphIncludeViewModel(Include model, IViewFrame frame)
            : base(model, frame)
        {
        }

        #endregion

        #region [Events, Handlers and Overridden Methods]

        public override void OnDrop(DragDropInformation dragDropInformation)
        {
            // Only template providers trigger an update; a null argument or any other kind of
            // source does nothing.
            if (dragDropInformation != null)
            {
                var sourceProvider = dragDropInformation.DragSource as IBaseTemplateProvider;
                if (sourceProvider != null)
                {
                    Update(sourceProvider.GetTargetBaseTemplate());
                }
            }
        }

        public override DragStatus CanDrop(DragDropInformation dragDropInformation)
        {
            DragStatus dragStatus;

            // The external-drag helper is asked first, using the editor's graph binder. When it
            // returns true, its dragStatus is used as is and the checks below are skipped.
            if (!Helper.ManageExternalDrag(Context.Editor.Graph.Binder, out dragStatus))
            {
                if (dragDropInformation.DragSource == null)
                {
                    dragStatus = Helper.InvalidDrag(string.Empty);
                }
                else
                {
                    var templateProvider = dragDropInformation.DragSource as IBaseTemplateProvider;

                    if (templateProvider == null)
                    {
                        dragStatus = Helper.InvalidDrag(string.Format(CultureInfo.CurrentCulture, Resources.Base.Strings.MsgxUpdatexErrorxGeneric));
                    }
                    else
                    {
                        var baseTemplate = templateProvider.GetTargetBaseTemplate();
                        // The checks run in order. An interface is refused, then the current
                        // target itself is refused, and only a different template gives a valid
                        // drag whose message names it by identifier and version.
                        if (baseTemplate is Interface)
                        {
                            dragStatus = Helper.InvalidDrag(string.Format(CultureInfo.CurrentCulture, Resources.Base.Strings.MsgxUpdatexErrorxConvert, Resources.Base.Strings.Interface, Resources.Base.Strings.Template));
                        }
                        else if (baseTemplate.Equals(GetTargetBaseTemplate()))
                        {
                            dragStatus = Helper.InvalidDrag(string.Format(CultureInfo.CurrentCulture, Resources.Base.Strings.MsgxUpdatexErrorxEqual));
                        }
                        else
                        {

                            var strBaseTemplate = string.Format(CultureInfo.InvariantCulture, Resources.Base.Strings.TemplateFormat, baseTemplate.Identifier, baseTemplate.Version);
                            dragStatus = Helper.ValidDrag(string.Format(CultureInfo.CurrentCulture, Resources.Base.Strings.MsgxUpdateIncludeTo, strBaseTemplate));
                        }
                    }
                }
            }

            return dragStatus;
        }


        public override DragStatus GetDragOverInformation(FeedbackEventArgs feedback, DragDropInformation dragDropInformation)
        {
            var dragStatus = CanDrop(dragDropInformation);
            if (!dragStatus.DragDropValid)
            {
                // Rebuilds an invalid status, keeping only the information text from the CanDrop
                // result.
                dragStatus = Helper.InvalidDrag(dragStatus.Information);
            }
            return dragStatus;
        }

        public override void ProcessCommandFeedback(FeedbackRequest feedback)
        {
            var request = feedback as ReplaceObsoleteElements;
            if (request != null)
            {
                // Other feedback request types are ignored.
                Context.Feedbacks.ReplaceObsoleteElements(this, request);
            }
        }

        #endregion

        #region [Methods]

        public void Update(object target)
        {
            // Update and UpdateElement differ only in the flag passed to TryUpdate: false here,
            // true there. A target that is not a BaseTemplate is passed as null.
            Context.AggregateViewModel.TryUpdate(this, target as BaseTemplate, false);
        }

        public void UpdateElement(object target)
        {
            Context.AggregateViewModel.TryUpdate(this, target as BaseTemplate, true);
        }

        public BaseTemplate GetTargetBaseTemplate()
        {
            // Returns the same value as Target. When this include is the drag source, another
            // include's CanDrop and OnDrop read this template through IBaseTemplateProvider.
            return Model.Target;
        }

		#endregion


    }
}
