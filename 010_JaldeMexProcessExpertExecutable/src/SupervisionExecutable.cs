/*
 * Supplies the supervision behaviour of the communication-mapping hooks on Executable. Both
 * overrides first lock the topology root that owns the info's server. They then look for an
 * IoDeviceCommunicationMapping of this executable by client and server. Create either builds and
 * adds a new mapping and registers usages, or fills in a secondary server on a mapping that has
 * none. Update overwrites the unit id, the secondary server and the target addresses in place.
 * Only infos of type IoDeviceCommunicationMappingInfo produce or change mappings.
 */
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data.Attribute;

namespace JaldeMex.ProcessExpert.Executable
{
    /// <summary>
    /// Supervision Executable
    /// </summary>
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable")]
    public abstract class SupervisionExecutable : Executable
    {
        /// <summary>
        /// Creates the communication mapping
        /// </summary>
        /// <param name="info">The information.</param>
        /// <returns>The <see cref="CommunicationMapping"/>.</returns>
        protected override CommunicationMapping CreateCommunicationMapping(Topology.Transient.CommunicationMappingInfo info)
        {
            // The info's server must be a ServerResource, or the cast throws; its parent's root
            // entity is the topology that gets locked and, on creation, marked as used.
            var topo = ((Topology.ServerResource)info.Server).Parent.RootEntity;
            topo.LockForModification(topo.Identifier, "Communication Mapping", true);
            var ioDeviceCommunicationInfo = info as Topology.Transient.IoDeviceCommunicationMappingInfo;
            // A mapping matches when its client equals the info's client and its server equals
            // either the info's primary or secondary server. For example, a stored mapping with
            // Server B matches an info with Server A and SecondaryServer B.
            var executableMapping = ioDeviceCommunicationInfo == null ? null : this.CommunicationMappings.OfType<IoDeviceCommunicationMapping>().FirstOrDefault(m => m.Client == ioDeviceCommunicationInfo.Client && (m.Server == ioDeviceCommunicationInfo.Server || m.Server == ioDeviceCommunicationInfo.SecondaryServer));
            // A failed cast leaves ioDeviceCommunicationInfo null; the lookup above is then
            // skipped, so no existing mapping matches such an info.
            if (executableMapping == null)
            {
                // With no match and an info of another type, nothing is built and null is
                // returned, yet the usage registrations below still run.
                if (ioDeviceCommunicationInfo != null)
                {
                    executableMapping = new IoDeviceCommunicationMapping
                    {
                        Client = ioDeviceCommunicationInfo.Client,
                        Server = ioDeviceCommunicationInfo.Server,
                        SecondaryServer = ioDeviceCommunicationInfo.SecondaryServer,
                        UnitId = ioDeviceCommunicationInfo.UnitId,
                    };

                    // The target address and its handler are copied only for a non-blank address,
                    // and the handler, if present, records this executable as a user.
                    if (!string.IsNullOrWhiteSpace(ioDeviceCommunicationInfo.TargetAddress))
                    {
                        executableMapping.TargetAddress = ioDeviceCommunicationInfo.TargetAddress;
                        executableMapping.TargetServiceHandler = ioDeviceCommunicationInfo.TargetServiceHandler;
                        ioDeviceCommunicationInfo.TargetServiceHandler?.RegisterUsage(this, "Communication Mapping");
                    }

                    // A B address is kept only when the new mapping also has a secondary server.
                    if (!string.IsNullOrWhiteSpace(ioDeviceCommunicationInfo.TargetAddressB) && executableMapping.SecondaryServer is object)
                    {
                        executableMapping.TargetAddressB = ioDeviceCommunicationInfo.TargetAddressB;
                        executableMapping.TargetSecondaryServiceHandler = ioDeviceCommunicationInfo.TargetSecondaryServiceHandler;
                        ioDeviceCommunicationInfo.TargetSecondaryServiceHandler?.RegisterUsage(this, "Communication Mapping");
                    }

                    this.AddMapping(executableMapping);
                }

                ((Data.Entity)info.Client).RegisterUsage(this, "Communication Mapping");
                ((Data.Entity)info.Server).RegisterUsage(this, "Communication Mapping");
                // Usages are registered only when no existing mapping was found, not when a found
                // mapping is reused.
                topo.RegisterUsage("Communication Mapping");
            }
            else if (executableMapping.SecondaryServer == null)
            {
                // set the secondary server, if mapping was created with primary server only previously.
                executableMapping.Server = ioDeviceCommunicationInfo.Server;
                // The info is non-null here because the lookup only runs for the IoDevice type.
                // Both servers are taken from the info, while UnitId and TargetAddress stay
                // unchanged.
                executableMapping.SecondaryServer = ioDeviceCommunicationInfo.SecondaryServer;
                ((Data.Entity)executableMapping.SecondaryServer).RegisterUsage(this, "Communication Mapping");

                if (!string.IsNullOrWhiteSpace(ioDeviceCommunicationInfo.TargetAddressB))
                {
                    executableMapping.TargetAddressB = ioDeviceCommunicationInfo.TargetAddressB;
                    executableMapping.TargetSecondaryServiceHandler = ioDeviceCommunicationInfo.TargetSecondaryServiceHandler;
                    ioDeviceCommunicationInfo.TargetSecondaryServiceHandler?.RegisterUsage(this, "Communication Mapping");
                }
            }

            // Progress state is refreshed on every path of creation, even when a found mapping was
            // left unchanged.
            UpdateProgressState(this);

            return executableMapping;
        }

