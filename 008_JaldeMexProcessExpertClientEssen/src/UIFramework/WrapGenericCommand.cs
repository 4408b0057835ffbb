/*
 * Adapts a UserCommand into a ClientCommand whose Execute ignores its parameter and runs the
 * action supplied at construction.
 */
using System;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    public class WrapGenericCommand : ClientCommand
    {
        private readonly Action action;

        public WrapGenericCommand(UserCommand command, Action action, object ownerViewModel)
            : base(command, ownerViewModel)
        {
            this.action = action;
        }

        public override void Execute(object parameter)
        {
            // The parameter passed to Execute is never used.
            this.action.Invoke();
        }
    }
}
