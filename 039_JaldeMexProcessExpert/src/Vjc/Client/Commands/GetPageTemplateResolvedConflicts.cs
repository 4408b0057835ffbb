namespace JaldeMex.ProcessExpert.Vjc.Client.Commands
{
   using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
   using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
   using JaldeMex.ProcessExpert.Project;
   using JaldeMex.ProcessExpert.Project.Feedback;
   using System;
   using System.Collections.Generic;
   using System.Globalization;
   using System.Windows;
   using FoundationEssentials.Commands;
   using ProjectWorkArea.Explorer;
   using JaldeMex.ProcessExpert.Vjc.Client.Source.Views;
   using JaldeMex.ProcessExpert.Project.Source.Feedback;


   /// <summary>
   /// A command that gets the resolution of import conflicts taking care of duplicated page templates.
   /// </summary>
   [CommandBinding(typeof(ProjectRootViewModel), CommandTriggers.Internal, CommandInvokingEnvironments.ExplorerContextMenu, "ProjectExplorer", requireWrite: false, DisplayCategory = 1, DisplayOrder = 3)]
   public class GetPageTemplateResolvedConflicts : StaticTargetCommand
   {
      /// <summary>
      /// Determines if the command can be executed against the given input.
      /// </summary>
      /// <returns>True if the command can be executed, false otherwise.</returns>
      public override bool CanExecute()
      {
         return true;
      }

      /// <summary>
      /// Called by the client to perform the command.
      /// </summary>
      /// <returns>The result of the command which can be success or failure. You should set the appropriate properties of the result depending on what the command did.</returns>
      public override Result Execute()
      {
         // The result is success whatever the user chooses; cancellation travels in the feedback
         // reply instead.
         Result result = new Result();
         result.IsSuccess = true;

         // The dialog must be created and shown on the UI thread; Invoke waits until the reply has
         // been posted.
         Application.Current.Dispatcher.Invoke(() =>
         {
            new PageTemplateConflictDialogView();
            var root = (ProjectRootViewModel)this.Target;
            // The as cast gives null for any other request type, and the next line then throws.
            var feedbackRequest = root.FeedbackRequest as ImportConflictPageTemplateFeedbackRequest;
            var requestContext = new FeedbackRequestContext(root.Frame, feedbackRequest.RequestGuid);
            var viewModel = new PageTemplateConflictViewModel(requestContext, feedbackRequest.ImportConflictObjectInfo);
            var resultWindow = new PageTemplateConflictDialogView() { DataContext = viewModel, Title = string.Format(CultureInfo.CurrentUICulture, "{0}: {1}", root.Identifier, CommonResources.Resources.TextResources.PageTemplateConflicts), AllowDrop = false, TitleIconVisibility = Visibility.Visible };
            // Blocks all windows until the user closes the dialog, so Confirmation is final
            // afterwards.
            ClientContext.Instance.Host.MessageService.ShowDialogBlockingAll(root.Frame, resultWindow);
            var reply = new ImportConflictPageTemplateFeedbackReply();
            // The list is always set, so a cancelled dialog sends an empty list, not null.
            reply.ImportableObjectInfo = new List<PageTemplateConflict>();
            // Conflict choices are sent only when the user confirmed; otherwise only Confirmed =
            // false goes back.
            if (viewModel.Confirmation)
            {
               foreach (var conflict in viewModel.ConflictItems)
               {
                  // Each row is copied into a PageTemplateConflict carrying the identifier,
                  // description and chosen action.
                  PageTemplateConflict modifiedConflict = new PageTemplateConflict()
                  {
                     Description = conflict.PageTemplateDescription,
                     Identifier = conflict.PageTemplateIdentifier,
                     Action = conflict.SelectedAction
                  };
                  reply.ImportableObjectInfo.Add(modifiedConflict);
               }
            }
            reply.Confirmed = viewModel.Confirmation;
            // Posting the reply answers the pending request identified by the RequestGuid used in
            // the context.
            root.Frame.DomainObjectService.PostFeedback(reply);
         });

         return result;
      }

      public override void Initialize()
      {
         // Internal trigger only, so a fixed name is used instead of a localized resource.
         this.DisplayName = "GetPageTemplateResolvedConflicts";
      }
   }
}
