/*
 * Delegate that passes a connector group, a path, and a flag telling whether the source path
 * changed.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public delegate void PathUpdateDelegate(GraphConnectorGroupViewModel connectorGroup, string path, bool isSourcePathChanged);
}
