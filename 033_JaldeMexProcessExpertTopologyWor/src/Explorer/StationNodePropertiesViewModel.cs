/*
 * Property panel view model for a station node, taking its property grid definitions from the
 * wrapped StationNodeViewModel. On construction it refreshes the node's security values and OFS
 * service, then asynchronously asks whether offline security is enabled for the node's model and
 * allows engine security changes only when it is not. Help requests always return the same fixed
 * help context.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Topology.Queries;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{
    public class StationNodePropertiesViewModel : PropertiesViewModel
    {
        private readonly StationNodeViewModel stationNodeViewModel;
        public Telerik.Windows.Controls.Data.PropertyGrid.PropertyDefinitionCollection PropertyDefinitions { get; private set; }

        public StationNodePropertiesViewModel(IViewModel viewModel) : base(viewModel, true)
        {
            stationNodeViewModel = (StationNodeViewModel)viewModel;
            PropertyDefinitions = stationNodeViewModel.StationNodeProperties;
            UpdateStationnodeProperties();
           
            // Runs after the synchronous refresh; the continuation updates CanModifyEngineSecurity
            // only when the result is a ResultValue<bool>, otherwise the flag is left unchanged.
            stationNodeViewModel.Frame.DomainObjectService.ExecuteQuery(new IsSystemOfflineSecurityEnabled{Target = stationNodeViewModel.Model})
                .ProceedWith(result =>
                {
                    var typedResult = result as ResultValue<bool>;
                    if (typedResult != null)
                    {
                        stationNodeViewModel.CanModifyEngineSecurity = !typedResult.Result;
                    }
                });
        }


        #region Private methods
        private void UpdateStationnodeProperties()
        {
            // One service handler is shared by both calls: security values are updated first, then
            // the OFS service is fetched.
            var serviceHandler = stationNodeViewModel.GetServiceHandler();
            stationNodeViewModel.UpdateSecurityValues(serviceHandler);
            stationNodeViewModel.GetOfsService(serviceHandler);
        }
        #endregion


        public override HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("TE.StationNodeProperties", false, "");
        }

    }
}
