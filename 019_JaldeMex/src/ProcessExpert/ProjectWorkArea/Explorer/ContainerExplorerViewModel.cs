/*
 * View model for a container node in the project explorer tree. It runs generation through
 * Generate, which sets ActionName before executing the command. When the command completes, it
 * turns the GenerationResult's validation results into a severity, shows a blocking detailed
 * message and saves a last-action summary under the key from GetEntityKey. Generation faults take
 * a similar path, and COM interop and other faults go to dedicated or base handlers. A pending
 * container import feedback request is shown to the user on the UI thread and then answered with a
 * reply that carries the same RequestGuid.
 */
namespace JaldeMex.ProcessExpert.ProjectWorkArea.Explorer
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using Data;
    using Utilities.Interfaces;
    using JaldeMex.ProcessExpert.Core.Commands;
    using JaldeMex.ProcessExpert.Core.ObjectContracts;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.ProgressStatus;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.Project;
    using JaldeMex.ProcessExpert.Project.Commands;
    using JaldeMex.ProcessExpert.Project.Feedback;
    using JaldeMex.ProcessExpert.ProjectWorkArea.Interfaces;
    using JaldeMex.ProcessExpert.ProjectWorkArea.Model;
    using JaldeMex.ProcessExpert.ProjectWorkArea.Resources;
    using JaldeMex.ProcessExpert.Utilities;

    public class ContainerExplorerViewModel : ProjectTreeItemViewModel, IGeneratable, ICommandExecution
    {
        #region Member Data
        /// <summary>
        /// Project that owns this container; its Key prefixes the view model key and it is the
        /// model passed to the factory for the details view model.
        /// </summary>
        private readonly ProjectItem project;
        #endregion

        #region Public Properties
        public override string Identifier { get; set; }
        #endregion

        #region Constructors
        public ContainerExplorerViewModel(Object model, ProjectItem project, ClientEssentials.UIFramework.Explorer.ViewModels.ITreeListViewItemViewModel parent, ClientEssentials.UIFramework.IViewFrame viewFrame)
            : base(model, parent, viewFrame)
        {
            this.project = project;

            // Container nodes cannot be dragged or used as drop targets.
            this.AllowDragDrop = false;
            this.AllowOnlyDrag = false;
            this.AllowOnlyDrop = false;
        }

       #endregion

        #region Public Properties

        public string IconKey { get; set; }

        public ContainerDetailsViewModel ContainerDetailViewModel { get; set; }

        #endregion

        #region Overrides

        /// <summary>
        /// Renaming is not offered for container nodes: both flags are false.
        /// </summary>
        public override Tuple<bool, bool> CanRename()
        {
            return new Tuple<bool, bool>(false, false);
        }

        #endregion Overrides

        #region Public Methods

        /// <summary>
        /// Empty by default; derived nodes override it to prepare the model.
        /// </summary>
        public virtual void InitializeSectionRefineWrap(ProjectItem model)
        {
        }

        #endregion

       #region Protected Methods

        protected void OnContainersCollectionChanged(bool anyContainerPresent)
        {
            // BeginInvoke queues the check on the UI dispatcher and returns without waiting, so a
            // caller on another thread is not blocked.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (!anyContainerPresent && IsShowingProperties)
                {
                }
            }));
        }

        #endregion

        #region Private Methods

        private void InitializeContainerWorkSpace()
        {
            // Requires this instance to implement IContainerInformation, or the cast throws; the
            // container type selects the grid content.
            var containerType = (this as IContainerInformation).GetContainerType;
            var viewModelKey = String.Concat(project.Key.ToString(CultureInfo.InvariantCulture), ":", containerType);
            // The factory builds the details view model for the project with a "ContainersGrid"
            // context naming this node as parent and owner; the `as` cast leaves the property null
            // if the factory returns any other type.
            this.ContainerDetailViewModel = this.Frame.ViewModelFactory.CreateViewModel(project, this.Frame, new ContainerGridContext() { UIContext = "ContainersGrid", ContainerType = containerType, Parent = this }, new ClientEssentials.UIFramework.ViewModelExtraConstructionStateInfo { Owner = this }) as ContainerDetailsViewModel;
        }

        /// <summary>
        /// Severity and message come from the validation results. Errors win over warnings, and
        /// warnings over information. The message box branch is chosen separately, in the order
        /// completed-with-error, failed, warning, information. Whatever happens, a summary is saved
        /// and the base handler still runs.
        /// </summary>
        protected override void OnInnerCommandCompleted(Result commandResult)
        {
            var result = commandResult as GenerationResult;
            // Only GenerationResult is handled here; any other result goes straight to the base
            // handler.
            if (result != null)
            {
                List<ValidationResult> validationResults = result.ValidationResults.ToList();
                TrailSeverity severity = TrailSeverity.Information;
                // Stays empty when there are no validation results or no message branch matches,
                // so the summary falls back to ActionName followed by " Completed Successfully".
                string messageForStatusBar = string.Empty;

                StringBuilder messageDescription = new StringBuilder();
                string entityKeyForUniqueness;
                if (validationResults.Count > 0)
                {
                    int validationErrorsCount = validationResults.Sum(r => r.ValidationErrorMessages.Count);
                    int validationWarningsCount = validationResults.Sum(r => r.ValidationWarningMessages.Count);
                    // Each result with a non-empty TagStartDigitWarningMessage counts as one more
                    // warning. For example, one result with one warning message plus another with
                    // only a tag-start-digit message gives a warning count of 2 and Warning
                    // severity.
                    int tagStartDigitsWarningCount = validationResults.Count(validationResult =>
                                                      !string.IsNullOrEmpty(validationResult.TagStartDigitWarningMessage));

                    validationWarningsCount += tagStartDigitsWarningCount;

                    MessageBoxImage messageImage = MessageBoxImage.Asterisk;

                    // With no errors or warnings, severity stays Information and the icon stays
                    // Asterisk.
                    if (validationErrorsCount > 0)
                    {
                        severity = TrailSeverity.Error;
                        messageImage = MessageBoxImage.Hand;
                    }
                    else if (validationWarningsCount > 0)
                    {
                        severity = TrailSeverity.Warning;
                        messageImage = MessageBoxImage.Exclamation;
                    }

                    messageDescription = ValidationMessageFormatter.GetDetailedMessage(validationResults, false);

                    // Errors together with CompletedWithErrors on the overall result mean
                    // generation finished with errors; errors without that flag fall to the next
                    // branch and are reported as a failed generation.
                    if (validationResults.Any(error => error.ValidationErrorMessages.Any() && result.CompletedWithErrors))
                    {
                        messageForStatusBar = ProjectTextResources.GenerationCompletedWithError;
                        ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(
                            this.Frame,
                            ProjectTextResources.GenerationCompletedWithError,
                            messageDescription.ToString(),
                            this.ErrorMessageCaption(),
                            this.IconResourceKey,
                            MessageBoxButton.OK, messageImage, MessageBoxResult.None, true);
                    }
                    else if (validationResults.Any(error => error.ValidationErrorMessages.Any()))
                    {
                        messageForStatusBar = ProjectTextResources.GenerationFailed;
                        ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(
                            this.Frame,
                            ProjectTextResources.GenerationFailed,
                            messageDescription.ToString(),
                            this.ErrorMessageCaption(),
                            this.IconResourceKey,
                            MessageBoxButton.OK, messageImage, MessageBoxResult.None, true);
                    }
                    else if (validationResults.Any(warning => warning.ValidationWarningMessages.Any() || !string.IsNullOrEmpty(warning.TagStartDigitWarningMessage)))
                    {
                        messageForStatusBar = ProjectTextResources.GenerationCompletedWithWarning;
                        ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(
                            this.Frame,
                            ProjectTextResources.GenerationCompletedWithWarning,
                            messageDescription.ToString(),
                            this.ErrorMessageCaption(),
                            this.IconResourceKey,
                            MessageBoxButton.OK, messageImage, MessageBoxResult.None, true);
                    }
                    else if (validationResults.Any(information => information.InformationMessage.Any()))
                    {
                        messageForStatusBar = ProjectTextResources.GenerationCompletedSuccessfully;
                        ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(
                            this.Frame,
                            ProjectTextResources.GenerationCompletedSuccessfully,
                            messageDescription.ToString(),
                            this.ErrorMessageCaption(),
                            this.IconResourceKey,
                            MessageBoxButton.OK, messageImage, MessageBoxResult.None, true);
                    }
                }

                entityKeyForUniqueness = GetEntityKey();

                // The summary is saved only when Frame is not null; its key ties it to this
                // entity, and its detailed text is the formatted validation output.
                this.Frame?.DomainObjectService.ExecuteCommand(new Core.Commands.SaveLastActionSummary()
                {
                    Severity = severity,
                    Key = entityKeyForUniqueness,
                    Message = !string.IsNullOrEmpty(messageForStatusBar) == true ? messageForStatusBar : ActionName + " Completed Successfully",
                    DetailedMessage = messageDescription.ToString(),
                    Action = this.ActionName,
                    Target = this.Model
                });
            }

            base.OnInnerCommandCompleted(commandResult);
        }

        /// <summary>
        /// For an Entity model the key is its Key. Otherwise it joins the parent's entity Key and
        /// this model's Identifier with an underscore, so parent key 42 and identifier "Tank1" give
        /// "42_Tank1". That path requires the parent to be an InteractiveViewModelBase whose Model
        /// is an Entity, and this Model to be IIdentifiable.
        /// </summary>
        private string GetEntityKey()
        {
            string entityKey;
            Entity entity = Model as Entity;
            IIdentifiable iobject = Model as IIdentifiable;
            if (entity != null)
            {
                entityKey = entity.Key.ToString();
            }
            else
            {
                entityKey = string.Format("{0}_{1}",
                  (((InteractiveViewModelBase)Parent).Model as Entity).Key.ToString(), iobject.Identifier);
            }

            return entityKey;
        }

        /// <summary>
        /// A GenerationFault is shown to the user and recorded as an Error summary. A
        /// COMInteropFault goes to the COM interop handler. Any other fault goes to the base
        /// handler with the "Project" context.
        /// </summary>
        protected override void HandleFault(Result commandResult)
        {
            if (commandResult.Fault is GenerationFault)
            {
                ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(this.Frame, ProjectTextResources.GenerationFailed, commandResult.Fault.Message, this.ErrorMessageCaption(), this.IconResourceKey, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.None, true);
                this.Frame?.DomainObjectService.ExecuteCommand(new Core.Commands.SaveLastActionSummary()
                {
                    Severity = TrailSeverity.Error,
                    Key = GetEntityKey(),
                    Message = ProjectTextResources.GenerationFailed,
                    DetailedMessage = commandResult.Fault.Message,
                    Action = this.ActionName,
                    Target = this.Model as Entity
                });
            }
            else if (commandResult.Fault is JaldeMex.ProcessExpert.Source.FoundationEssentials.FaultContracts.COMInteropFault)
            {
                this.HandleComInteropFault((JaldeMex.ProcessExpert.Source.FoundationEssentials.FaultContracts.COMInteropFault)commandResult.Fault, this.ErrorMessageCaption(), this.ActionName);
            }
            else
            {
                base.HandleFault(commandResult, this.ErrorMessageCaption(), "Project");
            }
        }

        /// <summary>
        /// ActionName must be set before Execute, because the completion and fault handlers read it
        /// for captions and summaries.
        /// </summary>
        public virtual Result Generate(UserCommand innerCommand)
        {
            ActionName = ProjectTextResources.Generate;
            return Execute(innerCommand);
        }

        protected override string ErrorMessageCaption()
        {
            // Caption is the identifier and the action joined by a colon, e.g. "Tank1: Generate"
            // when the action text is "Generate".
            return string.Format(CultureInfo.CurrentCulture, "{0}: {1}", Identifier, this.ActionName);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Set by Generate and read by the caption, the summary's Action and the default success
        /// message.
        /// </summary>
        private string ActionName { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Marks this node selected and returns null; derived nodes override it to return a details
        /// view.
        /// </summary>
        public virtual ContainerDetailsViewModel ExpandInnerDetailsAndSelectContainerView()
        {
            IsSelected = true;
            return null;
        }

        /// <summary>
        /// Processes the feedback requested
        /// </summary>
        /// <param name="feedback">The object containing the user feedback</param>
        public override void ProcessCommandFeedback(FeedbackRequest feedback)
        {
            String feedbackMessage;
            PendingContainerImportFeedback serverFeedback = feedback as PendingContainerImportFeedback;

            if (serverFeedback != null)
            {
                // The same resource text is filled with "Supervision Project" or "Control
                // Project", depending on the feedback flag.
                feedbackMessage = serverFeedback.IsSupervisionParticipants ? string.Format(CultureInfo.CurrentCulture, ProjectTextResources.LastRefinementNotSucessfullMessage, "Supervision Project") : string.Format(CultureInfo.CurrentCulture, ProjectTextResources.LastRefinementNotSucessfullMessage, "Control Project");

                // Invoke runs synchronously on the UI thread, so this method returns only after
                // the user has closed the message and the reply has been posted.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                                        this.Frame,
                                        feedbackMessage,
                                        ProjectTextResources.Refine,
                                        this.IconResourceKey,
                                        MessageBoxButton.OK,
                                        MessageBoxImage.Asterisk,
                                        MessageBoxResult.OK);

                    // The reply carries the request's RequestGuid back, so it answers that
                    // specific feedback request.
                    this.Frame.DomainObjectService.PostFeedback(new PendingContainerImportFeedbackReply() { RequestGuid = serverFeedback.RequestGuid });
                }));
            }
        }

        /// <summary>
        /// False by default; derived nodes may override it.
        /// </summary>
        public virtual bool AutoAssignFacets { get { return false; } }
        #endregion
    }
}
