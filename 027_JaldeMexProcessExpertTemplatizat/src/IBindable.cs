/*
 * A read-only contract for a cachable binding, exposing its direction and a long key.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core.Enums;
using ICachable = JaldeMex.ProcessExpert.CachingBase.ICachable;

namespace JaldeMex.ProcessExpert.Templatization
{
    [ServiceContract(Name = "IBindable")]
    public interface IBindable : ICachable
    {
        [DataMember(Name = "Direction")]
        DirectionType Direction { get; }

        /// <summary>
        /// Unlike Direction, Key has no DataMember attribute.
        /// </summary>
        long Key { get; }
    }
}
