using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea
{
    /// <summary>
    /// Designates the extension metadata for a graphic design extension.
    /// </summary>
    [ClientExtensionProvider("GraphicDesignTemplatizationVjcExtension", 
        "Templatization", typeof(GraphicDesign))]
    class GraphicDesignTemplatizationVjcExtension : GraphicDesignExtensionProvider<GraphicDesignTemplatizationVjcProvider>
    {
    }
}
