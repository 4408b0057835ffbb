/*
 * Shows a summary of the last action recorded for the item behind a view model. Initialize builds
 * a GetLastActionSummary request keyed by the entity. CanExecute follows that request's enabled
 * state. Execute sends the request through the frame's domain object service and, once the call
 * completes, shows the result in a blocking message box whose icon comes from the result's
 * severity.
 */
namespace JaldeMex.ProcessExpert.ClientEssentials.Commands
{
    using System;
    using System.Windows;
    using CommonResources.Resources;
    using Core.Commands;
    using Core.ObjectContracts;
    using Core.Source.DataObjects;
    using Data;
    using FoundationEssentials.Commands;
    using FoundationEssentials.DataContracts;
    using FoundationEssentials.Services;
    using UIFramework;
    using UIFramework.Explorer.ViewModels;
    using Result = FoundationEssentials.DataContracts.Result;

    /// <summary>
    ///     Last action date summary.
    /// </summary>
    [KeyInputGestureBinding(ModifierKeys.Control, KeyData.L)]
    public class LastActionSummary : StaticTargetCommand, IWellKnownCommandHolder
    {
        /// <summary>
        ///     Gets the inner command.
        /// </summary>
        public UserCommand InnerCommand { get; set; }

        /// <summary>
        /// Reads InnerCommand, which only Initialize assigns, so Initialize must run before this is
        /// called.
        /// </summary>
        public override bool CanExecute()
        {
            return InnerCommand.IsEnabled;
        }

        /// <summary>
        /// Returns an empty Result at once, before the service call has finished, so the message
        /// box appears later from the completion callback.
        /// </summary>
        public override Result Execute()
        {
            var frame = ((IViewModel)Target).Frame;
            var viewModelBase = (InteractiveViewModelBase)Target;
            var model = viewModelBase.Model as IIdentifiable;
            var invocation = frame.DomainObjectService.ExecuteCommand(InnerCommand);

            invocation.OnInvocationCompleted(
                () =>
                    {
                        // If the completed result is not a LastActionSummaryResult, including
                        // null, the callback ends without showing anything.
                        var result = invocation.Result as LastActionSummaryResult;

                        if (result != null)
                        {
                            var image = GetImage(result);
                            var title = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}: {1}", model.Identifier, result.Action);

                            // In WPF, MessageBoxImage.Asterisk and Information share one value, so
                            // only a Success result with no detailed message takes the plain
                            // message box. Failures, warnings, other severities and any result
                            // carrying details take the detailed one.
                            if (image == MessageBoxImage.Asterisk && string.IsNullOrEmpty(result.DetailedMessage))
                            {
                                ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(frame, result.Message, true, title, viewModelBase.IconResourceKey, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
                            }
                            else
                            {
                                ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(frame, result.Message, result.DetailedMessage, title, viewModelBase.IconResourceKey, MessageBoxButton.OK, image, MessageBoxResult.None, true);
                            }
                        }
                    });

            return new Result();
        }

        /// <summary>
        /// Maps Failure to Error, Warning to Warning and Success to Information; any other severity
        /// leaves None.
        /// </summary>
        private MessageBoxImage GetImage(LastActionSummaryResult result)
        {
            var image = MessageBoxImage.None;
            if (result.Severity == TrailSeverity.Failure)
            {
                image = MessageBoxImage.Error;
            }
            else if (result.Severity == TrailSeverity.Warning)
            {
                image = MessageBoxImage.Warning;
            }
            else if (result.Severity == TrailSeverity.Success)
            {
                image = MessageBoxImage.Information;
            }

            return image;
        }

        public override void Initialize()
        {
            DisplayName = TextResources.LastActionSummary;

            var viewModel = Target as InteractiveViewModelBase;
            var model = viewModel.Model as IIdentifiable;
            var entity = viewModel.Model as Entity;
            string key;
            // When the model is not an Entity, as for a child row in a tree list, the key is built
            // from the parent item's entity key and this model's identifier. For example, parent
            // key 42 and identifier P1 give 42_P1.
            if (entity == null)
            {
                var parentViewModel = (InteractiveViewModelBase)(Target as ITreeListViewItemViewModel).Parent;
                var parentModel = parentViewModel.Model as Entity;
                key = parentModel.Key + "_" + model.Identifier;
            }
            else
            {
                key = entity.Key.ToString();
            }

            InnerCommand = new GetLastActionSummary { EntityKey = key };
        }
    }
}
