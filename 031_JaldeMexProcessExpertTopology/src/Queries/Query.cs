using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    /// <summary>
    /// Base query that keeps track of the query currently executed on this thread.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public abstract class Query : QueryInfo
    {
        /// <summary>
        /// One value per thread, so queries running on different threads do not overwrite each
        /// other.
        /// </summary>
        [ThreadStatic]
        private static QueryInfo current;

        /// <summary>
        /// The last query that started executing on the calling thread, or null if none has run on
        /// it yet.
        /// </summary>
        public static QueryInfo Current
        {
            get
            {
                return current;
            }
        }

        /// <summary>
        /// Derived types that override Execute must call this first for Current to point at them.
        /// </summary>
        protected void InitializeCurrent()
        {
            current = this;
        }

        /// <summary>
        /// Execute
        /// </summary>
        /// <returns></returns>
        public override Result Execute()
        {
            InitializeCurrent();
            return new Result { IsSuccess = true };
        }
        
        /// <summary>
        /// Handle
        /// </summary>
        public virtual void Handle()
        {
            //This function will be implemented by clients
        }
    }

    /// <summary>
    /// Clients will inherit this class and define Handle method, whose return type 
    /// will be stored in Result object and sent to client.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public abstract class Query<T> : Query where T : class
    {
        /// <summary>
        /// Execute
        /// </summary>
        /// <returns></returns>
        public sealed override Result Execute()
        {
            // Current is set before Handle runs, so code called from Handle can read it.
            InitializeCurrent();
            return new ResultObject<T> { Result = Handle(), IsSuccess = true };
        }

        /// <summary>
        /// Handle
        /// </summary>
        /// <returns></returns>
        public new virtual T Handle()
        {
            // A subclass that does not override Handle returns null here.
            return default(T);
        }
    }
}
