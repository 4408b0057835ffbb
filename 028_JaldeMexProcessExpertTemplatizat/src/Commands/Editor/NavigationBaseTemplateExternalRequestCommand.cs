/*
 * Opens the external references view for a base template. Inside a base template editor it passes
 * the editor's original template together with the target's template, otherwise only the target's
 * template. CanExecute refuses users by role.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

    /// <summary>
    /// The navigation base template external request command.
    /// </summary>
    public class NavigationBaseTemplateExternalRequestCommand : Command
    {
        /// <inheritdoc />
        public override void Initialize()
        {
            this.DisplayName = Strings.ExternalReferences;
            this.AdditionalInfo = Strings.MsgxExternalReferences;
            this.IconResourceKey = "IxTwsxExternalReferences";
        }

        /// <inheritdoc />
        protected override void Handle()
        {
            var viewModel = this.Target as BaseTemplateEditorViewModel;
            // An editor target supplies its Original template here, where the dependency tree
            // command uses Aggregate.
            BaseTemplate template = viewModel != null ? viewModel.Original : ((IBaseTemplateProvider)this.Target).GetTargetBaseTemplate();
            // The editor checked here is the context's active editor, which can differ from the
            // target.
            var editor = this.Context.Editor as BaseTemplateEditorViewModel;
            if (editor != null)
            {
                this.Context.ExternalReferences(editor.Original, template);
            }
            else
            {
                this.Context.ExternalReferences(template);    
            }
        }

        /// <summary>
        /// Can execute
        /// </summary>
        /// <returns>Returns if the access is allowed or not</returns>
        public override bool CanExecute()
        {
            // Role names are compared as exact strings against the user's role collection.
            const string RoleTemplateDesigner = "ESX HDCS Template Designer";
            const string RoleEngineer = "ESX HDCS Engineer";

            var user = ClientContext.Instance.Host.LogonService.LoggedInUser;

            // Check if the user can open the view
            if (user.Roles.Contains(RoleTemplateDesigner) && !user.Roles.Contains(RoleEngineer))
            {
                // Access is refused only to users who hold the designer role without the engineer
                // role; holding both, or neither, allows it.
                return false;
            }
           
            return true;
        }
    }
}
