/*
 * Records one change made in the templating system: when it happened, which session user made it,
 * the identifier, version and state involved, an action string and a free-text description. Each
 * property has an internal setter that writes its field and calls OnModified only when the new
 * value differs, passing the new and old values. The constructor stamps the current time and the
 * session user through those same setters. Write and Read persist the base entity first and then
 * the seven properties under fixed key names, so the two lists of keys must stay in step.
 */
#region Assemblings
using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using Data = JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Externalization;
#endregion

namespace JaldeMex.ProcessExpert.Templatization
{
    /// <summary>
    /// Change.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization"), Data.Attribute.Persistible(Global = true)]
    public sealed class Change : Data.Entity
    {
        #region Attributes

        /// <summary>
        /// DateTimeAttribute.
        /// </summary>
        [Data.Attribute.Persistent]
        private DateTime dateTime;

        /// <summary>
        /// UserAttribute.
        /// </summary>
        [Data.Attribute.Persistent]
        private string user;

        /// <summary>
        /// IdentifierAttribute.
        /// </summary>
        [Data.Attribute.Persistent]
        private string identifier;

        /// <summary>
        /// VersionAttribute.
        /// </summary>
        [Data.Attribute.Persistent]
        private Version version;

        /// <summary>
        /// StateAttribute.
        /// </summary>
        [Data.Attribute.Persistent]
        private StateType state;

        /// <summary>
        /// ActionAttribute.
        /// </summary>
        [Data.Attribute.Persistent]
        private string action;

        /// <summary>
        /// DescriptionAttribute.
        /// </summary>
        [Data.Attribute.Persistent]
        private string description;

        #endregion

        #region Properties

        /// <summary>
        /// Gets DateTime.
        /// </summary>
        [DataMember, Data.Attribute.Persistent]
        public DateTime DateTime
        {
            get { return this.dateTime; }
            internal set
            {
                // The guard skips OnModified when the same value is assigned again, so only real
                // changes are reported.
                if (this.dateTime != value)
                {
                    // The old value is captured before the field is overwritten, so OnModified
                    // receives both values. Because the field is updated before the call, anything
                    // that reads DateTime during OnModified already sees the new value.
                    var old = this.dateTime; this.dateTime = value;
                    this.OnModified("DateTime", value, old, true);
                }
            }
        }

        /// <summary>
        /// Gets User.
        /// </summary>
        [DataMember, Data.Attribute.Persistent]
        public string User
        {
            get { return this.user; }
            internal set
            {
                // String inequality compares by value, so a change from null to an empty string
                // counts as a modification and is reported.
                if (this.user != value)
                {
                    var old = this.user; this.user = value;
                    this.OnModified("User", value, old, true);
                }
            }
        }

        /// <summary>
        /// Gets Identifier.
        /// </summary>
        [DataMember, Data.Attribute.Persistent]
        public string Identifier
        {
            get { return this.identifier; }
            internal set
            {
                if (this.identifier != value)
                {
                    // The capture-then-assign order is the same as in DateTime: OnModified
                    // receives the previous identifier while the property already returns the new
                    // one.
                    var old = this.identifier; this.identifier = value;
                    this.OnModified("Identifier", value, old, true);
                }
            }
        }

        /// <summary>
        /// Gets Version.
        /// </summary>
        [DataMember, Data.Attribute.Persistent]
        public Version Version
        {
            get { return this.version; }
            internal set
            {
                if (this.version != value)
                {
                    var old = this.version; this.version = value;
                    this.OnModified("Version", value, old, true);
                }
            }
        }

        /// <summary>
        /// Gets State.
        /// </summary>
        [DataMember, Data.Attribute.Persistent]
        public StateType State
        {
            get { return this.state; }
            internal set
            {
                // StateType values are compared with !=, so setting the state it already has
                // raises nothing.
                if (this.state != value)
                {
                    var old = this.state; this.state = value;
                    this.OnModified("State", value, old, true);
                }
            }
        }

        /// <summary>
        /// Gets Action.
        /// </summary>
        [DataMember, Data.Attribute.Persistent]
        public string Action
        {
            get { return this.action; }
            internal set
            {
                if (this.action != value)
                {
                    var old = this.action; this.action = value;
                    this.OnModified("Action", value, old, true);
                }
            }
        }

        /// <summary>
        /// Gets Description.
        /// </summary>
        [DataMember, Data.Attribute.Persistent]
        public string Description
        {
            get { return this.description; }
            internal set
            {
                if (this.description != value)
                {
                    // Description is optional free text. A change from text to null passes the
                    // inequality check, so it is reported like any other edit.
                    var old = this.description; this.description = value;
                    this.OnModified("Description", value, old, true);
                }
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Local constructor permits only internal instantiation.
        /// The System.Runtime.Serialization.FormatterServices.GetUninitializedObject(Type) method is used to allocate
        /// and instance of this type and bypasses the constructor code that initializes member attributes.
        /// </summary>
        internal Change()
        {
            // DateTime.Now is local server time, not UTC. The field starts at DateTime.MinValue,
            // so this assignment always differs from it and calls OnModified during construction.
            this.DateTime = DateTime.Now;
            // This depends on an ambient execution context. If Current, Info, Session or User is
            // null here, a NullReferenceException is thrown and no Change is created.
            this.User = SvcExecutionContext.Current.Info.Session.User.DisplayName;
        }

        #endregion

        #region IPersistable

        /// <summary>
        /// Write.
        /// </summary>
        /// <param name="writer">IWriter.</param>
        public override void Write(IWriter writer)
        {
            // Base entity data is written before this type's fields. Each key string here must
            // match the key that Read uses for the same property.
            base.Write(writer);
            (writer).Write("DateTime", this.DateTime);
            (writer).Write("User", this.User);
            (writer).Write("Identifier", this.Identifier);
            (writer).Write("Version", this.Version);
            (writer).Write("State", this.State);
            (writer).Write("Action", this.Action);
            (writer).Write("Description", this.Description);
        }

        /// <summary>
        /// Read.
        /// </summary>
        /// <param name="reader">IReader.</param>
        public override void Read(IReader reader)
        {
            // Values are assigned through the internal setters rather than the fields. So each
            // loaded value that differs from the current field calls OnModified, exactly as an
            // edit would.
            base.Read(reader);
            (this.DateTime) = reader.Read<DateTime>("DateTime");
            (this.User) = reader.Read<string>("User");
            (this.Identifier) = reader.Read<string>("Identifier");
            (this.Version) = reader.Read<Version>("Version");
            (this.State) = reader.Read<StateType>("State");
            (this.Action) = reader.Read<string>("Action");
            (this.Description) = reader.Read<string>("Description");
        }

        #endregion
    }
}
