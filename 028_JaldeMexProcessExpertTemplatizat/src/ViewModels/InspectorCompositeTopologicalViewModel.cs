/*
 * Extends the composite inspector with two attribute editors, for the attributes identified as
 * "Hardware Reference" and "Hardware Family". Both are built from the context's attribute values
 * and disposed with this view model.
 */
using System.Linq;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
     public class InspectorCompositeTopologicalViewModel : InspectorCompositeViewModel
    {
         #region Properties

        public InspectorAttributeViewModel HardwareReference { get; private set; }

        public InspectorAttributeViewModel HardwareFamily { get; private set; }
        #endregion

        #region  Constructors

        /// <summary>
        /// Both attributes are expected on the model, since each editor reads its attribute's
        /// values during construction. Family values are wrapped as InspectorAttributeValue so each
        /// can be toggled. Reference values are passed as returned, so that editor finds no choices
        /// to mark and works on its text alone.
        /// </summary>
        public InspectorCompositeTopologicalViewModel(Composite model, BaseTemplateEditorContext context)
            : base(model, context)
        {
            var hardwareRefAttribute = model.Attributes.FirstOrDefault(a => a.Identifier == "Hardware Reference");
            var hardwareFamilyAttribute = model.Attributes.FirstOrDefault(a => a.Identifier == "Hardware Family");
            this.HardwareReference = new InspectorAttributeViewModel(hardwareRefAttribute, this.Context.AggregateViewModel.GetAttributeValues(hardwareRefAttribute), this.Context.ViewFrame);
            this.HardwareFamily = new InspectorAttributeViewModel(hardwareFamilyAttribute, this.Context.AggregateViewModel.GetAttributeValues(hardwareFamilyAttribute).Select(a => new InspectorAttributeValue(a)).ToList(), this.Context.ViewFrame);
        }

        /// <summary>
        /// Disposes both editors before clearing them, then runs the base cleanup.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            this.HardwareReference.Dispose();
            this.HardwareFamily.Dispose();
            this.HardwareReference = null;
            this.HardwareFamily = null;
            base.CleanUpmanagedResources();
        }
        #endregion
    }
}
