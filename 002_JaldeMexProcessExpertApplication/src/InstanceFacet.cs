using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Solver;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.Application
{
    /// <summary>
    /// Represents an instance of a facet is a meta type wrapper.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application")]
    [Persistible]
    public class InstanceFacet : InstanceMember
    {
        #region Fields
        
        /// <summary>
        /// Indicates whether or not the facet is enabled.
        /// </summary>
        [Persistent]
        private bool isEnabled;

        /// <summary>
        /// Instance identifier of the parent to which this belongs
        /// </summary>
        [Persistent]
        private string instanceIdentifier;

        /// <summary>
        /// Indicates the timestamp of the last modification of this object.
        /// </summary>
        [Persistent]
        private DateTime lastModificationTime;

        /// <summary>
        /// The reference to the underlying template.
        /// </summary>
        [Persistent]
        [DataMember(Name = "Template")]
        private Reference<Templatization.Facet> template;

        /// <summary>
        /// Contains the template identifier from the template.
        /// </summary>
        [Persistent]
        private string templateIdentifier;

        /// <summary>
        /// Contains the participant base type of this facet instance.
        /// </summary>
        [Persistent]
        private string participantBaseType;

        /// <summary>
        /// The number of other objects that reference this object.
        /// </summary>
        [Persistent]
        [DataMember(Name = "UsageCount")]
        private Reference<InstanceUsageCount> usageCount;
        
        #endregion

        /// <summary>
        /// Initializes a new instance of the instance facet class.
        /// </summary>
        internal InstanceFacet(Solver.Facet facet, Instance instance)
            : base(facet, instance)
        {
            // The template must be loaded before anything else reads Template or
            // TemplateIdentifier.
            this.InitializeTemplate(facet);
            // UpdateIdentifier relies on this.Instance, which the base constructor has already
            // set.
            this.UpdateIdentifier(facet);
            // Every new facet starts with its own usage counter. InUse depends on it being
            // non-null.
            this.UsageCount = new InstanceUsageCount();
        }

        /// <summary>
        /// The facet that is the instance's own solver instance is the identity facet. It gets an
        /// empty identifier so it can be told apart from named facets.
        /// </summary>
        private void UpdateIdentifier(Solver.Facet facet)
        {
            // If this is the identity facet, set the facet identifier to empty.
            if (this.Instance.SolverInstance == facet)
            {
                this.Identifier = string.Empty;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the object is in use.
        /// </summary>
        public bool InUse
        {
            // True once at least one other object references this facet. A count of zero means it
            // is unused.
            get { return this.UsageCount.Value > 0; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this participant facet is enabled or not.
        /// </summary>
        [DataMember]
        [Persistent]
        public bool IsEnabled
        {
            get { return this.isEnabled; }
            internal set
            {
                if (this.isEnabled != value)
                {
                    var oldValue = this.isEnabled;
                    this.isEnabled = value;
                    // The trailing true flag is passed for this property, as it is for the
                    // template, identifier and usage-count setters, but not for
                    // LastModificationTime.
                    this.OnModified("IsEnabled", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the instance identifier to which this instance facet belongs to.
        /// </summary>
        [Persistent]
        [DataMember]
        public string InstanceIdentifier
        {
            get { return this.instanceIdentifier; }
            internal set
            {
                if (this.instanceIdentifier != value)
                {
                    var oldValue = this.instanceIdentifier;
                    this.instanceIdentifier = value;
                    this.OnModified("InstanceIdentifier", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the last modification time.
        /// </summary>
        [Persistent]
        public DateTime LastModificationTime
        {
            get { return this.lastModificationTime; }
            internal set
            {
                if (this.lastModificationTime != value)
                {
                    var oldValue = this.lastModificationTime;
                    this.lastModificationTime = value;
                    // This setter calls OnModified without the extra flag that the other setters
                    // pass.
                    this.OnModified("LastModificationTime", value, oldValue);
                }
            }
        }

        /// <summary>
        /// Gets the template of the object.
        /// </summary>
        [Persistent]
        [EagerLoad]
        public Templatization.Facet Template
        {
            get { return this.template; }
            private set
            {
                // The comparison goes through the Reference wrapper's conversion to the Facet.
                if (this.template != value)
                {
                    Templatization.Facet oldValue = this.template;
                    this.template = value;
                    this.OnModified("Template", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the template identifier.
        /// </summary>
        [Persistent]
        [DataMember]
        public string TemplateIdentifier
        {
            get { return this.templateIdentifier; }
            private set
            {
                if (this.templateIdentifier != value)
                {
                    var oldValue = this.templateIdentifier;
                    this.templateIdentifier = value;
                    this.OnModified("TemplateIdentifier", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the participant base type.
        /// </summary>
        [Persistent]
        [DataMember]
        public string ParticipantBaseType
        {
            get { return this.participantBaseType; }
            private set
            {
                if (this.participantBaseType != value)
                {
                    var oldValue = this.participantBaseType;
                    this.participantBaseType = value;
                    this.OnModified("ParticipantBaseType", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets the usage count of this object.
        /// </summary>
        [Persistent]
        [EagerLoad]
        public InstanceUsageCount UsageCount
        {
            get { return this.usageCount; }
            private set
            {
                if (this.usageCount != value)
                {
                    InstanceUsageCount oldValue = this.usageCount;
                    this.usageCount = value;
                    this.OnModified("UsageCount", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Evicts this entity from the memory.
        /// </summary>
        public override void Evict()
        {
            // The usage count is a separately referenced entity, so it is evicted first and then
            // the facet itself.
            this.UsageCount.Evict();
            base.Evict();
        }
        
        /// <summary>
        /// Update the instance facet with the new facet
        /// </summary>
        /// <param name="item">The new item</param>
        public override void Update(SolverItem item)
        {
            // Runs the base update first so the instance state is current before the template is
            // reloaded.
            base.Update(item);
            Solver.Facet newFacet = item as Solver.Facet;

            if (newFacet != null)
            {
                // The template is reloaded only when the item is a solver Facet.
                this.InitializeTemplate(newFacet);
            }
            // The identity check runs even when the cast failed. In that case newFacet is null and
            // is compared against the instance's solver instance.
            this.UpdateIdentifier(newFacet);
        }
        
        private void InitializeTemplate(Solver.Facet facet)
        {
            // Opens the template through the current service context's data provider. The
            // identifier and base type copied below come from this freshly opened template.
            this.Template = SvcExecutionContext.Current.DataProvider.Open<Templatization.Facet>(facet.TemplateId);
            this.TemplateIdentifier = this.Template.Identifier;
            this.ParticipantBaseType = facet.ParticipantBaseType;
        }
    }
}
