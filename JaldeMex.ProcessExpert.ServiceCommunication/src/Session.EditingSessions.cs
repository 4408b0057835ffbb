using System;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.ServiceCommunication
{
    /// <summary>
    /// The session's editing sessions on the server (IEditingSessionService) and the frames that
    /// share one view frame session.
    /// </summary>
    public partial class CommunicationSession
    {
        public Guid InitInMemoryLongEdition(string system)
        {
            return this.owner.GetService<IEditingSessionService>(system, null, Guid.Empty).InitInMemoryLongEdition(system);
        }

        public void CommitInMemoryLongEdition(string system, string domain, Guid editingSessionId, Guid frameId)
        {
            this.owner.GetService<IEditingSessionService>(system, domain, editingSessionId).CommitInMemoryLongEdition(system, domain, editingSessionId, frameId);
        }

        public void SaveAndContinueInMemoryLongEdition(string system, string domain, Guid editingSessionId, Guid frameId)
        {
            this.owner.GetService<IEditingSessionService>(system, domain, editingSessionId).SaveAndContinueInMemoryLongEdition(system, domain, editingSessionId, frameId);
        }

        public void RollbackInMemoryLongEdition(string system, Guid editingSessionId)
        {
            this.owner.GetService<IEditingSessionService>(system, null, editingSessionId).RollbackInMemoryLongEdition(system, editingSessionId);
        }

        /// <summary>
        /// Drops a frame that shares its view frame session with others: the session stays
        /// registered while any other frame of its system is open.
        /// </summary>
        public void UnregisterMulitViewFrameSession(Guid frameId)
        {
            this.UnregisterViewFrameSession(frameId);
        }
    }
}
