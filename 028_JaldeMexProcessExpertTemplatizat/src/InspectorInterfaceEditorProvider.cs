/*
 * Extends the base inspector map for the interface editor with the Interface, Elementary and
 * Nested models and InspectorElementaryDummy, each paired with its inspector view model.
 */
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    public class InspectorInterfaceEditorProvider : InspectorBaseTemplateEditorProvider
    {
        public InspectorInterfaceEditorProvider()
        {
            this.Mapper.Add(typeof(Templatization.Interface), typeof(InspectorInterfaceViewModel));
            this.Mapper.Add(typeof(Templatization.Elementary), typeof(InspectorElementaryViewModel));
            this.Mapper.Add(typeof(Templatization.Nested), typeof(InspectorNestedViewModel));
            this.Mapper.Add(typeof(InspectorElementaryDummy), typeof(InspectorElementaryDummyViewModel));
        }
    }
}
