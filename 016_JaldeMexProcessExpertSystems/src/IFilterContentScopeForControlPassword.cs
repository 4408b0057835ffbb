/*
 * Server-extension contract giving a system's filtered content keys and updating its station node
 * services with new and old passwords, gated by IsSupported.
 */
using System.Collections.Generic;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;

namespace JaldeMex.ProcessExpert.Systems
{
    public interface IFilterContentScopeForControlPassword : IServerExtension
    {
        bool IsSupported(string entity);

        List<long> FilteredContentList(PeSystem system);

        void UpdateStationNodeService(PeSystem peSystem, string newPassword, string oldPassword);
    }
}
