/*
 * Base inspector view model for members of an interface's two port roles. It records once, at
 * construction, whether the member belongs to the first element of the context's base template.
 * CreateNew passes that role to the interface editor so it can update its inspector.
 */
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public abstract class InspectorPortMemberViewModel : InspectorModelViewModel
    {
        #region Parameter
        public bool IsRoleA { get; private set; }
        #endregion

        #region Constructors
        protected InspectorPortMemberViewModel(Member model, BaseTemplateEditorContext context) : base(model, context)
        {
            // Computed only here, so moving the member to another owner later does not change it;
            // the base template must have at least one element.
            IsRoleA = model.Owner.Equals(Context.BaseTemplate.Elements[0]);
        }
        #endregion

        #region EventService

        /// <summary>
        /// Requires the context's editor to be an InterfaceEditorViewModel; the cast throws for any
        /// other editor.
        /// </summary>
        public void CreateNew()
        {
            ((InterfaceEditorViewModel)Context.Editor).UpdateInspector(IsRoleA);
        }

        #endregion

    }
}
