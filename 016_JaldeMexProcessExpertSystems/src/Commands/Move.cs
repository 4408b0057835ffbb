namespace JaldeMex.ProcessExpert.Systems.Commands
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

    /// <summary>
    /// Command to move systems or groups.
    /// </summary>
    /// <typeparam name="T">Must inherit from node.</typeparam>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems.Commands")]
    public class Move<T> : StaticTargetCommand
        where T : Node
    {
        /// <summary>
        /// Gets or sets the list of objects to move.
        /// </summary>
        [DataMember]
        public List<object> SourceList { get; set; }

        /// <summary>
        /// Execution point of move command.
        /// </summary>
        /// <returns>Result indicating result of the command execution.</returns>
        public override Result Execute()
        {
            // Every source item must be a Node; the cast throws when the sequence is enumerated if
            // any item is not.
            Root.Move(((Group)this.Target), this.SourceList.Cast<Node>());
            return new Result { IsSuccess = true };
        }

        /// <summary>
        /// Checks if execute method can be called.
        /// </summary>
        /// <returns>True if command can be executed.</returns>
        public override bool CanExecute()
        {
            // The target must be a Group; the same casts apply as in Execute.
            return Root.CanMove((Group)this.Target, this.SourceList.Cast<Node>());
        }

        /// <summary>
        /// Initialize the commend.
        /// </summary>
        public override void Initialize()
        {
            this.IsEnabled = true;
        }
    }
}
