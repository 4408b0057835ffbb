using System.Collections.Generic;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Services
{
    /// <summary>
    /// The server's object store as a client reads it past its own cache: the objects of the keys
    /// asked, as the server holds them now.
    /// </summary>
    [ServiceContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.Services")]
    [ServiceKnownType("GetKnownTypes", typeof(KnownTypesProvider))]
    public interface IObjectStoreService
    {
        [OperationContract]
        object GetUncachedObjects(List<ObjUid> keys);
    }
}
