/*
 * Extends the base graph map, which already holds Argument and Binding, with eight template model
 * types and their graph view models; the facet editor builds on this class.
 */
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    public class GraphTemplateEditorObjectProvider : GraphBaseTemplateEditorObjectProvider
    {
        public GraphTemplateEditorObjectProvider()
        {
            // None of these keys repeats the base entries or the facet additions, which matters
            // because Mapper.Add throws on a duplicate type.
            this.Mapper.Add(typeof(Templatization.Parameter), typeof(GraphParameterViewModel));
            this.Mapper.Add(typeof(Templatization.Function), typeof(GraphFunctionViewModel));
            this.Mapper.Add(typeof(Templatization.InputValue), typeof(GraphInputValueViewModel));
            this.Mapper.Add(typeof(Templatization.Compartment), typeof(GraphCompartmentViewModel));
            this.Mapper.Add(typeof(Templatization.IncludedPort), typeof(GraphIncludedPortViewModel));
            this.Mapper.Add(typeof(Templatization.ExposedNested), typeof(GraphExposedNestedViewModel));
            this.Mapper.Add(typeof(Templatization.ExposedElementary), typeof(GraphExposedElementaryViewModel));
            this.Mapper.Add(typeof(Templatization.Property), typeof(GraphPropertyViewModel));
        }
    }
}
