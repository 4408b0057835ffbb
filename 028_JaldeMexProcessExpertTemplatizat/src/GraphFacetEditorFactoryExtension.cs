/*
 * Registers a factory with the client extension framework for FacetEditorViewModel in the
 * Templatization group, under the graph.extension.templatization.object key.
 */
using System.Resources;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
	[ClientExtensionProviderAttribute("GraphFacetEditorFactoryExtension", "Templatization", typeof(FacetEditorViewModel), "", "graph.extension.templatization.object")]
	public class GraphFacetEditorFactoryExtension : IExtensionProvider
	{
		public IClientExtension GetExtensionInstance()
		{
			// Each call builds a new GraphFacetEditorObjectProvider; nothing is cached or shared
			// between calls.
			return new GraphFacetEditorObjectProvider();
		}
	}
}
