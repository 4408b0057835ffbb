/*
 * A cachable object that reports whether it is exploded and exposes Explode and Implode.
 * Implementers decide how these calls change IsExploded.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using ICachable = JaldeMex.ProcessExpert.CachingBase.ICachable;

namespace JaldeMex.ProcessExpert.Templatization
{
    [ServiceContract(Name = "IExplodable")]
    public interface IExplodable : ICachable
    {
        [DataMember( Name = "IsExploded" )]
        bool IsExploded { get; }

        void Explode();

        void Implode();
    }
}
