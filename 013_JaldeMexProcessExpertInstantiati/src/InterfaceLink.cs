namespace JaldeMex.ProcessExpert.Instantiation
{
    using System.Runtime.Serialization;

    using Core;

    using Data;
    using Data.Attribute;

    using Solver;

    using Templatization;
    using Interface = JaldeMex.ProcessExpert.Solver.Interface;

    /// <summary>
    /// Represents a link between two interfaces (at instance level).
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation")]
    [Persistible]
    public class InterfaceLink : BaseEntity
    {
        /// <summary>
        /// The binding type.
        /// </summary>
        [Persistent]
        private BindingType bindingType;

        /// <summary>
        /// The destination instance.
        /// </summary>
        [DataMember(Name = "DestinationInstance")]
        [Persistent]
        private Reference<Instance> destinationInstanceValue;

        /// <summary>
        /// The destination interface.
        /// </summary>
        [DataMember(Name = "DestinationInterface")]
        [Persistent]
        private Reference<InstanceInterface> destinationInterfaceValue;

        /// <summary>
        /// The destination interface path.
        /// </summary>
        [Persistent]
        private string destinationInterfaceFullPathValue;

        /// <summary>
        /// The source instance.
        /// </summary>
        [DataMember(Name = "SourceInstance")]
        [Persistent]
        private Reference<Instance> sourceInstanceValue;

        /// <summary>
        /// The source interface.
        /// </summary>
        [DataMember(Name = "SourceInterface")]
        [Persistent]
        private Reference<InstanceInterface> sourceInterfaceValue;

        /// <summary>
        /// The source interface path;
        /// </summary>
        [Persistent]
        private string sourceInterfaceFullPathValue;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="InterfaceLink" /> class.
        /// </summary>
        /// <param name="sourceInstance">The source instance.</param>
        /// <param name="sourceInterface">The source interface.</param>
        /// <param name="destinationInstance">The destination instance.</param>
        /// <param name="destinationInterface">The destination interface.</param>
        internal InterfaceLink(
            Instance sourceInstance, InstanceInterface sourceInterface, Instance destinationInstance, InstanceInterface destinationInterface)
        {
            // The references are assigned first and the paths after them. SourceInterface and
            // DestinationInterface must not be null, because FullPath is read from them.
            this.SourceInstance = sourceInstance;
            this.SourceInterface = sourceInterface;
            this.DestinationInstance = destinationInstance;
            this.DestinationInterface = destinationInterface;

            // The full paths are stored as well as the references, because SourceRole and
            // DestinationRole look up the solver roles by these paths rather than through the
            // interfaces.
            this.SourceInterfaceFullPath = sourceInterface.FullPath;
            this.DestinationInterfaceFullPath = destinationInterface.FullPath;

            // A new link always starts as Structural. It can be changed later through
            // UpdateInterfaceLinkBindingType.
            this.InterfaceLinkBindingType = BindingType.Structural;
        }
        
        /// <summary>
        /// Gets or sets the binding type.
        /// </summary>
        [DataMember]
        [Persistent]
        public BindingType InterfaceLinkBindingType
        {
            get
            {
                return this.bindingType;
            }

            set
            {
                if (this.bindingType != value)
                {
                    var oldValue = this.bindingType;
                    this.bindingType = value;
                    this.OnModified("InterfaceLinkBindingType", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets the source <see cref="Instance" />.
        /// </summary>
        [Persistent]
        public Instance SourceInstance
        {
            get
            {
                return this.sourceInstanceValue;
            }

            private set
            {
                if (this.sourceInstanceValue != value)
                {
                    Instance oldValue = this.sourceInstanceValue;
                    this.sourceInstanceValue = value;
                    this.OnModified("SourceInstance", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets the source <see cref="InstanceInterface" />.
        /// </summary>
        [Persistent]
        public InstanceInterface SourceInterface
        {
            get
            {
                return this.sourceInterfaceValue;
            }

            private set
            {
                if (this.sourceInterfaceValue != value)
                {
                    InstanceInterface oldValue = this.sourceInterfaceValue;
                    this.sourceInterfaceValue = value;
                    this.OnModified("SourceInterface", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets the source interface <see cref="FullPath" />.
        /// </summary>
        [Persistent]
        [DataMember]
        public string SourceInterfaceFullPath
        {
            get
            {
                return this.sourceInterfaceFullPathValue;
            }

            private set
            {
                if (this.sourceInterfaceFullPathValue != value)
                {
                    var oldValue = this.sourceInterfaceFullPathValue;
                    this.sourceInterfaceFullPathValue = value;
                    this.OnModified("SourceInterfaceFullPath", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets the destination <see cref="Instance" />.
        /// </summary>
        [Persistent]
        public Instance DestinationInstance
        {
            get
            {
                return this.destinationInstanceValue;
            }

            private set
            {
                if (this.destinationInstanceValue != value)
                {
                    Instance oldValue = this.destinationInstanceValue;
                    this.destinationInstanceValue = value;
                    this.OnModified("DestinationInstance", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets the destination <see cref="InstanceInterface" />.
        /// </summary>
        [Persistent]
        public InstanceInterface DestinationInterface
        {
            get
            {
                return this.destinationInterfaceValue;
            }

            private set
            {
                if (this.destinationInterfaceValue != value)
                {
                    InstanceInterface oldValue = this.destinationInterfaceValue;
                    this.destinationInterfaceValue = value;
                    this.OnModified("DestinationInterface", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets the destination interface <see cref="FullPath" />.
        /// </summary>
        [Persistent]
        [DataMember]
        public string DestinationInterfaceFullPath
        {
            get
            {
                return this.destinationInterfaceFullPathValue;
            }

            private set
            {
                if (this.destinationInterfaceFullPathValue != value)
                {
                    var oldValue = this.destinationInterfaceFullPathValue;
                    this.destinationInterfaceFullPathValue = value;
                    this.OnModified("DestinationInterfaceFullPath", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets the source <see cref="Role" />.
        /// </summary>
        public Role SourceRole
        {
            get
            {
                // The role is resolved again on every read from the source instance's solver
                // instance. It depends on SourceInstance being set and on the stored path still
                // existing in that solver.
                return this.SourceInstance.SolverInstance.GetObject<Role>(this.SourceInterfaceFullPath);
            }
        }

        /// <summary>
        /// Gets the destination <see cref="Role" />.
        /// </summary>
        public Role DestinationRole
        {
            get
            {
                return this.DestinationInstance.SolverInstance.GetObject<Role>(this.DestinationInterfaceFullPath);
            }
        }

        /// <summary>
        /// Updates the interface link binding type.
        /// </summary>
        /// <param name="bindingType">Type of the binding.</param>
        public void UpdateInterfaceLinkBindingType(BindingType bindingType)
        {
            // The entity is locked for modification before the binding type is assigned, so the
            // change is made under the lock.
            this.LockForModification(this.Identifier);
            this.InterfaceLinkBindingType = bindingType;
        }

        /// <summary>
        /// Determines whether this instance is valid.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is valid; otherwise, <c>false</c>.
        /// </returns>
        public bool IsValid()
        {
            var sourceRole = this.SourceRole;
            var destinationRole = this.DestinationRole;

            // Validity is checked only through the roles found by path. A link whose stored path
            // no longer resolves is judged by whatever IsLinkValid does with that result.
            return Interface.IsLinkValid(sourceRole, destinationRole);
        }

        /// <summary>
        /// Modifies the link destination.
        /// </summary>
        /// <param name="destinationInstance">The destination instance.</param>
        /// <param name="destinationInterface">The destination interface.</param>
        public void ModifyLinkDestination(Instance destinationInstance, InstanceInterface destinationInterface)
        {
            // The instance, interface and stored path are updated together, so that
            // DestinationRole keeps resolving against the new destination.
            this.DestinationInstance = destinationInstance;
            this.DestinationInterface = destinationInterface;
            this.DestinationInterfaceFullPath = destinationInterface.FullPath;
        }

        /// <summary>
        /// Modifies the link source.
        /// </summary>
        /// <param name="sourceInstance">The source instance.</param>
        /// <param name="sourceInterface">The source interface.</param>
        public void ModifyLinkSource(Instance sourceInstance, InstanceInterface sourceInterface)
        {
            // The instance, interface and stored path are updated together, so that SourceRole
            // keeps resolving against the new source.
            this.SourceInstance = sourceInstance;
            this.SourceInterface = sourceInterface;
            this.SourceInterfaceFullPath = sourceInterface.FullPath;
        }
    }
}
