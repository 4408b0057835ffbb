/*
 * Supplies the engineering client's start page as the systems explorer frame. The host checks
 * CanProvideStartPage, which requires the engineering client type and a logged-in user whose
 * actions include the systems explorer entry, before asking CreateStartPage to build the frame.
 */
using System;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Interfaces;
using JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Commands;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer 
{
    public class EngineeringClientStartPageProvider
        : IStartPageProvider, IClientExtension
    {
        #region IStartPageProvider Members

        public IViewFrame CreateStartPage(IWorkArea targetArea, ClientType clientType)
        {
            if (clientType != ClientType.Engineering)
            {
                throw new NotSupportedException(
                    "Can not provide start page for the specified client type!");
            }

            // The targetArea argument is not used: the frame is looked up or created in the first
            // work area of the primary window's default workspace.
            return MainBarOpenSystemsExplorer.GetOrCreateSystemExplorerFrame(
                ClientContext.Instance.Host.UiManager.PrimaryWindow.ViewModel.DefaultWorkspace.FirstOrDefaultWorkArea);
        }

        public bool CanProvideStartPage(ClientType clientType)
        {
            if (clientType != ClientType.Engineering)
            {
                return false;
            }

            // A user who lacks this action gets false even on the engineering client.
            if(ClientContext.Instance.Host.LogonService.LoggedInUser.Actions.Contains("Systems Explorer"))
            {
                return true;
            }
            return false;
        }

        #endregion IStartPageProvider Members

        #region IClientExtension Members

        public IMetaExtension Metadata { get; set; }
        #endregion
    }
}
