/*
 * Extends the template editor's graph map with Constituent and Variable view models, so the facet
 * editor also gets every template and base mapping.
 */
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    public class GraphFacetEditorObjectProvider : GraphTemplateEditorObjectProvider
    {
        public GraphFacetEditorObjectProvider()
        {
            Mapper.Add(typeof(Templatization.Constituent), typeof(GraphConstituentViewModel));
            Mapper.Add(typeof(Templatization.Variable), typeof(GraphVariableViewModel));
        }
    }
}
