namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    using System;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
    using JaldeMex.ProcessExpert.FoundationEssentials;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;

    /// <summary>
    /// The class <see cref="EngineeringClientTemplateStartPageProvider"/> defines the EngineeringClientTemplateStartPageProvider.
    /// </summary>
    public class EngineeringClientTemplateStartPageProvider : IStartPageProvider
    {
        /// <summary>
        /// Gets the metadata.
        /// </summary>
        public IMetaExtension Metadata
        {
            get;
            set;
        }

        /// <summary>
        /// Creates the start page.
        /// </summary>
        /// <param name="targetArea">The target area.</param><param name="clientType">Type of the client.</param>
        /// <returns>
        /// return the view frame
        /// </returns>
        /// <exception cref="System.NotSupportedException">Can not provide start page for the specified client type!</exception>
        public IViewFrame CreateStartPage(IWorkArea targetArea, ClientType clientType)
        {
            // Engineering is the only client type supported; callers are expected to check
            // CanProvideStartPage first.
            if (clientType != ClientType.Engineering)
            {
                throw new NotSupportedException("Can not provide start page for the specified client type!");
            }

            // The start page is the system explorer frame in the first work area of the primary
            // window's default workspace, not targetArea.
            return MainBarOpenAboutCommand.GetOrCreateSystemExplorerFrame(ClientContext.Instance.Host.UiManager.PrimaryWindow.ViewModel.DefaultWorkspace.FirstOrDefaultWorkArea);
        }

        /// <summary>
        /// Method provides CanProvideStartPage
        /// </summary>
        /// <param name="clientType">Type of the client.</param>
        /// <returns>
        /// returns the bool value
        /// </returns>
        public bool CanProvideStartPage(ClientType clientType)
        {
            // For the Engineering client the page also depends on the logged-in user having the
            // "Global Templates" action; a mismatch in that string hides the page.
            if (clientType != ClientType.Engineering)
            {
                return false;
            }

            return ClientContext.Instance.Host.LogonService.LoggedInUser.Actions.Contains("Global Templates");
        }
    }
}
