/*
 * Builds the explorer-tree view models for project items and supplies the factory extension that
 * picks a view model for each model type. ProjectItemViewModel reads its values from the wrapped
 * ProjectItem but sends description edits as asynchronous commands. When a command completes, it
 * turns generation results and faults into blocking dialogs and saves a last-action summary for
 * its Entity model. The factory first looks up the model's exact runtime type, then falls back to
 * the first registered type the model is an instance of.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.FaultContracts;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Commands;
using JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor;
using JaldeMex.ProcessExpert.ProjectWorkArea.Resources;
using JaldeMex.ProcessExpert.Source.FoundationEssentials.FaultContracts;

// ReSharper disable once CheckNamespace

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Explorer
{
    /// <summary>
    /// Tree item for a ProjectItem model; the same instance is kept typed here and also passed to
    /// the base as its model.
    /// </summary>
    public class ProjectItemViewModel:ProjectTreeItemViewModel
    {
        private readonly ProjectItem projectItem;

        public ProjectItemViewModel(ProjectItem model, ITreeListViewItemViewModel parent, IViewFrame viewFrame)
            : base(model, parent, viewFrame)
        {
            projectItem = model;
            // All three drag flags are cleared, so the item can neither be dragged nor accept
            // drops.
            AllowOnlyDrag = false;
            AllowDragDrop = false;
            AllowOnlyDrop = false;
        }

        public string Description
        {
            get { return projectItem.Description; }
            set
            {
                // An unchanged value returns at once, so no command round trip is made.
                if (projectItem.Description != value)
                {
                    // IsBusy stays true until the completion callback clears it, so it covers the
                    // whole asynchronous command, whether it succeeds or faults.
                    IsBusy = true;
                    // The setter never writes projectItem itself; the change goes only through the
                    // UpdateProperty command, and the getter keeps reading the model.
                    CommandInvocation commandInvocation = UpdateProperty(() => Description, CommandInvokingEnvironments.ClientASync, value, null);
                    commandInvocation.OnInvocationCompleted(() =>
                                                                {
                                                                    // On a ConcurrentUsageFault, raising Description
                                                                    // makes bindings read the getter again, so the UI
                                                                    // shows the model's value instead of the rejected
                                                                    // edit.
                                                                    if (commandInvocation.Result != null && 
                                                                        commandInvocation.Result.Fault != null &&
                                                                        commandInvocation.Result.Fault.GetType() == typeof(ConcurrentUsageFault))
                                                                    {
                                                                        RaiseViewModelPropertyChanged(() => Description);
                                                                    }

                                                                    // Runs on every completion path, including faults
                                                                    // other than ConcurrentUsageFault.
                                                                    IsBusy = false;
                                                                });
                }
            }
        }

        /// <summary>
        /// Pass-through to the model; this class raises no change notification for it.
        /// </summary>
        public ValidityStatusType ValidityStatus
        {
            get { return projectItem.ValidityStatus; }
        }

        /// <summary>
        /// Used as Action in the saved summaries and in the fallback message; when null, that
        /// message is just " Completed Successfully".
        /// </summary>
        protected string ActionName { get; set; }

        public override string ConfirmationMessage()
        {
            return string.Format(CultureInfo.CurrentUICulture, CommonResources.Resources.TextResources.DeleteConfirmationMessage, DisplayTypeName);
        }

        public override string ConfirmationTitle()
        {
            // For an Identifier of "P1" this gives "P1: " followed by the delete action text.
            return string.Format(CultureInfo.CurrentUICulture, "{0}: {1}", Identifier, CommonResources.Resources.TextResources.ActionDelete);
        }

        /// <summary>
        /// Deletion is always reported as not allowed and not visible for this item type.
        /// </summary>
        public override DeleteConfirmationData CanDelete()
        {
            return new DeleteConfirmationData() { CanDelete = false, IsVisible = false };
        }

        /// <summary>
        /// Only a GenerationResult is reported here; every other result goes straight to the base
        /// handler.
        /// </summary>
        protected override void OnInnerCommandCompleted(Result commandResult)
        {
            var generationResult = commandResult as GenerationResult;
            if (generationResult != null)
            {
                // These defaults remain when no branch below matches; then no dialog is shown, but
                // the summary is still saved with the fallback message.
                var severityCode = TrailSeverity.Information;
                string message = string.Empty;
                var validationResults = generationResult.ValidationResults;
                // The detail text is built once and reused for the dialog and the saved summary.
                StringBuilder detailedResult = ValidationMessageFormatter.GetDetailedMessage(validationResults);

                // Branches are tried in order and the first match wins. Validation errors with
                // CompletedWithErrors set give GenerationCompletedWithError; the same errors
                // without that flag fall to the next branch.
                if ((validationResults.Any(error => error.ValidationErrorMessages.Any() && generationResult.CompletedWithErrors)))
                {
                    severityCode = TrailSeverity.Error;
                    message = ProjectTextResources.GenerationCompletedWithError;
                    ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(
                        Frame, ProjectTextResources.GenerationCompletedWithError,
                        detailedResult.ToString(),
                        ErrorMessageCaption(),
                        IconResourceKey);
                }
                else if (validationResults.Any(error => error.ValidationErrorMessages.Any()))
                {
                    // Validation errors on a result not flagged CompletedWithErrors are reported
                    // as a failed generation.
                    severityCode = TrailSeverity.Error;
                    message = ProjectTextResources.GenerationFailed;
                    ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(
                        Frame, ProjectTextResources.GenerationFailed,
                        detailedResult.ToString(),
                        ErrorMessageCaption(),
                        IconResourceKey);
                }
                else if (validationResults.Any(error => !string.IsNullOrEmpty(error.AnalyzeErrorMessage)))
                {
                    // Analyze errors are reported only when no validation error messages exist.
                    severityCode = TrailSeverity.Error;
                    message = ProjectTextResources.GenerationCompletedWithAnalyzeError;
                    ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(
                        Frame, ProjectTextResources.GenerationCompletedWithAnalyzeError,
                        detailedResult.ToString(),
                        ErrorMessageCaption(),
                        IconResourceKey);
                }
                else if (validationResults.Any(warning => warning.ValidationWarningMessages.Any() || !string.IsNullOrEmpty(warning.TagStartDigitWarningMessage) ||
                                                                    !string.IsNullOrEmpty(warning.AnalyzeWarningMessage)))
                {
                    // Any of the three warning sources leads here, and the dialog uses the warning
                    // icon.
                    severityCode = TrailSeverity.Warning;
                    message = ProjectTextResources.GenerationCompletedWithWarning;
                    ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(
                        Frame, ProjectTextResources.GenerationCompletedWithWarning,
                        detailedResult.ToString(),
                        ErrorMessageCaption(),
                        IconResourceKey,
                        MessageBoxButton.OK,
                        MessageBoxImage.Warning);
                }
                else if (validationResults.Any(information => information.InformationMessage.Any()))
                {
                    // Severity stays Information; this dialog appears only when some result has a
                    // non-empty InformationMessage.
                    message = ProjectTextResources.GenerationCompletedSuccessfully;
                    ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(
                        Frame, ProjectTextResources.GenerationCompletedSuccessfully,
                        detailedResult.ToString(),
                        ErrorMessageCaption(),
                        IconResourceKey,
                        MessageBoxButton.OK,
                        MessageBoxImage.Information,
                        MessageBoxResult.OK);
                }

                // If Frame is null, no summary is saved. Model must be an Entity, or the cast in
                // Key throws InvalidCastException.
                Frame
                ?.DomainObjectService
                .ExecuteCommand(
                    new SaveLastActionSummary
                    {
                        Severity =  severityCode,
                        Key = ((Entity)Model).Key.ToString(),
                        Message = (!string.IsNullOrEmpty(message) ? message : ActionName + " Completed Successfully"),
                        DetailedMessage = detailedResult.ToString(),
                        Action = ActionName,
                        Target = Model
                    }
                );
            }

            // The base handler runs for every result, after any generation reporting.
            base.OnInnerCommandCompleted(commandResult);
        }

        /// <summary>
        /// Reads the export data of the item on the server and shows the export dialog with it.
        /// </summary>
        /// <param name="exportHierarchyCommand">The export hierarchy command.</param>
        public void Export(CommandInfo exportHierarchyCommand)
        {
            // The command must be a UserCommand and the result a ResultObject<NodeItem>, or the
            // casts throw; the NodeItem is handed to export processing.
            ExecuteServerCommand((UserCommand)exportHierarchyCommand,
                result => CommandProcessing.ExportCommandProcessing(this, ((ResultObject<NodeItem>)result).Result));
        }

        /// <summary>
        /// Fault types are tested in order. Generation, delete and invalid-XML faults return early;
        /// anything else goes to the COM check and then to the generic handler.
        /// </summary>
        protected override void HandleFault(Result commandResult)
        {
            if (commandResult.Fault is GenerationFault)
            {
                ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(
                    Frame, ProjectTextResources.GenerationFailed,
                    commandResult.Fault.Message,
                    ErrorMessageCaption(),
                    IconResourceKey);

                // Mirrors the summary saved on the success path, with Error severity and the fault
                // text as detail.
                Frame
                ?.DomainObjectService
                .ExecuteCommand(
                    new SaveLastActionSummary
                    {
                        Severity = TrailSeverity.Error,
                        Key = ((Entity)Model).Key.ToString(),
                        Message = ProjectTextResources.GenerationFailed,
                        DetailedMessage = commandResult.Fault.Message,
                        Action = ActionName,
                        Target = Model
                    }
                );
                return;
            }

            else if (commandResult.Fault is DeleteFault)
            {
                ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(
                    Frame, ProjectTextResources.DeleteProjectMessage,
                    commandResult.Fault.Message,
                    CommonResources.Resources.TextResources.ActionDelete + ": " + Identifier,
                    IconResourceKey,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
                return;
            }

            else if (commandResult.Fault is InvalidXmlFileFault)
            {
                // The caption is built first, but a dialog appears only when the fault message has
                // non-whitespace text; otherwise the fault ends here silently.
                var caption = string.Format(CultureInfo.CurrentCulture, CommonResources.Resources.TextResources.CaptionSelectFileFormat, Identifier, CommonResources.Resources.TextResources.Import, DisplayTypeName);
                if (!string.IsNullOrWhiteSpace(commandResult.Fault.Message))
                {
                    // This dialog is given a null owner rather than Frame.
                    ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(null, commandResult.Fault.Message, caption, IconResourceKey);
                }
                return;
            }

            var comFault = commandResult.Fault as COMInteropFault;
            if (comFault != null)
            {
                // COM interop faults get their own handling, with the current ActionName.
                HandleComInteropFault(comFault, ErrorMessageCaption(), ActionName);
            }
            else
            {
                // The generic caption puts PETitleImport where the other captions put Identifier,
                // and "Project" is passed along with it.
                HandleFault(commandResult, string.Format(CultureInfo.CurrentCulture, CommonResources.Resources.TextResources.CaptionSelectFileFormat,
                    ProjectWorkArea.Resources.ProjectTextResources.PETitleImport,
                    CommonResources.Resources.TextResources.Import, DisplayTypeName), "Project");
            }

        }

        /// <summary>
        /// Computed on each read; changes are announced when the model raises "ShowLock".
        /// </summary>
        public bool IsBaseEntityLocked
        {
            get { return EntityLocked(); }
        }

        /// <summary>
        /// Virtual. For a model that is not a Project it returns false; for a Project it returns
        /// ShowLock.
        /// </summary>
        public virtual bool EntityLocked()
        {
            var islocked = false;

            var project = Model as Project.Project;
            if (project != null)
            {
                islocked = project.ShowLock;
            }

            return islocked;
        }

        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnModelPropertyChanged(sender, e);

            // The string literals must match the model and view-model property names; renaming
            // either one silently stops the notification.
            if (e.PropertyName == "ShowLock")
            {
                RaiseViewModelPropertyChanged("IsBaseEntityLocked");
            }
        }

    }

    /// <summary>
    /// Registers the factory extension under the given provider name and "Project" key for
    /// ProjectExplorerViewModel; the suppression notes that MEF creates it.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses",
  Justification = "file will be initialized using MEF")]
    [ClientExtensionProvider("ProjectExplorerViewModelProvider", "Project", typeof(ProjectExplorerViewModel))]
    internal class ProjectExplorerViewModelFactoryExtensionProvider : ViewModelExtensionProvider<ProjectExplorerViewModelFactoryExtension>
    {
    }

    /// <summary>
    /// Maps model types to the view-model constructors used by the project explorer.
    /// </summary>
    public class ProjectExplorerViewModelFactoryExtension : DisposableViewModelFactoryExtension
    {
        /// <summary>
        /// Keyed by exact type. For the fallback lookup the entries are scanned in the dictionary's
        /// enumeration order, so an earlier entry wins when a model matches several keys.
        /// </summary>
        private readonly Dictionary<Type, GetViewModel> knownTypes = new Dictionary<Type, GetViewModel>
            {
                {
                    typeof(Project.Project), (model, view, context, info) =>
                    new ProjectViewModel((ITreeListViewItemViewModel)info.Owner, view, ((ProjectItemsConstructionInfo)info).ProjectInformation)
                },

                {
                    typeof(ITransientObject), (model, view, context, info) => new TransientItemViewModel(model, (ITreeListViewItemViewModel)info.Owner, view)
                },

                {
                    typeof(ProjectDomainRoot), (model, view, context, info) =>             
                    new ProjectRootViewModel((ProjectDomainRoot)model, view)
                },

                {
                    typeof(PeService), (model, view, context, info) => ViewModelDatabaseUI.CreateViewModel(model, view)
                },
                {
                    typeof(ProjectItem), (model, view, context, info) => new ProjectItemViewModel((ProjectItem)model, (ITreeListViewItemViewModel)info.Owner, view)
                },

            };

        public override object CreateViewModel(object model, IViewFrame view, object uicontext, IExtraConstructionStateInfo stateInfo)
        {
            // stateInfo must be a ViewModelExtraConstructionStateInfo, or this cast throws
            // InvalidCastException.
            var extraInfo = ((ViewModelExtraConstructionStateInfo)stateInfo);

            GetViewModel constructor;
            // The exact-type lookup is tried first; on a miss, the scan below runs.
            if (!knownTypes.TryGetValue(model.GetType(), out constructor))
            {
                //Find the Model in the derived from available knownTypes.  
                //This is required for deserialization where the Identity index access doesn't take into account the derived from
                //as it uses an exact match.
                constructor = knownTypes.First(knownType => knownType.Key.IsInstanceOfType(model)).Value;
            }

            // The cast extraInfo is passed as info; the constructors cast info.Owner and, for
            // Project, info itself further.
            return constructor(model, view, uicontext, extraInfo);
        }

        /// <summary>
        /// Any ProjectItem type or subtype counts as a known base, even when it has no exact entry
        /// in knownTypes.
        /// </summary>
        public override bool HasKnownBase(Type modelObjType)
        {
            return typeof(ProjectItem).IsAssignableFrom(modelObjType);
        }

        /// <summary>
        /// No type is reported as directly supported; only HasKnownBase answers true, for
        /// ProjectItem and its subtypes.
        /// </summary>
        public override bool IsSupported(Type modelObjType)
        {
            return false;
        }
    }
}
