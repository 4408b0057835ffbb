/*
 * Opens the template creation wizard for a graph group. Execute asks for confirmation when a
 * wizard frame is already recorded or open, then runs an offline password check command. Its
 * callback, OnPasswordValidated, decides whether ShowTemplateWizard opens the frame. The folder
 * reaches the callback as its first argument, and ShowTemplateWizard stores the new frame id in
 * the explorer so later runs treat a wizard as open.
 */
using System;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using Strings = JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base.Strings;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    [CommandBinding(typeof(GraphGroup), CommandTriggers.Click, CommandInvokingEnvironments.Desktop, DisplayOrder = 0, DisplayCategory=50)]
    public class OpenTemplateWizardCommand : Command
    {
        public override Boolean CanExecute()
        {
            return true;
        }

        public override Result Execute()
        {
            var folder = Target as GraphGroup;
            if (folder != null)
            {
                var parentFrame = folder.Frame;
                var userConfirmation = true;
                // A recorded wizard frame id, or any frame in any workspace hosting a
                // TemplateWizardViewModel, counts as an open wizard. The prompt defaults to No, so
                // only an explicit Yes continues.
                if (TemplatizationContext.Explorer.WizardFrameId != Guid.Empty || IsWizardOpen(parentFrame))
                {
                    userConfirmation =
                    (ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(parentFrame, Strings.ConfirmOpenTemplateWizard,
                                 Strings.OpenTemplateWizard,
                                 "Library", MessageBoxButton.YesNo, MessageBoxImage.Question,
                                 MessageBoxResult.No) == MessageBoxResult.Yes);
                }

                if (userConfirmation)
                {
                    ValidateOfflinePassword(OnPasswordValidated,folder);
                }
            }


            // Success is returned even when the user declined or the target was not a GraphGroup.
            return new Result { IsSuccess = true };
        }

        private void ShowTemplateWizard(GraphGroup folder)
        {
            var parentFrame = folder.Frame;
            
            // The factory lambda captures the folder, so the wizard view model is created with it
            // as TargetFolder.
            var parameters = new FrameCreationParameters(
            "Global",
            "Templatization",
            parentFrame.InternalName,
            typeof(TemplateWizardViewModel),
            null,
            () => { return new TemplateWizardViewModel { TargetFolder = folder }; });

            var childFrame = parentFrame.Owner.OpenFrame(parameters);

            childFrame.IconResourceKey = "Library";
            childFrame.ViewTitle = "Template Creation Wizard";
            childFrame.TitleToolTip = "Template Creation Wizard";
            childFrame.LoadData();
            // This id is recorded so the next Execute asks for confirmation before opening another
            // wizard.
            TemplatizationContext.Explorer.WizardFrameId = childFrame.FrameId;
        }

        private void ValidateOfflinePassword(Action<CommandInvocation, object[]> callback, GraphGroup folder)
        {
            this.Context.Execute(new CanVerifyTemplateOfflinePassword(), callback, folder);
        }
        private void OnPasswordValidated(CommandInvocation invocation, object[] e)
        {
            var resultCanVerifyOfflinePassword = invocation.Result as ResultObject<object>;
            var folder = (GraphGroup)e[0];
            var continueOpen = false;
            // When the check result says a password can be verified, the user must confirm it and
            // get OK; otherwise the wizard opens without a prompt. Convert.ToBoolean yields false
            // for a null result.
            if (Convert.ToBoolean(resultCanVerifyOfflinePassword.Result))
            {
                var result =Helper.VerifyTemplateOfflineSecurityPassword(folder.Model,folder.Frame,"Global Templates");

                if (result == MessageBoxResult.OK)
                {
                    continueOpen = true;
                }
            }
            else
            {
                continueOpen = true;
            }

            if (continueOpen)
            {
                ShowTemplateWizard(folder);
            }
        }

        private bool IsWizardOpen(IViewFrame frame)
        {
            return
            ClientContext.Instance.Host.UiManager.AllWorkspaces().SelectMany(ws => ws.WorkAreaGroups).SelectMany(g => g.WorkAreas).SelectMany(a => a.Frames)
                    .Any(f => f.Content is TemplateWizardViewModel);
        }

        public override void Initialize()
        {
            DisplayName = AdditionalInfo = Strings.OpenTemplateWizard;
        }
    }
}
