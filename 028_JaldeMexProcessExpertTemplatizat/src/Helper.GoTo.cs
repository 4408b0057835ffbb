using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    public static partial class Helper
    {
        /// <summary>
        /// The bindings of a graph object that its Go To menu lists.
        /// </summary>
        public static IEnumerable<GraphBindingViewModel> GetGoToBindings(GraphObject graphObject)
        {
            return graphObject.EditorContext.Graph.Factories.GetBindings(graphObject).OfType<GraphBindingViewModel>();
        }

        /// <summary>
        /// The view model at the other end of the binding from the given one.
        /// </summary>
        public static object GetOppositeEntity(object entity, GraphBindingViewModel binding)
        {
            return entity.Equals(binding.SourceViewModel) ? binding.DestinationViewModel : binding.SourceViewModel;
        }

        /// <summary>
        /// The template an entity is, or the one it refers to.
        /// </summary>
        public static BaseTemplate GetBaseTemplate(Entity entity)
        {
            return entity as BaseTemplate ?? (entity as Reference)?.Target;
        }
    }
}
