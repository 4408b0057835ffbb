using System.Runtime.Serialization;
using System.Xml.Serialization;
using JaldeMex.ProcessExpert.Topology.Interface;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    /// <summary>
    /// KnownType lets GetCatalog pass where this generic base is declared.
    /// </summary>
    [KnownType(typeof(GetCatalog))]
	public abstract partial class Query<T> {}

}
