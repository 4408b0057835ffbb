/*
 * Builds the Create submenu shown on right-click for a graph group or the template explorer.
 * PopulateGroup reads the templatization context from the group's frame and looks up the graphic
 * design of every supported object type. It then groups the designs by their Category attribute,
 * and each category becomes one CreateByCommand child that carries the group and that category's
 * designs.
 */
using System.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.CommonResources.Resources;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    /// <summary>
    /// Defined Command Invoked by JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.NewCommand
    /// </summary>

    [CommandBinding(typeof(GraphGroup), Triggers = CommandTriggers.RightClick, InvokingEnvironment = CommandInvokingEnvironments.Text, DisplayCategory = CommandOrderCatalog.New, DisplayOrder = 10)]
    [CommandBinding(typeof(TemplateExplorer), Triggers = CommandTriggers.RightClick, InvokingEnvironment = CommandInvokingEnvironments.Text, DisplayCategory = CommandOrderCatalog.New, DisplayOrder = 10)]
    public class NewCommand : CommandGroupWithoutFeedback
    {
        /// <summary>
        /// Resolves the group from the bound target: the target itself when it is a GraphGroup,
        /// otherwise the explorer's AggregateViewModel, and any other target type throws on the
        /// cast.
        /// </summary>
        private GraphGroup GraphGroup
        {
            get
            {
                return Target is GraphGroup ? (GraphGroup)Target : ((TemplateExplorer)Target).AggregateViewModel;
            }
        }

        /// <summary>
        /// Initialize method for Create By function
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            DisplayName = TextResources.LabelCreate;
            // Enabled unconditionally, because the children are added by PopulateGroup rather than
            // here.
            IsEnabled = true;
        }

        /// <summary>
        /// PopulateGroup function for dynamic populate on menus on folder
        /// </summary>
        public override void PopulateGroup()
        {
            // The cast requires the frame's ContextInfo to be a TemplatizationContext and throws
            // otherwise.
            var context = (TemplatizationContext)GraphGroup.Frame.ContextInfo;

            // Designs are sorted by CategoryOrder before grouping, and GroupBy keeps
            // first-appearance order. Each category is therefore placed by its lowest
            // CategoryOrder. For example, designs (B,1), (A,2), (B,3) yield category B, then A.
            foreach (var group in context.SupportedObjects.Select(so => context.GetGraphicDesign(so)).ToList().OrderBy(d => d.Attributes["CategoryOrder"]).GroupBy(d => d.Attributes["Category"].ToString()))
            {
                if (!group.Any())
                    continue;

                // The category name becomes the child's caption, and the child receives the list
                // of that category's designs together with the group.
                var cbCommand = new CreateByCommand(GraphGroup, group.ToList()) {DisplayName = group.Key};
                InnerCommands.Add(cbCommand);
            }
        }
    }
}
