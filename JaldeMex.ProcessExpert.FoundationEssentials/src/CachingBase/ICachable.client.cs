using JaldeMex.ProcessExpert.FoundationEssentials;

namespace JaldeMex.ProcessExpert.CachingBase
{
    public partial interface ICachable
    {
        /// <summary>The object's identity, under which the client's object store keeps it.</summary>
        ObjUid UId { get; }
    }
}
