/*
 * Opens the taxonomy view for a base template, taken from an editor target or from any target that
 * provides one.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

    /// <summary>
    /// The navigation base template dependency tree command.
    /// </summary>
    public class NavigationBaseTemplateDependencyTreeCommand : Command
    {
        /// <inheritdoc />
        public override void Initialize()
        {
            // The name is set here, while the tooltip text and icon come from the next two lines.
            this.DisplayName = Strings.TaxonomyExplorer;
            this.AdditionalInfo = Strings.MsgxDependencyTree;
            this.IconResourceKey = "IxTwsxDependencyTree";
        }

        /// <inheritdoc />
        protected override void Handle()
        {
            var viewModel = this.Target as BaseTemplateEditorViewModel;
            // An editor target supplies its Aggregate; any other target must implement
            // IBaseTemplateProvider, or the cast throws.
            BaseTemplate template = viewModel != null ? viewModel.Aggregate : ((IBaseTemplateProvider)this.Target).GetTargetBaseTemplate();
            this.Context.Taxonomy(template);
        }
    }
}