        /// <summary>
        /// Updates the communication mapping
        /// </summary>
        /// <param name="info">The information.</param>
        /// <returns>The <see cref="CommunicationMapping"/>.</returns>
        protected override CommunicationMapping UpdateCommunicationMapping(Topology.Transient.CommunicationMappingInfo info)
        {
            var topo = ((Topology.ServerResource)info.Server).Parent.RootEntity;
            topo.LockForModification(topo.Identifier, "Communication Mapping", true);
            // Unlike creation, this lookup matches on the primary server only, so a mapping stored
            // with its servers swapped is not found, and null is returned.
            var executableMapping = this.CommunicationMappings.OfType<IoDeviceCommunicationMapping>().FirstOrDefault(m => m.Client == info.Client && m.Server == info.Server);
            if (executableMapping != null)
            {
                var ioDeviceCommunicationInfo = info as Topology.Transient.IoDeviceCommunicationMappingInfo;
                if (ioDeviceCommunicationInfo != null)
                {
                    executableMapping.UnitId = ioDeviceCommunicationInfo.UnitId;
                    // The secondary server is always overwritten, even with null, while target
                    // addresses are replaced only by non-blank values.
                    executableMapping.SecondaryServer = ioDeviceCommunicationInfo.SecondaryServer;
                    if (!string.IsNullOrWhiteSpace(ioDeviceCommunicationInfo.TargetAddress))
                    {
                        executableMapping.TargetAddress = ioDeviceCommunicationInfo.TargetAddress;
                        executableMapping.TargetServiceHandler = ioDeviceCommunicationInfo.TargetServiceHandler;
                    }

                    if (!string.IsNullOrWhiteSpace(ioDeviceCommunicationInfo.TargetAddressB))
                    {
                        executableMapping.TargetAddressB = ioDeviceCommunicationInfo.TargetAddressB;
                        executableMapping.TargetSecondaryServiceHandler = ioDeviceCommunicationInfo.TargetSecondaryServiceHandler;
                    }

                    // Having no secondary server clears the B address and its handler, overriding
                    // any B values copied just above.
                    if (executableMapping.SecondaryServer == null)
                    {
                        executableMapping.TargetAddressB = string.Empty;
                        executableMapping.TargetSecondaryServiceHandler = null;
                    }
                }
            }

            // Returns the updated mapping, or null when none matched; this path registers no
            // usages and does not update progress state.
            return executableMapping;
        }
    }
}
