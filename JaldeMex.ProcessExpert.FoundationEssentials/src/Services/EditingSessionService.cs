using System;
using System.ServiceModel;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Services
{
    /// <summary>
    /// A client's editing session (in-memory long edition) on a system: the commands sent with its
    /// id change the system only in the session until it is committed; a rollback drops them.
    /// </summary>
    [ServiceContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.Services")]
    public interface IEditingSessionService
    {
        /// <summary>Opens a session on the system; its id goes with the commands of the session.</summary>
        [OperationContract]
        [FaultContract(typeof(ServerInternalFault))]
        Guid InitInMemoryLongEdition(string system);

        /// <summary>Writes the session's changes and closes it.</summary>
        [OperationContract]
        [FaultContract(typeof(ServerInternalFault))]
        void CommitInMemoryLongEdition(string system, string domain, Guid editingSessionId, Guid frameId);

        /// <summary>Writes the session's changes and keeps it open.</summary>
        [OperationContract]
        [FaultContract(typeof(ServerInternalFault))]
        void SaveAndContinueInMemoryLongEdition(string system, string domain, Guid editingSessionId, Guid frameId);

        /// <summary>Drops the session's changes and closes it.</summary>
        [OperationContract]
        [FaultContract(typeof(ServerInternalFault))]
        void RollbackInMemoryLongEdition(string system, Guid editingSessionId);
    }
}
