/*
 * Inspector view model for a composite template that adds one sub-view model for the composite's
 * "Network Type" attribute. The sub-view model is built in the constructor with the attribute's
 * allowed values from the aggregate view model, and it is disposed during cleanup.
 */
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using System;
using System.Linq;
using Attribute = JaldeMex.ProcessExpert.Templatization.Attribute;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class InspectorCompositeViewModel : InspectorTemplateViewModel
    {
        #region Parameter

        public InspectorAttributeViewModel NetworkType { get; private set; }

        #endregion

        #region Constructors

        public InspectorCompositeViewModel(Composite model, BaseTemplateEditorContext context) : base(model, context)
        {
            // FirstOrDefault gives null when no attribute has this identifier, and that null is
            // passed on unchanged to GetAttributeValues and the attribute view model.
            var networkType = model.Attributes.FirstOrDefault(a => a.Identifier == "Network Type");
            NetworkType = new InspectorAttributeViewModel(networkType, Context.AggregateViewModel.GetAttributeValues(networkType), Context.ViewFrame);
        }


        protected override void CleanUpmanagedResources()
        {
            // The sub-view model is disposed and released before base cleanup runs.
            NetworkType.Dispose();
            NetworkType = null;
            base.CleanUpmanagedResources();
        }


        #endregion
    }
}
