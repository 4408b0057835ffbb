/*
 * Wraps a Facet model in the TemplateViewModel base for display in a view frame. It adds no state
 * or behaviour of its own: both constructor arguments pass straight to the base constructor.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Common;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Facets;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.GraphEditor;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.GraphEditor.Design.Contracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
   public class FacetViewModel : TemplateViewModel
   {
      public FacetViewModel(Facet model, IViewFrame frame) : base(model, frame)
      {
      }
   }
}
