/*
 * Lazy handle to a persisted object: only TargetKey is a data member, and RealObject opens the
 * object of type T by that key on first read and caches it.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Core.ObjectContracts;

namespace JaldeMex.ProcessExpert.Core.DataObjects
{
    [DataContract(Namespace="JaldeMex.ProcessExpert.Core.DataObjects")]
    public abstract class TransientBase<T> : ITransientObject<T> where T : class
    {
        [DataMember]
        public long TargetKey
        {
            get; set;
        }

        private T realObject;
        public T RealObject
        {
            // A null result is not cached, so the next read calls Open again; changing TargetKey
            // after a load does not reload the object.
            get { return realObject ?? (realObject = (T)SvcExecutionContext.Current.DataProvider.Open(typeof(T), this.TargetKey)); }
        }
    }
}
