/*
 * Builds the inspector panel state that hardware-type facets share, by exposing a hardware
 * reference attribute and a hardware family attribute as InspectorAttributeViewModel instances.
 * Each attribute is found by its identifier in the model's attribute list, and its allowed values
 * come from the editor context's aggregate view model. Both view models are created in the
 * constructor and disposed during cleanup, before the base cleanup runs.
 */
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Facets;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
   public abstract class InspectorHardwareFacetViewModel : InspectorFacetViewModel
   {
      #region Properties

      public InspectorAttributeViewModel HardwareReference { get; private set; }
      public InspectorAttributeViewModel HardwareFamily { get; private set; }

      #endregion
     
      #region Ctor, Dtor

      protected InspectorHardwareFacetViewModel(Facet model, BaseTemplateEditorContext context) : base(model, context)
      {
         // FirstOrDefault yields null when no attribute carries the identifier, and that null is
         // passed on unchanged to GetAttributeValues and to the attribute view model.
         var attributeHardwareReference = model.Attributes.FirstOrDefault(a => a.Identifier == "Hardware Reference");
         var attributeHardwareFamily = model.Attributes.FirstOrDefault(a => a.Identifier == "Hardware Family");
         HardwareReference = new InspectorAttributeViewModel(
            attributeHardwareReference,
            Context.AggregateViewModel.GetAttributeValues(attributeHardwareReference),
            Context.ViewFrame);
         // Unlike HardwareReference, the family values are each wrapped in an
         // InspectorAttributeValue and materialised into a list before being handed over.
         HardwareFamily = new InspectorAttributeViewModel(
            attributeHardwareFamily,
            Context.AggregateViewModel.GetAttributeValues(attributeHardwareFamily)
               .Select(a => new InspectorAttributeValue(a))
               .ToList(),
            Context.ViewFrame); ;
      }

      /// <summary>
      /// Disposes the attribute view models first, then drops the references, and only then lets
      /// the base class clean up.
      /// </summary>
      protected override void CleanUpmanagedResources()
      {
         HardwareReference.Dispose();
         HardwareFamily.Dispose();
         HardwareReference = null;
         HardwareFamily = null;
         base.CleanUpmanagedResources();
      }

      #endregion
   }
}
