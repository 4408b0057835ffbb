using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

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
        [FaultContract(typeof(FaultContracts.ServerInternalFault))]
        [DataContractFormat, TypeNameResolverBehavior]
        object GetUncachedObjects(List<ObjUid> keys);
    }

    /// <summary>
    /// Answers the objects of the uids asked as the caller's system holds them now, read in a
    /// transaction that is rolled back; the caller is read and checked as the command service does.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false, IncludeExceptionDetailInFaults = false)]
    public class ObjectStoreService : IObjectStoreService
    {
        [DataContractFormat]
        public object GetUncachedObjects(List<ObjUid> keys)
        {
            var objects = new List<object>();
            return CommandService.Fault(() =>
            {
                ContextInfo info = CommandService.CallerInfo();
                ServiceHub.Instance.Run(info.System ?? string.Empty, info, context =>
                {
                    objects.AddRange(keys.Select(k => context.DataProvider.Open(k.Type, k.Id)).Where(o => o != null));
                    return false;
                });
                return null;
            }, r => objects);
        }
    }
}
