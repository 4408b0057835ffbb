using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Controls.MainBar;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.SystemsWorkArea.Source.Resources;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Commands
{
    /// <summary>
    /// Command to open systems explorer.
    /// </summary>
    [CommandBinding(typeof(MainBarViewModel), CommandTriggers.FirstTimeExecutionOfAppStarted, CommandInvokingEnvironments.Undefined,
        "AppToolBar", DisplayOrder = 5, DisplayCategory = 5)]
    public class MainBarOpenSystemsExplorer : MainBarCommand
    {
        /// <summary>
        /// Overrides Initialize method
        /// </summary>
        public override void Initialize()
        {
            IconResourceKey = ApplicationImageConstants.IxSystemsMainBarKey;
            // The same formatted text serves as both the display name and the tooltip text.
            DisplayName = AdditionalInfo = string.Format(CultureInfo.CurrentCulture, TextResources.StartPageCmdDescWithParams1, TextResources.SystemExplorer);
            // The base initialization runs after the icon and name are set.
            base.Initialize();
        }

        /// <summary>
        /// Overrides Handle method
        /// </summary>
        protected override void Handle()
        {
            //Gets the Systems explorer frame and loads data.
            GetOrCreateSystemExplorerFrame(((MainBarViewModel)Target).MainViewFrame.ViewModel.DefaultWorkspace.FirstOrDefaultWorkArea).LoadData();
        }

        /// <summary>
        /// Gets the or create system explorer frame and open it inside given work area.
        /// </summary>
        /// <param name="area">The area.</param>
        /// <returns></returns>
        internal static IViewFrame GetOrCreateSystemExplorerFrame(IWorkArea area)
        {
            // These fixed identifiers make OpenFrame target the same explorer frame each time. The
            // factory is used only when a new frame has to be built.
            var creationParameters = new FrameCreationParameters("Global", "Systems",
                Constants.SystemsExplorerContext, typeof(ExplorerFrameViewModel),
                "Systems",
                () => new ExplorerFrameViewModel() );
          

            var frame = area.OpenFrame(creationParameters);

            // Title, closability and icon are reapplied on every call, whether the frame was
            // reused or newly created.
            frame.ViewTitle = TextResources.LabelSystemExplorer;
            frame.IsClosable = true;
            frame.IconResourceKey = "System";
            return frame;
        }

        /// <summary>
        /// Overrides CanExecute method
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Generic catch is ok here")]
        public override bool CanExecute()
        {
            try
            {
                // Without a logon service or a logged-in user the command is disabled rather than
                // failing.
                if (ClientContext.Instance.Host.LogonService == null || ClientContext.Instance.Host.LogonService.LoggedInUser == null)
                {
                    return false;
                }
                // The command is enabled only when the user's permitted actions include the
                // systems explorer.
                return ClientContext.Instance.Host.LogonService.LoggedInUser.Actions.Contains("Systems Explorer");
            }
            catch (Exception)
            {
                //Always catch the exception and return false.
                return false;
            }
        }
    }
}
