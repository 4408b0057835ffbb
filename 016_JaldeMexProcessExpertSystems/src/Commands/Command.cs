namespace JaldeMex.ProcessExpert.Systems.Commands
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Core.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

    /// <summary>
    /// Fully implements base command of PE.
    /// </summary>
    /// <typeparam name="T">The return type or the handler method of the comand.</typeparam>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems.Commands")]
    public abstract class Command<T> : Command
        where T : class
    {
        /// <summary>
        /// Method executes the result of the command.
        /// </summary>
        /// <returns>The result of the command.</returns>
        protected override Result ExecuteResult()
        {
            // Handle returns null unless a subclass overrides it, and the result is still marked
            // successful.
            var result = new ResultObject<T>();
            result.Result = this.Handle();
            result.IsSuccess = true;
            return result;
        }

        /// <summary>
        /// Wrapper method around the handler method <see cref="Handle"/>.
        /// </summary>
        /// <returns>The result of the handler method.</returns>
        public virtual T Handle()
        {
            // Default handler for commands that have no return value.
            return null;
        }
    }
}
