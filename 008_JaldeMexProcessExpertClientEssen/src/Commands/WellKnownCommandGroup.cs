/*
 * A command group whose members mirror the children of its wrapped command. Each assignment to
 * InnerCommand clears the group and copies in the wrapped command's InnerCommands. The group is
 * left empty when the wrapped command is not a CommandGroup.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.ClientEssentials.Commands
{
    public abstract class WellKnownCommandGroup : CommandGroup, IWellKnownCommandHolder
    {
        #region Fields

        private UserCommand innerCommand;

        #endregion

        public override void PopulateGroup()
        {
            InnerCommands.Clear();

            var commandGroup = this.InnerCommand as CommandGroup;
            if( commandGroup != null )
            {
                // The items are added to this group's own list, so later changes to the wrapped
                // group's list are not reflected until PopulateGroup runs again.
                foreach( var innerCommand in commandGroup.InnerCommands )
                {
                    InnerCommands.Add( innerCommand );
                }
            }
        }

        #region Public Properties

        public UserCommand InnerCommand
        {
            get
            {
                return this.innerCommand;
            }

            set
            {
                this.innerCommand = value;
                PopulateGroup();
            }
        }

        #endregion
    }
}
