using JaldeMex.ProcessExpert.Vjc.Templatization;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea
{
    /// <summary>
    /// The class that VJC uses to indicate to setup inspector components.
    /// </summary>
    public class InspectorVjcFacetEditorProvider : InspectorTemplateEditorProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InspectorVjcFacetEditorProvider"/> class.
        /// Indicate that VJC supports template editor in inspector window.
        /// </summary>
        public InspectorVjcFacetEditorProvider()
        {
            // Creates the mapper to VJC UIExtensions's specific call.
            Mapper.Add(typeof(GenieElement), typeof(InspectorGenieElementViewModel));
        }
    }
}
