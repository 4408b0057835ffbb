/*
 * Presents a network facet in the inspector through a single network type attribute. The attribute
 * is found by identifier, and its selectable values come from the context's aggregate view model.
 * It is disposed again when managed resources are cleaned up.
 */
using System;
using System.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Facets;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
   public class InspectorNetworkViewModel : InspectorFacetViewModel
   {
      #region Properties

      public InspectorAttributeViewModel NetworkType { get; private set; }
      
      #endregion

      #region Ctor, Dtor

      public InspectorNetworkViewModel(Network model, BaseTemplateEditorContext context) : base(model, context)
      {
         // If no attribute carries this identifier, null flows into both GetAttributeValues and
         // the new view model.
         var attributeNetworkType = model.Attributes.FirstOrDefault(a => a.Identifier == "Network Type");
         NetworkType = new InspectorAttributeViewModel(
            attributeNetworkType,
            Context.AggregateViewModel.GetAttributeValues(attributeNetworkType),
            Context.ViewFrame); 
      }

      /// <summary>
      /// The owned view model is disposed and cleared before the base cleanup runs.
      /// </summary>
      protected override void CleanUpmanagedResources()
      {
         NetworkType.Dispose();
         NetworkType = null;
         base.CleanUpmanagedResources();
      }

      #endregion
   }
}
