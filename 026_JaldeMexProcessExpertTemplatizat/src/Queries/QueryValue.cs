using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Queries
{
    /// <summary>
    /// Base query value.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public abstract class QueryValue<T> : QueryInfo where T : struct
    {
        /// <summary>
        /// Executes the query with a return of a value <see cref="T"/>.
        /// </summary>
        public sealed override Result Execute()
        {
            // Unlike Query<T>, this does not set Query.Current, so a value query is never visible
            // through it.
            return new ResultValue<T> { Result = Handle(), IsSuccess = true };
        }

        /// <summary>
        /// Handles the query.
        /// </summary>
        /// <returns>Result of type of value <see cref="T"/>.</returns>
        public virtual T Handle()
        {
            // Without an override the result is default(T), for example false for bool.
            return default(T);
        }
    }
}
