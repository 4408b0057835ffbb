/*
 * Extends the template editor's inspector map with the facet model, the four facet kinds,
 * Constituent and Variable; deriving from InspectorTemplateEditorProvider also keeps its special
 * handling of implicit parameters.
 */
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    public class InspectorFacetEditorProvider : InspectorTemplateEditorProvider
    {
        public InspectorFacetEditorProvider()
        {
            Mapper.Add(typeof(Templatization.Facet), typeof(InspectorFacetViewModel));

            // Mapper.Add throws if a type is already mapped, so none of these may repeat a key
            // added by the parent constructors.
            Mapper.Add(typeof(Templatization.Facets.StationNode), typeof(InspectorStationNodeViewModel));
            Mapper.Add(typeof(Templatization.Facets.NetworkDevice), typeof(InspectorNetworkDeviceViewModel));
            Mapper.Add(typeof(Templatization.Facets.Network), typeof(InspectorNetworkViewModel));
            Mapper.Add(typeof(Templatization.Facets.DeviceIO), typeof(InspectorDeviceIoViewModel));
            Mapper.Add(typeof(Templatization.Constituent), typeof(InspectorConstituentViewModel));
            Mapper.Add(typeof(Templatization.Variable), typeof(InspectorVariableViewModel));
        }
    }
}
