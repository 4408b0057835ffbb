/*
 * Tree item for project entries that can't be renamed, dragged or dropped, and that run generation
 * commands. Generate sets the action name and executes the inner command. When that command
 * finishes, OnInnerCommandCompleted turns a GenerationResult into at most one message box and a
 * saved last-action summary. HandleFault does the same for generation faults and routes COM
 * interop and other faults elsewhere. Summaries are keyed by GetEntityKey, and captions combine
 * Identifier with ActionName, so ActionName must be set before the command runs.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.CustomCollections;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Commands;
using JaldeMex.ProcessExpert.ProjectWorkArea.Interfaces;
using JaldeMex.ProcessExpert.ProjectWorkArea.Resources;
using JaldeMex.ProcessExpert.Source.FoundationEssentials.FaultContracts;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Explorer
{
    public class TransientItemViewModel : ProjectTreeItemViewModel, IGeneratable, ICommandExecution
    {
        public TransientItemViewModel(object model,
            ITreeListViewItemViewModel parent,
            IViewFrame frame)
            : base(model, parent, frame)
        {
            // Drag and drop in every form is switched off for these items.
            AllowDragDrop = false;
            AllowOnlyDrag = false;
            AllowOnlyDrop = false;
        }

        public TransientItemViewModel(object model,
            ITreeListViewItemViewModel parent,
            IViewFrame viewFrame,
            SuspendableObservableCollection<ITreeListViewItemViewModel> children)
            : this(model, parent, viewFrame)
        {
            // Replaces whatever Children the base set up with the supplied collection, after the
            // chained constructor has already run.
            Children = children;
        }

        public virtual bool CanExpandCollapseAll { get; set; }

        #region Implementation of IRepeteable
        /// <summary>
        /// Fills the type's display name into the shared delete confirmation text.
        /// </summary>
        public override string ConfirmationMessage()
        {
            return String.Format(CultureInfo.CurrentUICulture,
                TextResources.DeleteConfirmationMessage,
                DisplayTypeName);
        }
        /// <summary>
        /// The title reads as the identifier, a colon and the localized delete action text.
        /// </summary>
        public override string ConfirmationTitle()
        {
            return String.Format(CultureInfo.CurrentUICulture,
                "{0}: {1}",
                Identifier,
                TextResources.ActionDelete);
        }
        public override string Identifier { get; set; }
        #endregion

        #region Renamable
        /// <summary>
        /// Returns false for both parts of the answer, whatever the item's state.
        /// </summary>
        public override Tuple<bool,bool> CanRename()
        {
            return new Tuple<bool, bool>(false, false);
        }
        #endregion

        protected override void OnInnerCommandCompleted(Result commandResult)
        {
            // Results of other types skip the reporting below and go straight to the base handler.
            GenerationResult result = commandResult as GenerationResult;
            if (result != null)
            {
                // Severity stays OK and the message stays empty unless a branch below changes
                // them.
                TrailSeverity severity = TrailSeverity.OK;
                string lastActionMessage = string.Empty;
                var allMessages = result.ValidationResults;
                StringBuilder detailedTraceMessage = ValidationMessageFormatter.GetDetailedMessage(allMessages);

                // The branches are checked in order and only the first match shows a dialog:
                // validation errors with the CompletedWithErrors flag, validation errors without
                // it, analyze errors, warnings of any of three kinds, then plain information. For
                // example, a result with one validation error and one warning but
                // CompletedWithErrors false lands in the second branch and reports failure, not a
                // warning.
                if (allMessages.Any(error => error.ValidationErrorMessages.Any() && result.CompletedWithErrors))
                {
                    severity = TrailSeverity.Error;
                    lastActionMessage = ProjectTextResources.GenerationCompletedWithError;
                    ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll
                        (this.Frame,
                            ProjectTextResources.GenerationCompletedWithError,
                            detailedTraceMessage.ToString(),
                            ErrorMessageCaption(),
                            this.IconResourceKey,
                            MessageBoxButton.OK,
                            MessageBoxImage.Error,
                            MessageBoxResult.None,
                            true);
                }
                else if (allMessages.Any(error => error.ValidationErrorMessages.Any()))
                {
                    severity = TrailSeverity.Error;
                    lastActionMessage = ProjectTextResources.GenerationFailed;
                    ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll
                    (this.Frame,
                        ProjectTextResources.GenerationFailed,
                        detailedTraceMessage.ToString(),
                        ErrorMessageCaption(),
                        this.IconResourceKey,
                        MessageBoxButton.OK,
                        MessageBoxImage.Error,
                        MessageBoxResult.None,
                        true);
                }
                else if (allMessages.Any(error => !String.IsNullOrEmpty(error.AnalyzeErrorMessage)))
                {
                    // Analyze errors are reported only when no entry held a validation error.
                    severity = TrailSeverity.Error;
                    lastActionMessage = ProjectTextResources.GenerationCompletedWithAnalyzeError;
                    ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll
                      (this.Frame,
                          ProjectTextResources.GenerationCompletedWithAnalyzeError,
                          detailedTraceMessage.ToString(),
                          ErrorMessageCaption(),
                          this.IconResourceKey,
                          MessageBoxButton.OK,
                          MessageBoxImage.Error,
                          MessageBoxResult.None,
                          true);
                }
                else if (allMessages.Any(warning => warning.ValidationWarningMessages.Any() || !string.IsNullOrEmpty(warning.TagStartDigitWarningMessage) || !String.IsNullOrEmpty(warning.AnalyzeWarningMessage)))
                {
                    // Warnings are reported only if no entry held any of the error kinds checked
                    // above.
                    severity = TrailSeverity.Warning;
                    lastActionMessage = ProjectTextResources.GenerationCompletedWithWarning;
                    ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll
                      (this.Frame,
                          ProjectTextResources.GenerationCompletedWithWarning,
                          detailedTraceMessage.ToString(),
                          ErrorMessageCaption(),
                          this.IconResourceKey,
                          MessageBoxButton.OK,
                          MessageBoxImage.Warning,
                          MessageBoxResult.None,
                          true);
                }
                else if (allMessages.Any(information => information.InformationMessage.Any()))
                {
                    // Information-only results keep severity OK; this dialog call passes
                    // MessageBoxResult.OK and leaves out the final true argument used by the other
                    // branches.
                    lastActionMessage = ProjectTextResources.GenerationCompletedSuccessfully;
                    ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll
                    (this.Frame,
                           ProjectTextResources.GenerationCompletedSuccessfully,
                           detailedTraceMessage.ToString(),
                           ErrorMessageCaption(),
                           this.IconResourceKey,
                           MessageBoxButton.OK,
                           MessageBoxImage.Information,
                           MessageBoxResult.OK);
                }
                // Runs for every GenerationResult, even when no branch matched; in that case the
                // message falls back to the action name followed by the fixed " Completed
                // Successfully" suffix. The null-conditional skips saving when there is no frame.
                Frame?.DomainObjectService.ExecuteCommand (new SaveLastActionSummary
                {
                    Severity = severity,
                    Key = GetEntityKey(),
                    Message = !string.IsNullOrEmpty(lastActionMessage)
                        ? lastActionMessage
                        : ActionName + " Completed Successfully",
                    DetailedMessage = detailedTraceMessage.ToString(),
                    Action = ActionName
                });
            }
            // Base handling runs after the summary command is issued, for every result type.
            base.OnInnerCommandCompleted(commandResult);
        }

        protected override void HandleFault(Result commandResult)
        {
            // Generation faults get the same message box and summary pattern as a failed result,
            // with the fault's own message as detail and Error severity.
            if (commandResult.Fault is GenerationFault)
            {
                ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll
                (this.Frame,
                    ProjectTextResources.GenerationFailed,
                    commandResult.Fault.Message,
                    ErrorMessageCaption(),
                    this.IconResourceKey,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error,
                    MessageBoxResult.OK);
                Frame?.DomainObjectService.ExecuteCommand(new SaveLastActionSummary
                {
                    Severity = TrailSeverity.Error,
                    Key = GetEntityKey(),
                    Message = ProjectTextResources.GenerationFailed,
                    DetailedMessage = commandResult.Fault.Message,
                    Action = ActionName
                });
            }
            else
            {
                // Other faults go to the COM interop handler when they are a COMInteropFault; any
                // remaining fault goes to the base handler with "Project" as the last argument.
                var faultRoot = commandResult.Fault as COMInteropFault;
                if (faultRoot != null)
                {
                    this.HandleComInteropFault(faultRoot, ErrorMessageCaption(), this.ActionName);
                }
                else
                {
                    base.HandleFault(commandResult, ErrorMessageCaption(), "Project");
                }
            }
        }
        private string GetEntityKey()
        {
            string key;
            // Uses the item's own entity key when the model is an Entity; otherwise builds a
            // compound key from the parent's entity key and this model's identifier, so parent key
            // 42 and identifier "Rack1" give "42_Rack1". The second path needs the parent to be a
            // ProjectTreeItemViewModel with an Entity model, and this model to implement
            // IIdentifiable.
            Entity entity = Model as Entity;
            IIdentifiable Identifiable = Model as IIdentifiable;
            if (entity != null)
            {
                key = entity.Key.ToString();
            }
            else
            {
                key = $"{((Parent as ProjectTreeItemViewModel).Model as Entity).Key.ToString()}_{Identifiable.Identifier}";
            }
            return key;
        }
        protected override string ErrorMessageCaption()
        {
            // The caption is "Identifier: ActionName", so it names whichever action last set
            // ActionName.
            return string.Format(CultureInfo.CurrentCulture, "{0}: {1}", this.Identifier, this.ActionName);
        }

        #region Implementation of IGeneratable
        public virtual Result Generate(UserCommand innerCommand)
        {
            // ActionName is set before Execute so that the captions and the saved summary produced
            // when the command completes or faults name this action.
            this.ActionName = ProjectTextResources.Generate;
            return Execute(innerCommand);
        }
        public bool AutoAssignFacets
        {
            get
            {
                {
                    // Always false for these items.
                    return false;
                }
            }
        }
        protected string ActionName { get; set; }
        #endregion

    }
}
