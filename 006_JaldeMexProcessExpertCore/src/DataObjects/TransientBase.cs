/*
 * Supplies an abstract generic base for transient objects that implements ITransientObject and
 * carries one serialized long, TargetKey.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.ObjectContracts;

namespace JaldeMex.ProcessExpert.Core.DataObjects
{
    [DataContract(Name = "TransientBase_T", Namespace = "JaldeMex.ProcessExpert.Core.DataObjects")]
    public abstract class TransientBase<T> : ITransientObject
        where T : class
    {
        #region IE-ID 1168696: Add TargetKey property to TransientBase in Core
        private long _targetkey;

        /// <summary>
        /// TargetKey is virtual, so subclasses may replace it. The default reads and writes
        /// _targetkey, which is 0 until set.
        /// </summary>
        [DataMember(Name = "TargetKey")]
        public virtual long TargetKey
        {
            get { return _targetkey; }
            set { _targetkey = value; }
        }
        #endregion //IE-ID 1168696
    }
}
