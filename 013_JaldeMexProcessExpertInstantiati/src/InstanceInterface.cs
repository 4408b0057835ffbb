/*
 * Represents one interface role of a solver item as a persisted member of an instance, keeping its
 * alias, orientation, enabled flag, template port and interface links. The constructor and Update
 * both call SetProperties. That method opens the port through the data provider by role id, unless
 * the role's interface is a NullInterface. The template identifier, version, role type and
 * interface type are then derived from the port, with fixed defaults when it is null. Links are
 * added and removed one at a time and kept free of duplicates.
 */
namespace JaldeMex.ProcessExpert.Instantiation
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using FoundationEssentials.Services;
	using JaldeMex.ProcessExpert.Core.Enums;
	using JaldeMex.ProcessExpert.Data;
	using JaldeMex.ProcessExpert.Data.Attribute;
	using JaldeMex.ProcessExpert.Solver;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Templatization;

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation")]
    [Persistible]
    public class InstanceInterface : InstanceMember
    {
        [Persistent]
        private string alias;

        [Persistent]
        private bool isEnabled;

        [Persistent]
        private OrientationType orientation;

        [DataMember(Name = "Port")]
        [Persistent]
        private Reference<Templatization.Port> portReference;

        [Persistent]
        private IList<InterfaceLink> interfaceLinks;

        /// <summary>
        /// The base constructor first copies identifier, description, parent path and order. The
        /// links then start as an empty list, and the interface starts enabled.
        /// </summary>
        public InstanceInterface(Role @interface, Instance instance)
            : base(@interface, instance)
        {
            this.SetProperties(@interface);
            this.InterfaceLinks = new List<InterfaceLink>();
            this.IsEnabled = true;
        }

        #region Public Properties

        [DataMember]
        [Persistent]
        public string Alias
        {
            get
            {
                return this.alias;
            }

            private set
            {
                // Like the other setters here, it raises OnModified only when the value actually
                // changes.
                if (this.alias != value)
                {
                    string oldString = this.alias;
                    this.alias = value;
                    this.OnModified(nameof(InstanceInterface.Alias), value, oldString, true);
                }
            }
        }

        [DataMember]
        [Persistent]
        public bool IsEnabled
        {
            get
            {
                return this.isEnabled;
            }

            internal set
            {
                if (this.isEnabled != value)
                {
                    bool oldState = this.isEnabled;
                    this.isEnabled = value;
                    this.OnModified(nameof(InstanceInterface.IsEnabled), value, oldState, true);
                }
            }
        }

        [DataMember]
        [Persistent]
        public OrientationType Orientation
        {
            get
            {
                return this.orientation;
            }

            private set
            {
                if (this.orientation != value)
                {
                    OrientationType oldOrientation = this.orientation;
                    this.orientation = value;
                    this.OnModified(nameof(InstanceInterface.Orientation), value, oldOrientation, true);
                }
            }
        }

        [Persistent]
        public Templatization.Port Port
        {
            get
            {
                return (Templatization.Port)this.portReference;
            }

            private set
            {
                if (this.portReference != value)
                {
                    Templatization.Port oldPort = (Templatization.Port)this.portReference;
                    this.portReference = value;
                    this.OnModified(nameof(InstanceInterface.Port), value, oldPort, true);
                }
            }
        }

        [Persistent]
        public IList<InterfaceLink> InterfaceLinks
        {
            get
            {
                return this.interfaceLinks;
            }

            private set
            {
                if (this.interfaceLinks != value)
                {
                    IList<InterfaceLink> oldInterfaceLinks = this.interfaceLinks;
                    this.interfaceLinks = value;
                    this.OnModified(nameof(InstanceInterface.InterfaceLinks), value, oldInterfaceLinks);
                }
            }
        }

        /// <summary>
        /// True when no template port was resolved, which SetProperties does for roles on a
        /// NullInterface.
        /// </summary>
        public bool IsNull
        {
            get
            {
                return this.Port == null;
            }
        }

        [DataMember]
        [SuppressMessage(
            "Microsoft.Usage",
            "CA1801:ReviewUnusedParameters",
            Justification = "Suppression is ok")]
        public string TemplateIdentifier
        {
            get
            {
                // The setter ignores its value, so a deserialized value is discarded and the
                // getter always derives it from Port; with no port it returns the fixed text
                // $NullInterfaceRoleA.
                return this.Port == null ? "$NullInterfaceRoleA" : this.Port.Interface.Identifier;
            }

            set
            {
            }
        }

        [DataMember]
        [SuppressMessage(
            "Microsoft.Usage",
            "CA1801:ReviewUnusedParameters",
            Justification = "Suppression is ok")]
        public string TemplateVersion
        {
            get
            {
                // Also derived rather than stored: the port interface's version as text, or 1.0.0
                // without a port.
                return this.Port == null ? "1.0.0" : this.Port.Interface.Version.ToString();
            }

            set
            {
            }
        }

        [DataMember]
        [SuppressMessage(
            "Microsoft.Usage",
            "CA1801:ReviewUnusedParameters",
            Justification = "Suppression is ok")]
        public RoleType Role
        {
            get
            {
                // Without a port, the identifier decides: exactly NullInterfaceRoleA gives
                // InlineA, and any other identifier gives OutLineA.
                if (this.Port != null)
                {
                    return this.Port.Role;
                }

                return this.Identifier == "NullInterfaceRoleA" ? RoleType.InlineA : RoleType.OutLineA;
            }

            set
            {
            }
        }

        public InterfaceType InterfaceType
        {
            get
            {
                // Defaults to Materials when no port is resolved.
                return this.Port == null ? InterfaceType.Materials : this.Port.Interface.Type;
            }
        }

        #endregion Public Properties

        #region Overrided Methods

        /// <summary>
        /// item must be a Role, or the cast throws InvalidCastException. The base fields are
        /// refreshed before the port, orientation and alias.
        /// </summary>
        public override void Update(SolverItem item)
        {
            base.Update(item);
            this.SetProperties((Role)item);
        }

        #endregion Overrided Methods

        #region Public Methods

        internal void AddInterfaceLink(InterfaceLink link)
        {
            // Contains keeps the same link from being added twice, going by InterfaceLink
            // equality.
            if (!this.InterfaceLinks.Contains(link))
            {
                this.InterfaceLinks.Add(link);
            }
        }

        internal void RemoveInterfaceLink(InterfaceLink link)
        {
            // Removing a link that is not in the list leaves the list unchanged.
            this.InterfaceLinks.Remove(link);
        }

        #endregion Public Methods

        #region Private Methods

        private void SetProperties(Role @interface)
        {
            // A NullInterface has no template port to open, so Port is cleared. Otherwise the port
            // is opened by RoleId through the current execution context's data provider.
            if (!(@interface.Interface is NullInterface))
            {
                this.Port = SvcExecutionContext.Current.DataProvider.Open<Templatization.Port>(@interface.RoleId);
            }
            else
            {
                this.Port = null;
            }

            this.Orientation = @interface.Orientation;
            this.Alias = @interface.Alias;
        }

        #endregion Private Methods
    }
}
