namespace JaldeMex.ProcessExpert.Topology
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Data.Attribute;
    using JaldeMex.ProcessExpert.Instantiation;
    using JaldeMex.ProcessExpert.Solver;

    /// <summary>
    /// The top level class for a topology element.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    [Persistible]
    public class TopologyElement : InstanceMember
    {
        #region Persisted Fields

        /// <summary>
        /// The <see cref="TemplateType"/> attribute.
        /// </summary>
        [Persistent]
        private string templateType;

        #endregion Persisted Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TopologyElement"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="instance">The instance.</param>
        public TopologyElement(ParticipantElement item, Instance instance)
            : base(item, instance)
        {
            // The template type is copied from the element's class name once, when the element is
            // created.
            TemplateType = item.ClassName;
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether this <see cref="TopologyElement"/> is enabled.
        /// </summary>
        public bool IsEnabled
        {
            // Reads the flag from the parent template in the solver on each access; it is not
            // stored on this element.
            get { return Instance.SolverInstance.GetObject<Template>(ParentPath).IsEnabled; }
        }

        /// <summary>
        /// Gets the service type.
        /// </summary>
        public string ServiceType
        {
            // Built as template identifier, a dot, then this element's identifier, for example
            // "Pump.Motor".
            get { return string.Concat(Instance.SolverInstance.GetObject<Template>(ParentPath).Identifier, ".", Identifier); }
        }

        [Persistent]
        [DataMember]
        public string TemplateType
        {
            get
            {
                return templateType;
            }

            private set
            {
                // OnModified is raised only on a real change, so setting the same value records
                // nothing.
                if (templateType != value)
                {
                    string oldValue = templateType;
                    templateType = value;

                    OnModified("TemplateType", value, oldValue);
                }
            }
        }
        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Gets the parameter value.
        /// </summary>
        /// <param name="parameterIdentifier">The parameter identifier.</param>
        /// <returns>Parameter value as string</returns>
        public string GetParameterValue(string parameterIdentifier)
        {
            // The parameter path is built under this element's full path, so the identifier must
            // be relative to the element.
            return Instance.SolverInstance.GetParameterValue(Utils.BuildIncludePath(FullPath, parameterIdentifier));
        }

        /// <summary>
        /// Sets the parameter value.
        /// </summary>
        /// <param name="parameterIdentifier">The parameter identifier.</param>
        /// <param name="value">The value.</param>
        public void SetParameterValue(string parameterIdentifier, string value)
        {
            // Writes straight into the solver instance; this element stores no copy of the value.
            Instance.SolverInstance.SetParameterValue(Utils.BuildIncludePath(FullPath, parameterIdentifier), value);
        }
        #endregion Public Methods
    }
}
