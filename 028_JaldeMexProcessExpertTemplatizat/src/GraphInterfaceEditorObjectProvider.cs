/*
 * Extends the base graph map with Port, Transform, Elementary and Nested view models for the
 * interface editor; it derives from the base class directly, so template-only mappings such as
 * Parameter are absent.
 */
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    public class GraphInterfaceEditorObjectProvider : GraphBaseTemplateEditorObjectProvider
    {
        public GraphInterfaceEditorObjectProvider()
        {
            Mapper.Add(typeof(Templatization.Port), typeof(GraphPortViewModel));
            Mapper.Add(typeof(Templatization.Transform), typeof(GraphTransformViewModel));
            Mapper.Add(typeof(Templatization.Elementary), typeof(GraphElementaryViewModel));
            Mapper.Add(typeof(Templatization.Nested), typeof(GraphNestedViewModel));
        }
    }
}
