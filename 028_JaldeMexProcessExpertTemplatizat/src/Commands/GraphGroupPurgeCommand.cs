/*
 * Adds a desktop purge action to graph groups that passes the group's model to the explorer
 * context's Purge. The same localized text serves as both display name and additional info.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using TemplatizationResources = JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    [CommandBinding(typeof(GraphGroup), CommandTriggers.Click, CommandInvokingEnvironments.Desktop, DisplayOrder = 20, DisplayCategory = 88)]
    public class GraphGroupPurgeCommand : ExplorerCommand
    {
        public override void Initialize()
        {
            DisplayName = AdditionalInfo = TemplatizationResources.Strings.LxPurge;
        }

        protected override void Handle()
        {
            Context.Purge(((GraphGroup)Target).Model);
        }
    }
}
