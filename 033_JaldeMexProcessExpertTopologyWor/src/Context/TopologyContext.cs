/*
 * Runs domain commands and queries for a topology frame and opens its export and import dialogs.
 * Commands go to the frame's domain object service with the frame's aggregate filled in when the
 * command has none. The cursor shows AppStarting while an invocation runs and is reset when it
 * completes, and the caller's callback runs on success and on fault alike. Export and Import wrap
 * a freshly built view model in a ModalDialogWithFeedback and show it through
 * ShowDialogBlockingAll. If the view model reports ErrorState right after construction, it is
 * disposed instead and no dialog appears.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using System;
using JaldeMex.ProcessExpert.Utilities.WPF;
using System.Windows;
using JaldeMex.ProcessExpert.Utilities;
using System.Windows.Input;
using JaldeMex.ProcessExpert.TopologyWorkArea.Explorer;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.TopologyWorkArea.Controls;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Export;
using JaldeMex.ProcessExpert.TopologyWorkArea.Source.Helper;
using System.Linq;
using JaldeMex.ProcessExpert.TopologyWorkArea.Helper;
using JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Import;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Context
{
    using Application = System.Windows.Application;

    public class TopologyContext : DefaultFrameContext
    {
        /// <summary>
        /// Gets the invocation of the previous command execution.
        /// </summary>
        protected internal CommandInvocation LastExpectedInvocation { get; protected set; }

        public TopologyContext(IViewFrame viewFrame)
            : base(viewFrame)
        {
        }

        /// <summary>
        /// Executes the specified command.
        /// </summary>
        /// <param name="command">The command to be executed.</param>
        /// <param name="callback">The callback method to be invoked.</param>
        /// <param name="parameters"></param>
        /// <returns>The DomainCommand invocation.</returns>
        public CommandInvocation Execute(CommandInfo command, Action<CommandInvocation, object[]> callback, params object[] parameters)
        {
            // The public overload passes no feedback handler, so nothing is subscribed to the
            // invocation's feedback.
            return Execute(command, null, callback, parameters);
        }

        /// <summary>
        /// Executes the specified command using a callback.
        /// </summary>
        /// <param name="command">The command to be executed.</param>
        /// <param name="feedbackHandler">The feedback handler instance.</param>
        /// <param name="callback">The callback method to be invoked.</param>
        /// <param name="parameters"></param>
        /// <returns>The DomainCommand invocation.</returns>
        private CommandInvocation Execute(CommandInfo command, IFeedbackHandler feedbackHandler, Action<CommandInvocation, object[]> callback, params object[] parameters)
        {
            ((dynamic)command).Aggregate = ((dynamic)command).Aggregate ?? base.Aggregate as Entity;
            // The preceding line works through dynamic, so the command's runtime type must expose
            // an Aggregate property. An Aggregate already set on the command is kept, and the
            // frame's Aggregate is used only when it is null.
            var invocation = ViewFrame.DomainObjectService.ExecuteCommand(command);
            if (feedbackHandler != null)
                invocation.Subscribe(feedbackHandler.ProcessCommandFeedback);
            
            // The busy cursor is set through the application dispatcher, and only when that code
            // runs on an STA thread. OnCommandExecuted clears it again.
            DispatchHelper.MarshalIfNeeded(Application.Current.Dispatcher, () => {
                                                                      if(System.Threading.Thread.CurrentThread.GetApartmentState() == System.Threading.ApartmentState.STA)
                                                                        Mouse.OverrideCursor = Cursors.AppStarting;
                                                                  });
            // This is registered for every invocation, so the cursor override is undone whether
            // the command succeeds or faults.
            invocation.OnInvocationCompleted(OnCommandExecuted);
            // The same callback runs on success and on fault, so the callback must inspect the
            // invocation itself to tell the outcomes apart.
            invocation.ProceedWith(x =>
            {
                if (callback != null)
                    callback(invocation, parameters);
            });
            invocation.HandleFaults(x =>
            {
                if (callback != null)
                    callback(invocation, parameters);
            }, true);

            // The invocation is returned so callers can attach further continuations.
            return invocation;
        }

        private void OnCommandExecuted()
        {
            DispatchHelper.MarshalIfNeeded(Application.Current.Dispatcher, () => {
                                                                      if(System.Threading.Thread.CurrentThread.GetApartmentState() == System.Threading.ApartmentState.STA)
                                                                        Mouse.OverrideCursor = null;
                                                                 });
        }

        /// <summary>
        /// The resource is looked up by this frame's id, and the cast fails if the stored object is
        /// not a T.
        /// </summary>
        public T GetResource<T>(string resourceKey)
        {
            return (T)FrameViewRegistrationService.GetResource(ViewFrame.FrameId, resourceKey);
        }

        public ClientEssentials.UIFramework.Design.GraphicDesign GetGraphicDesign(string fullName)
        {
            return ViewFrame.Content.Graphics.GetGraphicDesign(fullName);
        }

        public void Query<T>(QueryInfo queryInfo, Action<T, object[]> callback, params object[] parameters) where T : class
        {
            var invocation = ViewFrame.DomainObjectService.ExecuteQuery(queryInfo);
            // The query is executed even without a callback, and its result is then simply not
            // read.
            if (callback == null)
                return;
            // The invocation result is expected to be a ResultObject<T>, and only its inner Result
            // reaches the callback.
            invocation.ProceedWith(x => callback(((ResultObject<T>)invocation.Result).Result, parameters));
            invocation.HandleFaults(x =>
                {
                    // On a fault without a result, the callback still runs and receives null.
                    callback(invocation.Result != null ? ((ResultObject<T>)invocation.Result).Result : default(T), parameters);
                });
        }
        public void Export()
        {
            // Passing null means no targets, which gives a library-wide export titled with the
            // library explorer label.
            Export(null);
        }

        public void ExportDevices(string deviceName)
        {
            var exportCsvHandler = new ExportCsvHandler(ViewFrame);
            exportCsvHandler.Export(deviceName);
        }

        public void Export(List<object> allTargets)
        {
            List<object> targets = null;
            // Only items that are IViewModel contribute, and each is replaced by its Model. Other
            // items are dropped from the targets but can still supply busy indicators below.
            if(allTargets != null)
                targets = allTargets.OfType<IViewModel>().Select(t => t.Model).ToList();

            ModalDialogWithFeedback feedbackDialog = new ModalDialogWithFeedback
            {
                CommandHeader = TextResources.Export,
                AssociatedTargets = targets,
            };
            if(targets == null)
            {
                feedbackDialog.Title = TextResources.LabelLibraryExplorer;
            }

            var parameters = allTargets != null ? allTargets.OfType<IBusyIndicator>().ToList() : new List<IBusyIndicator>();

            // Only targets that are Entity instances reach the export view model. With no targets,
            // it receives null rather than an empty list.
            ExportViewModel exportViewModel = new ExportViewModel(targets != null ? targets.OfType<Entity>().ToList() : null, ViewFrame, feedbackDialog, parameters);

            if (exportViewModel.ErrorState)
            {
                exportViewModel.Dispose();
                return;
            }

            // The same view model serves as both the dialog's content and its data context.
            feedbackDialog.Content = feedbackDialog.DataContext = exportViewModel;

            ShowDialogBlockingAll(feedbackDialog);

        }

        public void Import(ViewModelBase viewModel, bool isSbk)
        {
            // Import does nothing unless the frame content is a FrameViewModel whose DomainRoot is
            // a RootViewModel. The root's model becomes the dialog's single associated target.
            if (viewModel.Frame.Content is FrameViewModel && ((FrameViewModel)viewModel.Frame.Content).DomainRoot != null)
            {
                RootViewModel rootViewModel = ((FrameViewModel) viewModel.Frame.Content).DomainRoot as RootViewModel;
                if (rootViewModel != null)
                {
                    object target = rootViewModel.Model;

                    ModalDialogWithFeedback feedbackDialog = new ModalDialogWithFeedback
                    {
                        AssociatedTargets = new List<object> {target},
                    };

                    // The list holds the passed view model only if it implements IBusyIndicator,
                    // and is otherwise empty.
                    var parameters = new List<object> {viewModel}.OfType<IBusyIndicator>().ToList();
                    ImportViewModel importViewModel = null;
                    // isSbk selects the plain ImportViewModel, and otherwise the devices variant,
                    // which the assignment shows is an ImportViewModel subtype.
                    if (isSbk)
                    {
                        importViewModel = new ImportViewModel(viewModel, ViewFrame, feedbackDialog, parameters);
                    }
                    else
                    {
                        importViewModel = new ImportDevicesViewModel(viewModel, ViewFrame, feedbackDialog, parameters);
                    }

                    if (importViewModel.ErrorState)
                    {
                        importViewModel.Dispose();
                        return;
                    }

                    feedbackDialog.Content = feedbackDialog.DataContext = importViewModel;
                    ShowDialogBlockingAll(feedbackDialog);
                }
            }
        }

        public MessageBoxResult ShowDialogBlockingAll(ModalDialogWithFeedback dialog)
        {
            // The dialog header is configured from this context before the host's message service
            // shows it modally with the frame's resources.
            CommonHelper.ConfigureHeaderDialog(this, dialog);
            return ClientContext.Instance.Host.MessageService.ShowDialogBlockingAll(ViewFrame, dialog, ResourceDictionary);
        }

        /// <summary>
        /// The dictionary is fetched from the registration service on every access and is not
        /// cached.
        /// </summary>
        public ResourceDictionary ResourceDictionary => FrameViewRegistrationService.GetResources(ViewFrame.FrameId);
    }
}
