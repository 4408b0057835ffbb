using System;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    /// <summary>
    /// Base of the inspector's view model providers of the template editors: each editor's provider
    /// adds the model types it maps to their inspector view models.
    /// </summary>
    public class InspectorBaseTemplateEditorProvider : ObjectProvider
    {
        public InspectorBaseTemplateEditorProvider()
        {
            Mapper = new Dictionary<Type, Type>();
        }
    }
}
