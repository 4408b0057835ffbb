/*
 * Base for persisted members of an instance. It copies identifier, description, parent path and
 * order from a solver item, holds the owning instance, and builds a full path from the parent path
 * and identifier. Each setter raises OnModified only on a real change. Update recopies the item
 * fields but leaves the instance as it is.
 */
namespace JaldeMex.ProcessExpert.Instantiation
{
	using System.Text;
	using JaldeMex.ProcessExpert.Data.Attribute;
	using JaldeMex.ProcessExpert.Solver;
    using System.Runtime.Serialization;


    [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation")]
    public abstract class InstanceMember : BaseEntity
    {
        [Persistent]
        private bool isParentEnabled;

        [Persistent]
        private string parentPath;

        [DataMember(Name = "Instance")]
        [Persistent]
        private Data.Reference<Instance> instanceReference;

        [Persistent]
        private int order;

        /// <summary>
        /// The owning instance is set only here; Update never changes it.
        /// </summary>
        protected InstanceMember(SolverItem item, Instance instance)
        {
            this.Identifier = item.Identifier;
            this.Description = item.Description;
            this.ParentPath = item.ParentPath;
            this.Instance = instance;
            this.Order = item.Order;
        }

        #region Overrided Properties

        public override string FullPath
        {
            get
            {
                // Parent path and identifier are joined with a bar: ParentPath A|B with Identifier
                // C gives A|B|C, while a null or empty ParentPath gives just C.
                return string.IsNullOrEmpty(this.ParentPath) ? this.Identifier : new StringBuilder(this.ParentPath).Append("|").Append(this.Identifier).ToString();
            }
        }

        #endregion Overrided Properties

        #region Public Properties

        [DataMember]
        [Persistent]
        public bool IsParentEnabled
        {
            get
            {
                return this.isParentEnabled;
            }

            // Public, unlike the other setters here, so outside code can set the parent's enabled
            // state; assigning an equal value raises no modification.
            set
            {
                if (this.isParentEnabled != value)
                {
                    bool oldIsParentEnabled = this.isParentEnabled;
                    this.isParentEnabled = value;
                    this.OnModified(nameof(InstanceMember.IsParentEnabled), value, oldIsParentEnabled, true);
                }
            }
        }

        [DataMember]
        [Persistent]
        public string ParentPath
        {
            get
            {
                return this.parentPath;
            }

            private set
            {
                if (this.parentPath != value)
                {
                    string oldParent = this.parentPath;
                    this.parentPath = value;
                    this.OnModified(nameof(InstanceMember.ParentPath), value, oldParent, true);
                }
            }
        }

        [EagerLoad]
        [Persistent]
        public Instance Instance
        {
            get
            {
                return (Instance)this.instanceReference;
            }

            private set
            {
                if (this.instanceReference != value)
                {
                    Instance oldNewInstance = (Instance)this.instanceReference;
                    this.instanceReference = value;
                    this.OnModified(nameof(InstanceMember.Instance), value, oldNewInstance, true);
                }
            }
        }

        [DataMember]
        [Persistent]
        public int Order
        {
            get
            {
                return this.order;
            }

            private set
            {
                if (this.order != value)
                {
                    int oldOrder = this.order;
                    this.order = value;
                    this.OnModified(nameof(InstanceMember.Order), value, oldOrder, true);
                }
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Virtual so subclasses can refresh their own fields after calling the base. Only fields
        /// whose values changed raise OnModified through the setters.
        /// </summary>
        public virtual void Update(SolverItem item)
        {
            this.Identifier = item.Identifier;
            this.Description = item.Description;
            this.ParentPath = item.ParentPath;
            this.Order = item.Order;
        }

        #endregion Public Methods
    }
}
