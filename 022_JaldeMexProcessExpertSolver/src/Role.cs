namespace JaldeMex.ProcessExpert.Solver
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Core.Enums;

    /// <summary>
    /// Defines the role object inside the model.
    /// This object will be indicating the parameters in which the Equipment/Function/Others are interacting.
    /// The connection will have Source/R/W Equiment and the interface parameters for the TC that reads.
    /// </summary>
    public abstract class Role : ReferenceType
    {
        /// <summary>
        /// Backing variable of IsExploded
        /// </summary>
        private bool isExploded;

        /// <summary>
        /// Backing variable of IsConnected
        /// </summary>
        private bool isInternallyConnected;

        /// <summary>
        /// Initializes a new instance of the Role class.
        /// </summary>
        /// <param name="identifier">Identifier of this instance.</param>
        protected Role(string identifier)
        {
            this.Identifier = identifier;
            // With negate true, "$Disable" defaults to "False", so a new role starts enabled.
            this.SelectionParameter = new SelectionParameter("$Disable", true);
            this.AddParameter(this.SelectionParameter);

            this.IsConnectedParameter = new ImplicitParameter("$IsConnected", CanonicalType.Bool, bool.FalseString);
            this.AddParameter(this.IsConnectedParameter);

            // Added Role parameters
            ImplicitParameter instanceId = new ImplicitParameter("$InstanceID", CanonicalType.String);
            this.AddParameter(instanceId);

            ImplicitParameter templateId = new ImplicitParameter("$TemplateID", CanonicalType.String);
            this.AddParameter(templateId);

            ImplicitParameter instanceDescription = new ImplicitParameter("$InstanceDesc", CanonicalType.String);
            this.AddParameter(instanceDescription);

            // The handler is wired after all parameters are added, and it fires only on real value
            // changes.
            this.SelectionParameter.ValueUpdated += this.SelectionParameterUpdated;
            this.InternalLinkedRoles = new List<Role>();
            this.ExternalLinkedRoles = new List<ExternalLinkedRole>();
            this.ExtendedRoles = new List<Role>();
            this.ExtendedRootRoles = new List<Role>();
            this.ElementRuleTable = new RuleTable("Interface Element Rule", RuleTableType.InterfaceElement);
        }

        /// <summary>
        /// Gets the cardinality of this role.
        /// </summary>
        /// <value>The cardinality.</value>
        public abstract uint Cardinality { get; }

        /// <summary>
        /// Gets the role id.
        /// </summary>
        /// <value>The role id.</value>
        public abstract long RoleId { get; }

        /// <summary>
        /// Gets the role identifier.
        /// </summary>
        /// <value>The role identifier.</value>
        public abstract string RoleIdentifier { get; }

        /// <summary>
        /// Gets the type of the role.
        /// </summary>
        /// <value>The role type.</value>
        public abstract RoleType RoleType { get; }

        /// <summary>
        /// Gets the ConnectedIn paramater of this type.
        /// </summary>
        /// <value>The ConnectedIn parameter value.</value>
        public ImplicitParameter IsConnectedParameter { get; private set; }

        /// <summary>
        /// Gets or sets alias name of this object.
        /// </summary>
        /// <value>The alias name of this object.</value>
        public string Alias { get; set; }

        /// <summary>
        /// Gets the template id of connected device.
        /// </summary>
        /// <value>The template id.</value>
        public override long TemplateId
        {
            get
            {
                // Throws until Interface is set; the same applies to the other template properties
                // and to Type.
                return this.Interface.TemplateId;
            }
        }

        /// <summary>
        /// Gets the template identifier of connected device.
        /// </summary>
        /// <value>The template identifier.</value>
        public override string TemplateIdentifier
        {
            get
            {
                return this.Interface.TemplateIdentifier;
            }
        }

        /// <summary>
        /// Gets the template version of hosted equipment.
        /// </summary>
        /// <value>The template version.</value>
        public override string TemplateVersion
        {
            get
            {
                return this.Interface.TemplateVersion;
            }
        }

        /// <summary>
        /// Gets the template type of hosted equipment.
        /// </summary>
        /// <value>The template type.</value>
        public override string TemplateType
        {
            get
            {
                return this.Interface.TemplateType;
            }
        }

        /// <summary>
        /// Gets the template description of hosted equipment.
        /// </summary>
        /// <value>The template description.</value>
        public override string TemplateDescription
        {
            get
            {
                return this.Interface.TemplateDescription;
            }
        }

        /// <summary>
        /// Gets the type of this interface.
        /// </summary>
        /// <value>The interface type value.</value>
        public InterfaceType Type
        {
            get
            {
                return this.Interface.Type;
            }
        }

        /// <summary>
        /// Gets or sets the instance description of connected device.
        /// </summary>
        /// <value>The instance description of connected device.</value>
        public string ConnectedInstanceDescription
        {
            get
            {
                return this.GetParameterValue("$InstanceDesc");
            }

            set
            {
                this.SetParameterValue("$InstanceDesc", value);
            }
        }

        /// <summary>
        /// Gets or sets the instance identifier of connected device.
        /// </summary>
        /// <value>The instance identifier of connected device.</value>
        public string ConnectedInstanceIdentifier
        {
            get
            {
                return this.GetParameterValue("$InstanceID");
            }

            set
            {
                this.SetParameterValue("$InstanceID", value);
            }
        }

        /// <summary>
        /// Gets or sets the template identifier of connected device.
        /// </summary>
        /// <value>The template identifier of connected device.</value>
        public string ConnectedTemplateIdentifier
        {
            get
            {
                return this.GetParameterValue("$TemplateID");
            }

            set
            {
                this.SetParameterValue("$TemplateID", value);
            }
        }

        /// <summary>
        /// Gets the list of extended roles in this role.
        /// </summary>
        /// <value>Extended roles of this role.</value>
        public IList<Role> ExtendedRoles { get; private set; }

        /// <summary>
        /// Gets the extended root roles of this role.
        /// </summary>
        /// <value>Extended root roles.</value>
        public IList<Role> ExtendedRootRoles { get; private set; }

        /// <summary>
        /// Gets the external linked roles of this role.
        /// </summary>
        /// <value>External linked roles.</value>
        public List<ExternalLinkedRole> ExternalLinkedRoles { get; private set; }

        /// <summary>
        /// Gets the interface of this role.
        /// </summary>
        /// <value>The interface.</value>
        public Interface Interface { get; protected set; }

        /// <summary>
        /// Gets the internal linked roles of this role.
        /// </summary>
        /// <value>Internal linked roles.</value>
        public IList<Role> InternalLinkedRoles { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is connected to rule.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is connected to rule; otherwise, <c>false</c>.
        /// </value>
        public bool IsConnectedToRule { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether this instance is connected.
        /// Not to be used any where inside the code.
        /// It is required only for backend to store and retrieve back.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is connected; otherwise, <c>false</c>.
        /// </value>
        public bool IsConnected
        {
            get
            {
                // Reads through the "$IsConnected" parameter string, so the value follows the
                // solver value and not a field.
                return DataTypeUtils.DataTypeConverter.ConvertToBool(this.GetParameterValue("$IsConnected"));
            }

            set
            {
                this.SetParameterValue("$IsConnected", value.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is deferred.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is deferred, otherwise, <c>false</c>.
        /// </value>
        public bool IsDeferred { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is exploded.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is exploded; otherwise, <c>false</c>.
        /// </value>
        public bool IsExploded
        {
            get 
            {
                return this.isExploded;
            }

            protected set
            {
                // False is ignored: once a role is exploded it stays exploded, and setting true
                // also marks each nested Role ancestor.
                if (value)
                {
                    if (this.IsNestedInterface)
                    {
                        ((Role)this.Parent).IsExploded = true;
                    }

                    this.isExploded = true;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is internally connected.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is internally connected; otherwise, <c>false</c>.
        /// </value>
        public bool IsInternallyConnected
        {
            get 
            {
                return this.isInternallyConnected;
            }

            protected set
            {
                if (value)
                {
                    this.isInternallyConnected = true;
                }
                else
                {
                    // Clearing only sticks when no child role is still internally connected.
                    this.isInternallyConnected = false;

                    if (this.Objects != null && this.Objects.Count > 0)
                    {
                        foreach (var childInclude in this.Objects)
                        {
                            Role tcChildInclude = childInclude as Role;
                            if (tcChildInclude != null && tcChildInclude.IsInternallyConnected)
                            {
                                this.isInternallyConnected = true;
                                break;
                            }
                        }
                    }
                }

                // The value is passed up after this role's own field changes, so a parent decides
                // from current children fields.
                if (this.IsNestedInterface)
                {
                    ((Role)this.Parent).IsInternallyConnected = value;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is nested interface.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is nested interface; otherwise, <c>false</c>.
        /// </value>
        public bool IsNestedInterface
        {
            get { return this.Parent is Role; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is top level interface.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is top level interface; otherwise, <c>false</c>.
        /// </value>
        public bool IsTopLevelInterface
        {
            get
            {
                if (this.IsNestedInterface)
                {
                    return ((Role)this.Parent).IsTopLevelInterface;
                }
                else
                {
                    // If this role is a deferred object, we consider it to be top level
                    return this.Parent.Parent == null || this.IsDeferred;
                }
            }
        }

        /// <summary>
        /// Gets or sets the orientation of the role.
        /// </summary>
        /// <value>The orientation.</value>
        public OrientationType Orientation { get; set; }

        /// <summary>
        /// Gets the rule table of this Interface element.
        /// </summary>
        /// <value>The rule table for each interface element.</value>
        public RuleTable ElementRuleTable { get; private set; }

        /// <summary>
        /// Sets the default value for all the parameters inside this reference type.
        /// </summary>
        public override void SetDefaultValueForParameters()
        {
            foreach (ReferenceType referenceType in this.Objects.OfType<ReferenceType>())
            {
                referenceType.SetDefaultValueForParameters();
            }

            // Re-setting the current value makes "$IsConnected" run CalculateValue again now that
            // its parent's state is known.
            this.IsConnectedParameter.SetValue(this.IsConnectedParameter.GetStringValue());

            // The selection parameter is set separately because Role skips the base method, which
            // would also set every other parameter.
            if (this.SelectionParameter.Dependencies.Count == 0)
            {
                this.SelectionParameter.SetValue(this.SelectionParameter.DefaultValue);
            }

            foreach (IsConnectedParameter parameter in this.Parameters.OfType<IsConnectedParameter>().Where(p => p.GetStringValue() == null))
            {
                // IsConnectedParameter overrides may compute a value from null; ones already
                // holding a value are left alone.
                parameter.SetValue((string)null);
            }
        }

        /// <summary>
        /// Sets the exploded or internally connected.
        /// </summary>
        /// <param name="value">The value.</param>
        public void SetExplodedOrInternallyConnected(bool value)
        {
            if (this.IsTopLevelInterface)
            {
                this.IsInternallyConnected = value;
            }
            else
            {
                this.IsExploded = value;
            }
        }

        /// <summary>
        /// Synchronizes the internally connected value.
        /// </summary>
        /// <param name="value">The value.</param>
        public void SynchronizeInternallyConnectedValue(bool value)
        {
            this.isInternallyConnected = value;
        }

        /// <summary>
        /// Validates the rule defined in this reference type.
        /// </summary>
        /// <param name="isBuildRule">if set to <c>true</c> [is build rule].</param>
        /// <returns>true, if rule s valid. else false.</returns>
        public override bool ValidateRule(bool isBuildRule)
        {
            // Abstract interfaces always pass, and Optional ones pass outside a build check.
            if (this.Type == InterfaceType.Abstract)
            {
                return true;
            }
            else if (!isBuildRule && this.Type == InterfaceType.Optional)
            {
                return true;
            }
            else
            {
                bool isValid = true;

                // NestedInterface only cares for element check and internally connected.
                // TopLevelInterface cares for both element and object rule check.
                if (this.IsNestedInterface)
                {
                    if (this.IsInternallyConnected)
                    {
                        isValid = this.ElementRuleTable.Validate(isBuildRule);
                    }
                }
                else
                {
                    ////This if for only top level roles.
                    if (this.IsConnected)
                    {
                        isValid = this.ElementRuleTable.Validate(isBuildRule);
                        // The non-short-circuit '&' makes sure every child is validated even after
                        // one has failed.
                        isValid = this.Objects.OfType<ReferenceType>().Aggregate(isValid, (current, include) => current & include.ValidateRule(isBuildRule));
                    }
                }

                return isValid;
            }
        }

        /// <summary>
        /// Handles the Updated event of the selectionParameter.
        /// </summary>
        /// <param name="selectionParameter">Selection parameter which got updated.</param>
        protected override void SelectionParameterUpdated(Parameter selectionParameter)
        {
            bool selectionParametervalue = DataTypeUtils.DataTypeConverter.ConvertToBool(selectionParameter.GetStringValue());

            // "$Disable" true means disabled, so a state change happens only when IsEnabled still
            // equals the flag.
            if (this.IsEnabled == selectionParametervalue)
            {
                this.IsEnabled = !selectionParametervalue;

                if (!this.IsEnabled)
                {
                    foreach (InterfaceParameter parameter in this.Parameters.OfType<InterfaceParameter>())
                    {
                        // Disabling clears the interface parameter values; with the parent
                        // disabled, CalculateValue returns null anyway.
                        parameter.SetValue((string)null);
                    }

                    foreach (Role role in this.Objects.OfType<Role>())
                    {
                        // Child roles are disabled through their own selection parameters, so
                        // their own handlers run the same cascade.
                        role.SelectionParameter.SetValue(bool.TrueString, CanonicalType.Bool);
                    }

                    foreach (Role role in this.ExtendedRoles)
                    {
                        UpdateExtendedRole(role, false);
                    }
                }
                else
                {
                    foreach (InterfaceParameter parameter in this.Parameters.OfType<InterfaceParameter>())
                    {
                        if (parameter.Dependencies.Count > 0)
                        {
                            // On enabling, each parameter restores its value from its first
                            // internal dependency, then its first external one, then its default.
                            Parameter dependencyParameter = parameter.Dependencies[0];
                            parameter.SetValue(dependencyParameter.GetStringValue(), dependencyParameter.Type);
                        }
                        else if (parameter.ExternalDependencies.Count > 0)
                        {
                            ExternalLinkedParameter dependencyParameter = parameter.ExternalDependencies[0];
                            parameter.SetValue(dependencyParameter.Value, dependencyParameter.Type);
                        }
                        else
                        {
                            parameter.SetValue(parameter.DefaultValue, parameter.Type);
                        }
                    }

                    foreach (Role role in this.Objects.OfType<Role>())
                    {
                        role.SelectionParameter.SetValue(bool.FalseString, CanonicalType.Bool);
                    }

                    foreach (Role role in this.ExtendedRoles)
                    {
                        UpdateExtendedRole(role, true);
                    }
                }

                // Implicit elements are refreshed after the enable state and the parameter values
                // are both settled.
                Interface.UpdateRoleImplicitElements(this);
                foreach (Role linkedRole in this.InternalLinkedRoles)
                {
                    Interface.UpdateRoleImplicitElements(linkedRole);
                }

                foreach (ExternalLinkedRole externalRole in this.ExternalLinkedRoles)
                {
                    ((Template)this.RootParent).Solver.SetExternalLinkedRoleImplicitValues(this, externalRole);
                }
            }
        }

        /// <summary>
        /// Updates the extended role.
        /// </summary>
        /// <param name="role">The role.</param>
        /// <param name="internallyConnected">if set to <c>true</c> [internally connected].</param>
        private static void UpdateExtendedRole(Role role, bool internallyConnected)
        {
            bool isLinkedRoleConnected = internallyConnected;

            if (!internallyConnected)
            {
                // When disconnecting, an extended role stays connected while any of its extended
                // root roles is still enabled.
                if (role.ExtendedRootRoles.Any(extendedRootRole => extendedRootRole.IsEnabled))
                {
                    isLinkedRoleConnected = true;
                }
            }

            role.IsInternallyConnected = isLinkedRoleConnected;

            foreach (Role linkedRole in role.InternalLinkedRoles)
            {
                Interface.UpdateRoleImplicitElements(linkedRole);
            }
        }
    }
}
