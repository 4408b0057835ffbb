using JaldeMex.ProcessExpert.Vjc.Templatization;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea
{
    /// <summary>
    /// The class that Neo use to indicate to setup graph components.
    /// </summary>
    public class GraphVjcFacetEditorProvider : GraphTemplateEditorObjectProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GraphVjcFacetEditorProvider"/> class.
        /// Indicate that Neo supports template editor in graphic window.
        /// </summary>
        public GraphVjcFacetEditorProvider()
        {
            // Creates the mapper to VJC UIExtensions's specific call.
            Mapper.Add(typeof(GenieElement), typeof(GraphGenieElementViewModel));
        }
    }
}
