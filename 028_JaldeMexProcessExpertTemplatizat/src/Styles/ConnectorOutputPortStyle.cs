/*
 * On construction it marks the given connector group view model as an output and selects the
 * output connector control style resource.
 */
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.CanvasFoundation.Styles;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Styles
{
    public class ConnectorOutputPortStyle : PortControlStyleBase
    {
        public ConnectorOutputPortStyle(object viewModel) : base(viewModel)
        {
            (viewModel as GraphConnectorGroupViewModel).Direction = PortDirection.Output;
            StyleResourceKey = "ConnectorOutputPortControlStyle";
        }
    }
}
