using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Commands
{
    /// <summary>
    /// A lookup of the commands bound to a keyboard gesture.
    /// </summary>
    public class KeyInputCommandContext : CommandContext
    {
        public KeyInputGesture Hotkey { get; set; }
    }

    /// <summary>
    /// A user command made of inner commands (a sub-menu).
    /// </summary>
    public abstract class AggregateUserCommand : UserCommand
    {
        private readonly List<UserCommand> innerCommands = new List<UserCommand>();

        public List<UserCommand> InnerCommands
        {
            get { return this.innerCommands; }
        }
    }

    /// <summary>
    /// A command that offers a group of commands, which it fills in PopulateGroup.
    /// </summary>
    public abstract class CommandGroup : AggregateUserCommand
    {
        protected CommandGroup()
        {
            this.Explode = true;
        }

        /// <summary>
        /// Whether the group is replaced by its inner commands (true) or offers them as a sub-menu.
        /// </summary>
        public bool Explode { get; set; }

        /// <summary>
        /// The commands in the list, each exploding group replaced by its (filled) inner commands, recursively.
        /// </summary>
        public static IEnumerable<CommandInfo> ExplodeCommandGroups(IEnumerable<CommandInfo> commands)
        {
            foreach (var command in commands)
            {
                var group = command as CommandGroup;
                if (group == null || !group.Explode)
                {
                    yield return command;
                    continue;
                }

                if (group.InnerCommands.Count == 0)
                {
                    group.PopulateInnerCommands();
                }

                foreach (var inner in ExplodeCommandGroups(group.InnerCommands.Cast<CommandInfo>().ToList()))
                {
                    yield return inner;
                }
            }
        }

        /// <summary>
        /// Fills InnerCommands.
        /// </summary>
        public virtual void PopulateGroup()
        {
        }

        public virtual void PopulateInnerCommands()
        {
            this.PopulateGroup();
        }

        /// <summary>
        /// A group runs nothing itself: its inner commands are run.
        /// </summary>
        public override Result Execute()
        {
            return new Result { IsSuccess = true };
        }
    }

    /// <summary>
    /// A user command run on several selected targets through its inner commands.
    /// </summary>
    public abstract class MultiselectionCommand : AggregateUserCommand
    {
    }
}
