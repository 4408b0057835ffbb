/*
 * Presents a station node in the inspector through its hardware family attribute. The attribute is
 * located by identifier, its values are wrapped as InspectorAttributeValue items taken from the
 * aggregate view model, and the resulting view model is disposed during cleanup.
 */
using System.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.Templatization.Facets;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
   public class InspectorStationNodeViewModel : InspectorFacetViewModel
   {
      #region Properties

      public InspectorAttributeViewModel HardwareFamily { get; private set; }

      #endregion

      #region Ctor, Dtor

      public InspectorStationNodeViewModel(StationNode model, BaseTemplateEditorContext context) : base(model, context)
      {
         // A missing attribute gives null here, which is passed on as is.
         var attributeHardwareFamily = model.Attributes.FirstOrDefault(a => a.Identifier == "Hardware Family");
         HardwareFamily = new InspectorAttributeViewModel(
            attributeHardwareFamily,
            Context.AggregateViewModel.GetAttributeValues(attributeHardwareFamily)
               .Select(a => new InspectorAttributeValue(a))
               .ToList(),
            Context.ViewFrame); ;
      }

      /// <summary>
      /// Disposes and clears the family view model before delegating to the base cleanup.
      /// </summary>
      protected override void CleanUpmanagedResources()
      {
         HardwareFamily.Dispose();
         HardwareFamily = null;
         base.CleanUpmanagedResources();
      }

      #endregion
   }
}
