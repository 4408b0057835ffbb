using JaldeMex.ProcessExpert.Core.Feedbacks;
using JaldeMex.ProcessExpert.Core.Helper;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.ClientEssentials.EnvTasks.ViewModels;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using RelayCommand = JaldeMex.ProcessExpert.Utilities.MVVM.RelayCommand;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientData;
using JaldeMex.ProcessExpert.FoundationEssentials.Contextualhelp;
using System.Runtime.CompilerServices;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels
{
   /// <summary>
   /// Dialog that collects safety passwords for each entity and posts them back to the server as a
   /// feedback reply.
   /// </summary>
   public class VerifyMultiplePasswordViewModel : FeedbackRequestHandlerDialog, IContextualHelpProvider
   {
      bool canExecutePassword;

      /// <summary>
      /// Gets or sets the view frame session
      /// </summary>
      public ViewFrameSession FrameSession { get; set; }

      /// <summary>
      /// Gets or sets the feedback
      /// </summary>
      public GetSafetyPasswordsFeedback ServerFeedback { get; set; }

      /// <summary>
      /// Gets or sets whether it is a retry
      /// </summary>
      public bool IsRetry { get; set; }

      /// <summary>
      /// Gets or sets whether the requestor is a project
      /// </summary>
      public bool IsFromProject { get; set; }

      /// <summary>
      /// Gets or sets the CanExecutePassword property
      /// </summary>
      [RaisePropertyChanged]
      public bool CanExecutePassword
      {
         get
         {
            return this.canExecutePassword;
         }
         set
         {
            if (this.canExecutePassword != value)
            {
               this.canExecutePassword = value;
               this.RaiseViewModelPropertyChanged("CanExecutePassword");
            }
         }
      }

      /// <summary>
      /// Initializes a new instance of the VerifyMultiplePasswordViewModel class.
      /// </summary>
      /// <param name="model">The domain object parameter</param>
      /// <param name="feedbackRequestContext">The feedback request context</param>
      public VerifyMultiplePasswordViewModel(object model, FeedbackRequestContext feedbackRequestContext) : base(model, feedbackRequestContext)
      {
         this.CanExecutePassword = true;
      }

      /// <summary>
      /// Gets or sets the EntityPasswordInfoList
      /// </summary>
      public List<EntityPasswordInfo> EntityPasswordInfoList { get; set; }

      /// <summary>
      /// Gets the localized safety password message
      /// </summary>
      public string SafetyPasswordMessage
      {
         get
         {
            var message = TextResources.ValidatePasswordsMessageForTopologyExplorer;
            // The message depends on the server feedback, not the IsFromProject property of this
            // view model.
            if (this.ServerFeedback.IsFromProject)
            {
               message = TextResources.ValidatePasswordsMessageForProjectExplorer;
            }

            return message;
         }
      }

      /// <summary>
      /// Gets the localized safety retry password message
      /// </summary>
      public string SafetyRetryPasswordMessage
      {
         get
         {
            var message = TextResources.ValidatePasswordsRetryMessageForTopologyExplorer;
            if (this.ServerFeedback.IsFromProject)
            {
               message = TextResources.ValidatePasswordsRetryMessageForProjectExplorer;
            }

            return message;
         }
      }

      RelayCommand verifyPasswordsCommand;

      /// <summary>
      /// Gets the command to verify the passwords
      /// </summary>
      public RelayCommand VerifyPasswordsCommand
      {
         get
         {
            this.verifyPasswordsCommand = this.verifyPasswordsCommand ?? new RelayCommand(ValidatePassword);

            return this.verifyPasswordsCommand;
         }
      }

      /// <summary>
      /// To validate the password
      /// </summary>
      protected void ValidatePassword()
      {
         // Blank or whitespace passwords become null before validation and before they are sent.
         this.EntityPasswordInfoList.ForEach(x =>
         {
            if (string.IsNullOrWhiteSpace(x.Password))
               x.Password = null;
         });
         // Nothing is posted and the dialog stays open until every entry reports a valid password.
         if (this.EntityPasswordInfoList.TrueForAll(x => x.IsPasswordValid == true))
         {
            List<SafetyPasswordInfo> infoList = new List<SafetyPasswordInfo>();
            foreach (var x in this.EntityPasswordInfoList)
            {
               infoList.Add(new SafetyPasswordInfo()
               {
                  EntityIdentifier = x.Identifier,
                  EntityPassword = x.Password
               });
            }
            // The request guid ties the reply to the server feedback that asked for the passwords.
            var reply = new GetSafetyPasswordsFeedbackReply()
            {
               RequestGuid = this.ServerFeedback.RequestGuid,
               SafetyProjectPasswordInfos = infoList
            };
            
            this.FrameSession.DomainObjectService.PostFeedback(reply);
            Close = true;
         }
      }


      private RelayCommand closeRelayCommand;

      /// <summary>
      /// Gets a relay command to handle the closing of the dialog
      /// </summary>
      public RelayCommand CloseRelayCommand
      {
         get
         {
            this.closeRelayCommand = this.closeRelayCommand ?? new RelayCommand(CloseRelayCommandAction);

            return this.closeRelayCommand;
         }
      }

      /// <summary>
      /// Gets a new relay command that closes the dialog
      /// </summary>
      public RelayCommand CancelRelayCommand
      {
         get
         {
            // Only closes the dialog; unlike the close command, it posts no cancel reply to the
            // server.
            return new RelayCommand(() =>
            {
               Close = true;
            });
         }
      }

      /// <summary>
      /// The command to be executed when the close command is executed
      /// </summary>
      private void CloseRelayCommandAction()
      {
         // Tells the server the password request was cancelled; this does not set Close itself.
         var reply = new GetSafetyPasswordsFeedbackReply()
         {
            RequestGuid = this.ServerFeedback.RequestGuid,
            IsCancel = true
         };

         this.FrameSession.DomainObjectService.PostFeedback(reply);
      }

      public virtual HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
      {
         // Help topic depends on whether the request came from a project or a controller import.
         if (this.ServerFeedback.IsFromProject)
            return new HelpContext("PE.M580SafetyProjectImportVerifySafetyPassword");

         return new HelpContext("TE.M580SafetyControllerImportVerifySafetyPassword");
      }

      public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
      {
         return true;
      }
   }
}
