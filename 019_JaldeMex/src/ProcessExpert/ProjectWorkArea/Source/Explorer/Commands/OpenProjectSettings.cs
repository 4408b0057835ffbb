/*
 * A command whose display name becomes Settings once Initialize runs. It can always execute, and
 * Execute returns a successful Result without doing anything else.
 */
using System.Windows;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Source.Explorer.Commands
{
    public class OpenProjectSettings : StaticTargetCommand
    {
        public override bool CanExecute()
        {
            return true;
        }

        public override Result Execute()
        {
            return new Result { IsSuccess = true };
        }

        public override void Initialize()
        {
            DisplayName = "Settings";
        }
    }
}
