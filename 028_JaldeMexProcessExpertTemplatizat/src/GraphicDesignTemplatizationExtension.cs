/*
 * Registers GraphicDesignTemplatizationPlatformProvider as the Templatization extension for
 * GraphicDesign. All behaviour comes from the generic GraphicDesignExtensionProvider base, and the
 * class adds nothing of its own.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
	[ClientExtensionProviderAttribute("GraphicDesignTemplatizationExtension", "Templatization", typeof(GraphicDesign))]
	public class GraphicDesignTemplatizationExtension : GraphicDesignExtensionProvider<GraphicDesignTemplatizationPlatformProvider>
	{
	}
}
