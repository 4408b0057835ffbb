/*
 * Dialog view model for choosing one of an engine's service handlers for a password action. The
 * constructor builds the list of handler identifiers from EngineViewModel.ServiceHandlersData and
 * preselects the first one. When isClearPassword is set, the list holds only protected handlers.
 * SetServiceHandlerCommand maps the chosen identifier back to its ServiceHandler object and then
 * sets Close to true. Because Close raises a property-change notification, listeners can read
 * SelectedServiceHandler once Close turns true.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Unity;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.Data.ServiceFramework;
using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;
using JaldeMex.ProcessExpert.Topology;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{
    public class ManagePasswordSelectionViewModel : ViewModelBase, IContextualHelpProvider
    {
        public EngineViewModel EngineViewModel { get; set; }

        public List<string> ServiceHandlers { get; set; }

        public RelayCommand SetServiceHandlerCommand { get; private set; }

        /// <summary>
        /// Stays null until the command runs. After that it holds the handler whose Identifier
        /// matches the selection, or null if no entry matches.
        /// </summary>
        public ServiceHandler SelectedServiceHandler { get; set; }

        private string selectedServiceHandlerIdentifier;
        public string SelectedServiceHandlerIdentifier
        {
            get { return selectedServiceHandlerIdentifier; }
            set
            {
                if (selectedServiceHandlerIdentifier != value)
                {
                    selectedServiceHandlerIdentifier = value;
                    RaiseViewModelPropertyChanged(() => SelectedServiceHandlerIdentifier);
                }
            }
        }
        

        /// <summary>
        /// Backing field for Close. Notification fires only on a real change, so setting true twice
        /// raises one event.
        /// </summary>
        private bool mv;
        [RaisePropertyChangedAttribute]
        public bool Close
        {
            get { return mv; }
            set
            {
                if (mv != value)
                {
                    mv = value;
                    RaiseViewModelPropertyChanged(() => Close);
                }
            }
        }
        public bool ClearPassword { get; set; }

       public ManagePasswordSelectionViewModel(IViewFrame viewFrame, EngineViewModel engine,bool isClearPassword) : base(viewFrame)
        {
            this.EngineViewModel = engine;
            ClearPassword = isClearPassword;
            SetServiceHandlerCommand = new RelayCommand(ExecuteSetServiceHandler);
          
            if (ClearPassword)
            {
                // For clearing, any entry whose IsProtected is not true is dropped, so only
                // protected handlers can be picked.
                ServiceHandlers = EngineViewModel.ServiceHandlersData.Where(s => s.IsProtected == true).Select(x => x.ServiceHandler.Identifier).ToList();
            }
            else
            {
                ServiceHandlers = EngineViewModel.ServiceHandlersData.Select(x => x.ServiceHandler.Identifier).ToList();
            }
            
            // First() throws InvalidOperationException on an empty list, for example when clearing
            // and no handler is protected.
            SelectedServiceHandlerIdentifier = ServiceHandlers.First();
        }

        private void ExecuteSetServiceHandler()
        {
            // Looks the identifier up again in ServiceHandlersData. If identifiers repeat, the
            // first matching entry wins.
            SelectedServiceHandler = (from x in EngineViewModel.ServiceHandlersData
                                      where x.ServiceHandler.Identifier == SelectedServiceHandlerIdentifier
                                      select x.ServiceHandler).FirstOrDefault();
            // Runs after the selection is stored, so anything reacting to Close already sees the
            // result.
            Close = true;
        }

        #region IContextualHelpProvider
        public virtual HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Help topic is fixed and does not depend on the item or how help was invoked.
            return new HelpContext("ForgotPassword");
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Claims every help request for this dialog, whatever the item or invocation context.
            return true;
        }

        #endregion
    }
}
