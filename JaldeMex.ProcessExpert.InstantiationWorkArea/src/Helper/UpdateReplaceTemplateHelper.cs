namespace JaldeMex.ProcessExpert.InstantiationWorkArea.Helper
{
    using System.Collections.Generic;
    using System.Linq;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.Instantiation;
    using JaldeMex.ProcessExpert.Instantiation.Commands;
    using JaldeMex.ProcessExpert.Instantiation.Commands.Arguments;
    using JaldeMex.ProcessExpert.Instantiation.Transient;
    using JaldeMex.ProcessExpert.InstantiationWorkArea.UpdateReplaceTemplate.Interfaces;

    /// <summary>
    /// Sends the update and replace template commands of the explorer items to the server.
    /// </summary>
    public static class UpdateReplaceTemplateHelper
    {
        /// <summary>
        /// Updates the template of the selected items: the update template command runs on the
        /// source's update template handler for the items' models.
        /// </summary>
        /// <param name="source">The explorer item the update was started from.</param>
        /// <param name="allTarget">The selected items.</param>
        /// <param name="isDrop">Whether the update was started by a drop.</param>
        /// <param name="updateCsvConfiguration">Whether the csv configuration is updated too.</param>
        /// <param name="targetSystem">The system of the items.</param>
        public static void DoUpdateTemplate(IUpdateTemplateTarget source, List<object> allTarget, bool isDrop = false, bool updateCsvConfiguration = false, string targetSystem = null)
        {
            var models = allTarget.Select(target => target is IViewModel viewModel ? viewModel.Model : target).ToList();
            var command = new UpdateInstanceTemplate
            {
                Target = source.UpdateTemplateHandler,
                InstancesToUpdate = source.UpdateTemplateHandler.GetUpdatableInstance(models)
            };
            var viewModel = (ViewModelBase)source;
            viewModel.ExecuteServerCommand(command).HandleFaults(result =>
                System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() => viewModel.ShowMessageBlockingAll(result.ReasonForFailure))));
        }

        /// <summary>
        /// Replaces the template of the selected instances: the replace template command runs on
        /// the update template handler for the items' instances.
        /// </summary>
        /// <param name="itemsToReplace">The items to replace.</param>
        /// <param name="updateTemplateCommand">The replace template command.</param>
        /// <param name="updateTemplateHandler">The handler the command runs on.</param>
        /// <param name="title">The title of the operation's messages.</param>
        public static void ReplaceTemplateForSelectedInstances(IList<IViewModel> itemsToReplace, UserCommand updateTemplateCommand, IUpdateReplaceTemplateHandler updateTemplateHandler, string title)
        {
            updateTemplateCommand.Target = updateTemplateHandler;
            var arguments = (updateTemplateCommand as StaticTargetCommandWithArgs)?.Arguments as ReplaceTemplateArgs;
            if (arguments != null && arguments.ReplaceTemplateItems == null)
            {
                arguments.ReplaceTemplateItems = itemsToReplace.Select(item => item.Model).OfType<Instance>()
                    .Select(instance => new UpdateReplaceTemplateItem
                    {
                        Identifier = instance.Identifier,
                        EntityKey = instance.Key,
                        EntityType = instance.GetType().Name,
                        EntityName = instance.Identifier
                    }).ToList();
            }

            var viewModel = (ViewModelBase)itemsToReplace.First();
            viewModel.ExecuteServerCommand(updateTemplateCommand).HandleFaults(result =>
                System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() => viewModel.ShowMessageBlockingAll(result.ReasonForFailure, title))));
        }
    }
}
