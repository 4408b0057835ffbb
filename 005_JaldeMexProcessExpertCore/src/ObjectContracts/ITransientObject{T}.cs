/*
 * Generic form that pairs TargetKey with RealObject; because T is covariant, an
 * ITransientObject<Derived> can be used where an ITransientObject<Base> is expected.
 */
using JaldeMex.ProcessExpert.Core.Queries;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;

namespace JaldeMex.ProcessExpert.Core.ObjectContracts
{
    public interface ITransientObject<out T> : ITransientObject
    {
        T RealObject { get; }
    }
}
