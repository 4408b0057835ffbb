using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.Templatization.Queries
{
    /// <summary>
    /// Evaluates whether each of the given commands can be executed.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetCommandInfoState : Query<List<bool>>
    {
        /// <summary>
        /// Commands to evaluate.
        /// </summary>
        [DataMember]
        public List<CommandInfo> CommandInfos { get; internal set; }

        /// <summary>
        /// Creates the query with an empty list of commands.
        /// </summary>
        public GetCommandInfoState()
        {
            // Starts empty so that Handle never meets a null list when none were added.
            CommandInfos = new List<CommandInfo>();
        }

        /// <summary>
        /// Evaluates the commands.
        /// </summary>
        /// <returns>For each command, true if it can be executed.</returns>
        public override List<bool> Handle()
        {
            // Results follow the order of CommandInfos, one flag per command.
            return CommandInfos.Select(c => c.CanExecute()).ToList();
        }
    }
}
