/*
 * Abstract persisted entity for a connection point owned by a Device, holding an address string, a
 * number and references to the CommunicationResources attached to it. Each property setter does
 * nothing when the value is unchanged; otherwise it stores the new value and reports the name, new
 * value and old value through OnModified. The public resource list is a read-only view, and
 * resources are added or removed through the link and unlink methods, which update both the
 * resource and this socket's list. Read and Write handle Address, Number and the resource list in
 * the same order, after the base entity data.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Topology
{
    using JaldeMex.ProcessExpert.FoundationUtils;

    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public abstract class CommunicationSocket : Entity
    {
        [Persistent]
        [DataMember(Name = "Parent")]
        private Reference<Device> parent;

        [Persistent]
        [DataMember(Name = "CommunicationResources")]
        private References<CommunicationResource> communicationResources;

        [Persistent]
        private string address;

        [Persistent]
        private int number;

        [Persistent]
        public Device Parent
        {
            get
            {
                return this.parent;
            }

            internal set
            {
                if (this.parent != value)
                {
                    var old = this.parent;
                    this.parent = value;
                    this.OnModified("Parent", value, old);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Address of Communication Socket.
        /// </summary>
        [Trigger(TriggerOrder.Before, "OnAddressChanging")]
        [Persistent]
        public string Address
        {
            get
            {
                return this.address;
            }

            set
            {
                if (this.address != value)
                {
                    // The hook runs before the field changes, so a derived class that throws here
                    // leaves the old address in place and no OnModified is raised.
                    this.OnAddressChanging("Address", value);
                    string old = this.address;
                    this.address = value;
                    this.OnModified("Address", value, old);
                }
            }
        }

        [Persistent]
        [ExposeAsReadOnly]
        public IList<CommunicationResource> CommunicationResources
        {
            get
            {
                // Each get returns a new read-only wrapper, so callers must use
                // LinkCommunicationResource and UnlinkCommunicationResource to change the list.
                return new ReadOnlyCollection<CommunicationResource>(this.communicationResources);
            }

            private set
            {
                if (this.communicationResources != value)
                {
                    var old = this.communicationResources;
                    // The incoming list is wrapped in a References collection owned by this socket
                    // under the property name.
                    this.communicationResources = new References<CommunicationResource>(value, this, "CommunicationResources");
                    this.OnModified("CommunicationResources", value, old);
                }
            }
        }

        [Persistent]
        [DataMember]
        public int Number
        {
            get
            {
                return this.number;
            }

            set
            {
                if (this.number != value)
                {
                    var old = this.number;
                    this.number = value;
                    this.OnModified("Number", value, old);
                }
            }
        }

        /// <summary>
        /// The data contract serializes the address under the name Address through this private
        /// property, because the public Address has no DataMember attribute.
        /// </summary>
        [DataMember(Name = "Address")]
        private string AddressData
        {
            get
            {
                return this.address;
            }

            set
            {
            }
        }

        protected CommunicationSocket()
        {
            this.CommunicationResources = new List<CommunicationResource>();
        }

        protected virtual void OnAddressChanging(string propName, string value)
        {
        }

        public void LinkCommunicationResource(CommunicationResource resource)
        {
            // Both sides are updated: the resource points back to this socket, and the socket
            // lists the resource.
            resource.CommunicationSocket = this;
            this.communicationResources.Add(resource);
        }

        public void UnlinkCommunicationResource(CommunicationResource resource)
        {
            resource.CommunicationSocket = null;
            this.communicationResources.Remove(resource);
        }

        public override void Read(IReader reader)
        {
            // The method starts from an empty collection, so a read that fails before the
            // resources load leaves no earlier entries behind.
            this.CommunicationResources = new List<CommunicationResource>();
            base.Read(reader);
            // The value goes through the Address setter, so OnAddressChanging and OnModified run
            // for a loaded value that differs from the current one.
            this.Address = reader.Read<string>(Entity.NameOf(() => this.Address));
            this.Number = reader.Read<int>(Entity.NameOf(() => this.Number));
            this.CommunicationResources = reader.ReadCollection<CommunicationResource>(Entity.NameOf(() => this.CommunicationResources));
            // This restores each loaded resource's back-reference, as LinkCommunicationResource
            // does.
            this.communicationResources.ForEach(resource => resource.CommunicationSocket = this);
        }

        public override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.Write(Entity.NameOf(() => this.Address), this.Address);
            writer.Write(Entity.NameOf(() => this.Number), this.Number);
            writer.Write<IList<CommunicationResource>>(Entity.NameOf(() => this.CommunicationResources), this.communicationResources);
        }
    }
}
