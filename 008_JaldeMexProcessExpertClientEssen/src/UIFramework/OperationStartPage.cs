/*
 * Start page frame content that lists operation commands for binding. InitializeComponents wraps
 * the backing collection read-only, and LoadDataContext fills it. Each entry is a clone of a
 * command from MainMenuOperationCommandsRepository, initialized against the default workspace of
 * the main view frame that owns this page's frame. ResourceProviders supplies the dictionaries
 * that FramesManager merges into the view, and the help members route contextual help to a fixed
 * help context.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Controls;

    public class OperationStartPage : FrameContent, IContextualHelpProvider
    {
        #region Fields

        private readonly ObservableCollection<StartPageOperationCommand> startPageCommands = new ObservableCollection<StartPageOperationCommand>();

        #endregion
        #region Properties

        public ReadOnlyObservableCollection<StartPageOperationCommand> Commands { get; private set; }
        #endregion

        #region Methods

        /// <summary>
        /// Does nothing when the repository is absent. Cloning leaves the repository's commands
        /// unchanged. Each call appends, so calling it again adds the commands a second time. Owner
        /// must be set, since its FrameId is read for every command.
        /// </summary>
        private void InitExtensions()
        {
            MainMenuOperationCommandsRepository mainMenuRepo =
                ExtensionRepository.Instance.GetInnerRepository<MainMenuOperationCommandsRepository>();
            if (mainMenuRepo == null)
            {
                return;
            }
            foreach (StartPageOperationCommand item in mainMenuRepo.Commands)
            {
                IMainViewFrame opsFrameOwner = ClientContext.Instance.Host.UiManager.GetFrameOwnerFrame(Owner.FrameId);

                StartPageOperationCommand command = item.Clone();
                command.Initialize(opsFrameOwner.ViewModel.DefaultWorkspace);

                this.startPageCommands.Add(command);
            }
        }

        public override IEnumerable<IResourceProvider> ResourceProviders()
        {
            List<IResourceProvider> resourceProviders = new List<IResourceProvider>();
            // Selects client extensions whose metadata names this page's runtime type, so
            // subclasses get their own providers. Extensions that are not IResourceProvider are
            // dropped, and a null result gives an empty list.
            IEnumerable<Extensions.IClientExtension> resourceProvider = ClientContext.Instance.Host.AppExtension.GetExtensions(metaExtension => metaExtension.FrameContentType == GetType());
            if (resourceProvider != null)
            {
                resourceProviders.AddRange(resourceProvider.OfType<IResourceProvider>());
            }
            return resourceProviders;
        }

        public override void InitializeComponents()
        {
            // The wrapper views startPageCommands, so commands added later by LoadDataContext
            // appear through Commands. Commands stays null until this runs.
            this.Commands = new ReadOnlyObservableCollection<StartPageOperationCommand>(this.startPageCommands);
        }

        public override void LoadDataContext()
        {
            this.InitExtensions();
        }

        protected override void OnNotification(NotificationItemBase message)
        {
            //Kept blank. Basic handling is done in the base class FrameContent.
        }

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("OPE.OperationClientMainUI");
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Takes a help request only when no specific help item is given.
            return item.HelpItem == null;
        }
        #endregion
    }
}
