using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Queries
{
    /// <summary>
    /// Base none template query.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public abstract class Query : QueryInfo
    {
        /// <summary>
        /// One current query per thread, so queries running at the same time on different threads
        /// do not overwrite each other.
        /// </summary>
        [ThreadStatic]
        private static QueryInfo current;

        /// <summary>
        /// Gets the current query.
        /// </summary>
        public static QueryInfo Current
        {
            get { return current; }
        }

        /// <summary>
        /// Sets the current query to be evaluated.
        /// </summary>
        protected void InitializeCurrent()
        {
            current = this;
        }

        /// <summary>
        /// Executes the query.
        /// </summary>
        /// <returns>Result of the query.</returns>
        public override Result Execute()
        {
            // Execute sets Current and does nothing else; derived queries put their own work in
            // Handle.
            InitializeCurrent();
            return new Result { IsSuccess = true };
        }

        /// <summary>
        /// Handles the query.
        /// </summary>
        public virtual void Handle() { }
    }
}
