/*
 * Turns feedback requests raised by domain commands into dialogs and posts the user's answer back
 * through the view frame's domain object service. Each reply carries the request's RequestGuid so
 * the waiting command can resume. ItemNotFound shows a modal dialog on the UI thread and answers
 * later in ItemNotFoundResult. ReplaceObsoleteElements lists obsolete bindings in a Yes/No
 * message. SaveFails shows a blocking OK/Cancel warning. Each handler posts its reply from the
 * dialog outcome instead of returning a value to the caller.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using Helper = JaldeMex.ProcessExpert.TemplatizationWorkArea.Helper;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows;

    using JaldeMex.ProcessExpert.Templatization.Feedbacks;

    using JaldeMex.ProcessExpert.Core.ObjectContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.Utilities.WPF;
    using System.Windows.Threading;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels.Editor.Graph.Service.ConflictView;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;

    public class Feedback
    {
        /// <summary>
        /// The context.
        /// </summary>
        private readonly TemplatizationContext context;

        /// <summary>
        /// Initializes a new instance of the <see cref="Feedback"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public Feedback(TemplatizationContext context)
        {
            this.context = context;
        }

        public void ItemNotFound(ItemNotFound sender)
        {
            // Dispatcher.Invoke runs this synchronously on the UI thread, because the dialog and
            // its view model are WPF objects created there.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // The dialog receives the context's resources before its view model is bound.
                var item = new ItemNotFoundDialog { Resources = context.GetAllResources() };
                var viewModel = new ItemNotFoundMessage(sender, item, context);
                item.DataContext = viewModel;
                // The view model is passed as the callback parameter, which is how
                // ItemNotFoundResult reads the user's choice as parameters[0].
                context.ShowDialog(item, ItemNotFoundResult, viewModel);
            });
        }

        private void ItemNotFoundResult(MessageBoxResult result, object[] parameters)
        {
            // The MessageBoxResult itself is ignored; the reply value comes from the choice stored
            // on the view model.
            var message = (ItemNotFoundMessage)parameters[0];

            var reply = new ItemNotFoundReply { RequestGuid = message.Feedback.RequestGuid };
            switch (message.Result)
            {
                case ItemNotFoundReplyValue.Cancel:
                    reply.Value = ItemNotFoundReplyValue.Cancel;
                    break;

                case ItemNotFoundReplyValue.Try:
                    reply.Value = ItemNotFoundReplyValue.Try;
                    break;

                // Any choice other than Cancel or Try, including Rebind itself, is answered with
                // Rebind.
                default:
                    reply.Value = ItemNotFoundReplyValue.Rebind;
                    break;
            }

            context.ViewFrame.DomainObjectService.PostFeedback(reply);
        }

        public void ReplaceObsoleteElements(IIdentifiable sender, ReplaceObsoleteElements feedback)
        {
            var viewModel = new ConflictReplaceViewModel();
            // Casting through object lets this compile whatever the field's static type is. At run
            // time it requires the context to actually be a BaseTemplateEditorContext, or the cast
            // throws.
            var contextEditor = (BaseTemplateEditorContext)(object)context;
            // Each obsolete binding becomes its graph binding view model, so source and
            // destination can be registered by full identifier. The third registry argument is
            // left empty.
            foreach (var item in feedback.ObsoleteBindings.Select(binding => contextEditor.Editor.Graph.Factories.GetBindingViewModel(binding)))
            {
                viewModel.Registry(Helper.GetFullIdentifier(item.Source, item.SourceViewModel as IIdentifiable), Helper.GetFullIdentifier(item.Destination, item.DestinationViewModel as IIdentifiable), string.Empty);
            }
            
            // Yes is the default result. The callback captures the feedback so the reply can carry
            // its RequestGuid.
            var dialog = new MessageDialogParameter
                             {
                                 Button = MessageBoxButton.YesNo,
                                 Callback = r => ReplaceObsoleteElementsResult(feedback, r),
                                 Dialog = new MessageDialog
                                              {
                                                  Title = feedback.BlockIdentifier,
                                                  CommandHeader = Strings.LxReplacexConflicts,
                                                  AssociatedTargets = new List<object> { ((ClientEssentials.UIFramework.IViewModel)sender).Model }
                                              },
                                 Icon = MessageBoxImage.Question,
                                 Result = MessageBoxResult.Yes,
                                 Text = string.Format(CultureInfo.InvariantCulture, Strings.MsgxReplacexConflicts)
                             };

            // The conflict view model is shown inside the message at 555 by 375. The user's answer
            // is handled in ReplaceObsoleteElementsResult through the callback.
            context.ShowMessage(dialog, viewModel, 555, 375);
        }

        private void ReplaceObsoleteElementsResult(FeedbackRequest feedback, MessageBoxResult result)
        {
            // Any result other than Yes, including closing the dialog, posts a cancel for the
            // command.
            var reply = new CommandFeedbackReply
                            {
                                RequestGuid = feedback.RequestGuid, Cancel = result != MessageBoxResult.Yes
                            };
            
            context.ViewFrame.DomainObjectService.PostFeedback(reply);
        }

        public void SaveFails(BaseTemplateViewModel sender, SaveFails feedback)
        {
            // The warning is shown on the UI thread, marshalled there only when this is called
            // from another thread.
            DispatchHelper.MarshalIfNeeded(
                Application.Current.Dispatcher,
                () =>
                    {
                        // Cancel is the default result, so only an explicit OK lets the save go
                        // ahead. Any other result posts Cancel = true.
                        MessageBoxResult result = sender.Context.ShowMessageBlockingAll(
                            Strings.MsgxSolverError,
                            new MessageDialog
                                {
                                    CommandHeader = Strings.LxSolverError,
                                    AssociatedTargets = new List<object> { sender.Model }
                                },
                            MessageBoxButton.OKCancel,
                            MessageBoxImage.Warning,
                            MessageBoxResult.Cancel,
                            null);

                        var reply = new CommandFeedbackReply { RequestGuid = feedback.RequestGuid, Cancel = result != MessageBoxResult.OK };

                        context.ViewFrame.DomainObjectService.PostFeedback(reply);
                    });
        }
    }
}
