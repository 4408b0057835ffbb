/*
 * Shared base for the delete and remove actions on list base-template references, switched by
 * IsRemove. Initialize picks the caption and builds either a DeleteReferences or a
 * RemoveReferences command over the models of the selected references, against the context's
 * aggregate. Visibility and enablement read that inner command. Handle asks for a yes/no
 * confirmation, generic for several targets and detailed for one, before executing it.
 * GetUserConfirmation is virtual so derived commands can replace the prompt.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Converters;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    using Resources = JaldeMex.ProcessExpert.CommonResources.Resources;
    /// <summary>
    /// Defined Command Invoked by JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.ListBaseTemplateSelectionDelete
    /// </summary>
    public abstract class ListBaseTemplateSelectionDeleteBase : MultiServerCommand
    {
        /// <summary>
        /// Initialize reads this flag, so a derived class must set it before Initialize runs. False
        /// selects delete and true selects remove.
        /// </summary>
        protected bool IsRemove
        {
            get;
            set;
        }

        /// <summary>
        /// Initialize method for Selection Delete function
        /// </summary>
        public override void Initialize()
        {
            DisplayName = IsRemove
                ? Strings.LxRemove
                : Resources.TextResources.ActionDelete;

            IconResourceKey = "IxDelete";

            // Targets that are not ListBaseTemplate are filtered out, so only reference models
            // reach the inner command's Targets.
            var references = AllTargets.OfType<ListBaseTemplate>().Select(reference => (object)reference.Model).ToList();

            Templatization.Commands.Command refCommand;
            if (!IsRemove)
            {
                refCommand = new Templatization.Commands.DeleteReferences
                {
                    Aggregate = (JaldeMex.ProcessExpert.Data.Entity)Context.Aggregate,
                    Targets = references
                };
            }
            else
            {
                refCommand = new Templatization.Commands.RemoveReferences
                {
                    Aggregate = (JaldeMex.ProcessExpert.Data.Entity)Context.Aggregate,
                    Targets = references
                };
            }
            InnerCommand = refCommand;

        }

        protected override bool IsVisibleCommand()
        {
            // Equivalent to IsEnabled or IsUsed. For example, a disabled command whose references
            // report IsUsed is still shown, but CanExecute keeps it from running.
            return InnerCommand.IsEnabled || (!InnerCommand.IsEnabled && ((Templatization.Commands.DeleteReferences)InnerCommand).IsUsed);
        }

        public override bool CanExecute()
        {
            return InnerCommand.IsEnabled;
        }

        /// <summary>
        /// Confirmation window for delete confirmation
        /// </summary>
        /// <param name="confirmationMessage"></param>
        /// <param name="detail"></param>
        /// <returns></returns>
        protected virtual bool GetUserConfirmation(string confirmationMessage, object detail)
        {
            // The dialog header uses the delete caption in both modes. No is the default button,
            // and only Yes returns true.
            return Context.ShowMessageBlockingAll(confirmationMessage,
                new MessageDialog
                {
                    CommandHeader = Resources.TextResources.ActionDelete,
                    AssociatedTargets = AllTargets.OfType<IViewModel>().Select(v => (object)v.Model).ToList()
                },
                MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No, detail) == MessageBoxResult.Yes;
        }

        protected override void Handle()
        {
            var reference = (ListBaseTemplate)AllTargets[0];

            // For a single target, the wording names a reference when removing and a template when
            // deleting. Several targets get the generic message.
            string confirmationMessage = AllTargets.Count > 1
                ? Resources.TextResources.DeleteMultipleItem
                : string.Format(CultureInfo.CurrentCulture, Resources.TextResources.DeleteConfirmationMessage, IsRemove ? Strings.LxThisReference : Strings.ThisTemplate);

            // For a single target, the detail lines come from the reference's base template, and
            // the icon key comes from that template's graphic design. Several targets show no
            // detail.
            var detail = AllTargets.Count > 1
                ? null
                : new MessageBoxDetail((List<string>)ModelToDetailConverter.Instance.Convert(reference.BaseTemplate, null, null, null),
                Context.GetGraphicDesign(reference.BaseTemplate).GraphicResourceKey, Context.ViewFrame);
            if (GetUserConfirmation(confirmationMessage, detail))
            {
                // Runs only on an explicit Yes. Any other answer leaves the references untouched.
                Context.Execute(InnerCommand);
            }
        }
    }
}
