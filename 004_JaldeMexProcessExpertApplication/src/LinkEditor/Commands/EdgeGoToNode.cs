/*
 * Provides the "Go to" submenu on link-editor edges. The group is always enabled, and
 * PopulateGroup fills it with two GoToNode entries. The first entry is flagged IsProducer and the
 * second keeps default settings, so the submenu offers both.
 */
using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.Commands
{
    [CommandBinding(typeof(EdgeViewModel), CommandTriggers.RightClick, CommandInvokingEnvironments.LinkEditor, "LinkEditor", false, DisplayCategory = 1, DisplayOrder = 1)]
    public class EdgeGoToNode : CommandGroup
    {
        public override void Initialize()
        {
            base.Initialize();
            DisplayName = TextResources.GoTo;
        }

        public override bool CanExecute()
        {
            return true;
        }

        public override void PopulateGroup()
        {
            // The order of adding sets the order in the submenu, with the producer entry first.
            InnerCommands.Add(new GoToNode() { IsProducer = true });
            InnerCommands.Add(new GoToNode());
        }
    }
}
