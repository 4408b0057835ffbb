/*
 * Provides the explorer tree leaf for a project item that runs server commands such as generation
 * and reports their outcome. Generate stores the action name, then Execute hands the command to
 * ExecuteCommand, which wires server feedback, fault handling and a completion continuation onto
 * the invocation. Completed generation results and generation or COM interop faults each show a
 * blocking message and save a last-action summary for the model. ActionName is state shared by the
 * caption and every summary, so it must be set before the command runs.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Commands;
using JaldeMex.ProcessExpert.ProjectWorkArea.Interfaces;
using JaldeMex.ProcessExpert.ProjectWorkArea.Resources;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.Source.FoundationEssentials.FaultContracts;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Explorer
{
   /// <summary>
   /// Represents a leaf node item in the explorer tree view.
   /// </summary>
   public class LeafViewModel : InnerContentContainerTreeItemViewModel, IGeneratable, ICommandExecution
   {
      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="model">Project item.</param>
      /// <param name="parent">Parent.</param>
      /// <param name="frame">Frame.</param>
      public LeafViewModel(ProjectItem model, IExplorerTreeItemViewModel parent, IViewFrame frame)
         : base(model, (IViewModel)parent, frame)
      {
         // Description is read from the model only here; later changes to the model's description
         // are not picked up by this view model.
         this.Description = model.Description;
         // All three drag and drop flags are cleared, so the leaf can be neither dragged nor used
         // as a drop target.
         this.AllowDragDrop = false;
         this.AllowOnlyDrag = false;
         this.AllowOnlyDrop = false;
      }

      /// <summary>
      /// Description.
      /// </summary>
      public string Description { get; set; }

      /// <summary>
      /// Identifier.
      /// </summary>
      // ReSharper disable once NotNullMemberIsNotInitialized
      public override string Identifier { get; set; }

      /// <summary>
      /// Identifier, allow rename.
      /// </summary>
      /// <returns></returns>
      public override Tuple<bool, bool> CanRename()
      {
         // Both flags are false whatever the item's state, so a leaf never offers renaming.
         return new Tuple<bool, bool>(false, false);
      }

      /// <summary>
      /// On inner command completed.
      /// </summary>
      /// <param name="commandResult">Command result.</param>
      protected override void OnInnerCommandCompleted(Result commandResult)
      {
         // Only generation results get a dialog and a saved summary; any other result goes
         // straight to the base handler.
         var generationResult = commandResult as GenerationResult;
         if (generationResult != null)
         {
            // Severity starts as Information and stays Information on both paths, since validation
            // results here only lead to an informational summary.
            var severity = TrailSeverity.Information;
            var message = string.Empty;
            var detailedMessage = new StringBuilder();
            var validationResults = generationResult.ValidationResults;
            // With zero validation results, no dialog is shown, message stays empty and the
            // summary falls back to ActionName plus " Completed Successfully", e.g. "Generate
            // Completed Successfully".
            if (validationResults.Count > 0)
            {
               message = ProjectTextResources.GenerationSummary;
               severity = TrailSeverity.Information;
               detailedMessage = ValidationMessageFormatter.GetDetailedMessage(validationResults);
               ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(
                   this.Frame,
                   message,
                   detailedMessage.ToString(),
                   ErrorMessageCaption(),
                   IconResourceKey,
                   MessageBoxButton.OK,
                   MessageBoxImage.Information);
            }

            // With no frame the summary is skipped; the cast to Entity throws if the model is not
            // an Entity.
            Frame?.DomainObjectService.ExecuteCommand(new SaveLastActionSummary
            {
               Severity = severity,
               Key = ((Entity)Model).Key.ToString(),
               Message = !string.IsNullOrEmpty(message) ? message : ActionName + " Completed Successfully",
               DetailedMessage = detailedMessage.ToString(),
               Action = ActionName,
               Target = Model
            });
         }

         // Runs for every result type, after any generation-specific reporting.
         base.OnInnerCommandCompleted(commandResult);
      }

      /// <summary>
      /// Displays fault message.
      /// </summary>
      /// <param name="commandResult">Command result.</param>
      protected override void HandleFault(Result commandResult)
      {
         // GenerationFault contains detailed message; so showing a detailed message.
         if (commandResult.Fault is GenerationFault)
         {
            // A generation fault carries its detail in its message, so that text is shown in full
            // with an error icon before the summary is saved with Error severity.
            ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(
               this.Frame,
               ProjectTextResources.GenerationFailed,
               commandResult.Fault.Message,
               ErrorMessageCaption(),
               IconResourceKey,
               MessageBoxButton.OK,
               MessageBoxImage.Error);

            Frame?.DomainObjectService.ExecuteCommand(new SaveLastActionSummary
            {
               Severity = TrailSeverity.Error,
               Key = ((Entity)Model).Key.ToString(),
               Message = ProjectTextResources.GenerationFailed,
               DetailedMessage = commandResult.Fault.Message,
               Action = ActionName,
               Target = Model
            });
         }
         else if (commandResult.Fault is COMInteropFault)
         {
            // COM interop faults get the same error dialog and summary as generation faults, using
            // their own message.
            var faultInfo = commandResult.Fault as COMInteropFault;
            HandleComInteropFault(faultInfo);
         }
         else
         {
            // Any other fault goes to the base handler with this leaf's caption and the "Project"
            // category.
            base.HandleFault(commandResult, ErrorMessageCaption(), "Project");
         }
      }

      /// <summary>
      /// Handles COM Interop Exceptions thrown by CDO during generation
      /// </summary>
      /// <param name="comInteropFault">Fault containing COM interop exception details</param>
      protected void HandleComInteropFault(COMInteropFault comInteropFault)
      {
         ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(
             this.Frame,
             ProjectTextResources.GenerationFailed,
             comInteropFault.Message,
             ErrorMessageCaption(),
             IconResourceKey,
             MessageBoxButton.OK,
             MessageBoxImage.Error);

         Frame?.DomainObjectService.ExecuteCommand(new SaveLastActionSummary
         {
            Severity = TrailSeverity.Error,
            Key = ((Entity)Model).Key.ToString(),
            Message = ProjectTextResources.GenerationFailed,
            DetailedMessage = comInteropFault.Message,
            Action = ActionName,
            Target = Model
         });
      }

      /// <summary>
      /// Set by Generate; read by ErrorMessageCaption and by every saved summary, so a command
      /// started through Execute alone reuses whatever name was set last.
      /// </summary>
      private string ActionName { get; set; }

      /// <summary>
      /// Gets a value indicating whether to auto assign or not auto assign facets in generation.
      /// </summary>
      public virtual bool AutoAssignFacets
      {
         // Always false here; derived leaves can override it to turn on automatic facet
         // assignment.
         get { return false; }
      }

      /// <summary>
      /// Gets error message caption.
      /// </summary>
      /// <returns>Error message caption.</returns>
      protected override string ErrorMessageCaption()
      {
         // For example, Identifier "Pump1" and ActionName "Generate" give the caption "Pump1:
         // Generate"; a null ActionName leaves the part after the colon empty.
         return string.Format(CultureInfo.CurrentCulture, "{0}: {1}", Identifier, this.ActionName);
      }

      public virtual Result Execute(UserCommand innerCommand)
      {
          // No callback is passed, so completion only reaches OnInnerCommandCompleted.
          return ExecuteCommand(innerCommand, null);
      }

      /// <summary>
      /// Runs the command on the server: its feedback goes to ProcessCommandFeedback, its faults to HandleFault, its
      /// result to the callback and to OnInnerCommandCompleted.
      /// </summary>
      protected Result ExecuteCommand(UserCommand innerCommand, Action<Result> proceedWithResultCallback)
      {
          CommandInvocation invocation = ExecuteServerCommand(innerCommand);
          // Feedback, fault and continuation handlers are all attached before the result is
          // returned to the caller.
          invocation.Subscribe(ProcessCommandFeedback);
          invocation.HandleFaults(HandleFault);
          invocation.ProceedWith(result =>
              {
                  // The caller's callback runs first, then OnInnerCommandCompleted, so callers see
                  // the raw result before dialogs and summaries are produced.
                  proceedWithResultCallback?.Invoke(result);
                  OnInnerCommandCompleted(result);
              });
          return invocation.Result;
      }

      /// <summary>
      /// Generate.
      /// </summary>
      /// <param name="innerCommand">Generation command.</param>
      /// <returns>Result.</returns>
      public virtual Result Generate(UserCommand innerCommand)
      {
         // The name is set before executing so the caption and summaries built during completion
         // or fault handling describe this generation.
         ActionName = ProjectTextResources.Generate;
         return Execute(innerCommand);
      }
   }
}
