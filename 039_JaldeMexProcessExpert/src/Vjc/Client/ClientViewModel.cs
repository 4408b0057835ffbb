/*
 * Represents a client service item in the project explorer. It adds only a resource-backed type
 * name and a fixed help key to the service base view model.
 */
using VjcEntities = JaldeMex.ProcessExpert.Vjc;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.ProjectWorkArea.Context;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Vjc.Client.Resources;

namespace JaldeMex.ProcessExpert.Vjc.Client
{
    public class ClientViewModel : ServiceBaseViewModel
    {
        public ClientViewModel (ProjectItem projectItem, ProjectTreeItemViewModel parent, IViewFrame viewFrame) : 
            base (projectItem, parent, viewFrame)
        {

        }

        public override string DisplayTypeName
        {
            get
            {
                return VjcTextResources.Client;
            }
        }

        public override HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // The same help key is returned for every item and invoke context.
            return new HelpContext("PE.ServiceEntity", false);
        }
    }
}
