using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Queries
{
    /// <summary>
    /// Base template query.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public abstract class Query<T> : Query where T : class
    {
        /// <summary>
        /// Executes the query with a return of an object <see cref="T"/>.
        /// </summary>
        /// <returns>
        /// Success.
        /// </returns>
        public sealed override Result Execute()
        {
            // Current is set before Handle runs, so code called from Handle can read this query
            // through Query.Current.
            InitializeCurrent();
            return new ResultObject<T> { Result = Handle(), IsSuccess = true };
        }

        /// <summary>
        /// Handles the query.
        /// </summary>
        /// <returns>Result object as T.</returns>
        public virtual T Handle()
        {
            // The default result is null; query types that do not override Handle return a
            // successful null result.
            return null;
        }
    }
}
