using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.Solver
{
    /// <summary>
    /// Base implementation of a template (i.e. a template definition or a template instance).
    /// </summary>
    /// <remarks>
    /// The class implement an 'Initializer' functionality using a parameters scheme.  A
    /// template exposes a 'Selection' parameter to control whether the instance is enabled or 
    /// not, as well as a set of parameters corresponding to each advertised varaiations.
    /// </remarks>
    public abstract class Template : ReferenceType
    {
        /// <summary>
        /// Create a new template definition or instance.
        /// </summary>
        /// <param name="solver">The solver interface to delegate to.</param>
        /// <param name="identifier">The template definition identifier.</param>
        /// <param name="id">The instance ID</param>
        protected Template(IExternalSolver solver, string identifier, long id)
        {
            // Initialize the solver elements
            if (solver != null)
            {
                // Elements are taken from the solver only when one is supplied; the
                // identifier-only constructor passes null and an instance id of -1.
                this.Elements = solver.Elements;
            }

            // Initialize the template
            this.IsEnabled = true;
            this.Solver = solver;
            this.InstanceId = id;
            this.Identifier = identifier;

            // Create the solver template-specific parameters.
            var selectionParameter = new SelectionParameter("$Selection", false);

            // The selection parameter is added first so it exists before the implicit parameters
            // that handlers below may touch.
            this.AddParameter(selectionParameter);

            this.IdentifierParameter = new ImplicitParameter("$InstanceID", CanonicalType.String)
            {
                Category = "$System",
                Description = PropertyConstants.InstanceIdPropertyDescription,
            };

            this.AddParameter(this.IdentifierParameter);

            // Create the name implicit parameter
            var nameParameter = new ImplicitParameter(PropertyConstants.NameProperty, CanonicalType.String)
            {
                Category = "$System", Description = PropertyConstants.NamePropertyDescription
            };

            this.AddParameter(nameParameter);

            this.DescriptionParameter = new ImplicitParameter("$Description", CanonicalType.String)
            {
                Category = "$System",
                Description = PropertyConstants.DescriptionPropertyDescription,
            };

            this.AddParameter(this.DescriptionParameter);

            this.AreaParameter = new ImplicitParameter("$Area", CanonicalType.Int)
            {
                Category = "$System",
                Description = PropertyConstants.AreaPropertyDescription,
            };
            this.AddParameter(this.AreaParameter);

            this.SelectionParameter = selectionParameter;

            // Handlers are attached before the name is synchronized, so setting the name can
            // already raise update events.
            this.SelectionParameter.ValueUpdated += SelectionParameterUpdated;
            this.IdentifierParameter.ValueUpdated += this.ImplicitParameterValueUpdated;
            this.DescriptionParameter.ValueUpdated += this.ImplicitParameterValueUpdated;
            this.AreaParameter.ValueUpdated += this.AreaParameterValueUpdated;
            nameParameter.SynchronizeData(identifier, true, null);

            // Initializes the element rule table.
            this.ElementRuleTable = new RuleTable("Element Rule", RuleTableType.Element);
            this.InterfaceRuleTable = new RuleTable("Interface Rule", RuleTableType.Interface);
        }

        /// <summary>
        /// Create a new template definition or instance.
        /// </summary>
        /// <param name="identifier">The template definition identifier.</param>
        protected Template(string identifier)
            : this(null, identifier, -1)
        {
        }

        /// <summary>
        /// Gets the facets of the template.
        /// </summary>
        public abstract IList<Template> Facets { get; }

        public Parameter AreaParameter { get; }

        /// <summary>
        /// Gets the description parameter of the template instance.
        /// </summary>
        public Parameter DescriptionParameter { get; }

        /// <summary>
        /// Gets the identifier parameter of the template instance.
        /// </summary>
        public Parameter IdentifierParameter { get; }

        /// <summary>
        /// Gets the element rule table having the element level rules of the Template.
        /// </summary>
        public RuleTable ElementRuleTable { get; private set; }

        /// <summary>
        /// Gets a value that indicates whether the reference type is valid.
        /// </summary>
        public override bool IsValid => this.IsDataValid && this.IsElementRuleValid && this.IsInterfaceElementRuleValid && this.IsInterfaceRuleValid;

        /// <summary>
        /// Gets the instance identifier of the template instance.
        /// </summary>
        public long InstanceId { get; protected set; }

        /// <summary>
        /// Gets the interface rule table having the interface level rules of the Template.
        /// </summary>
        public RuleTable InterfaceRuleTable { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the element rules defined in the interface roles are valid.
        /// </summary>
        public bool IsInterfaceElementRuleValid { get; protected set; }

        /// <summary>
        /// Gets a value indicating whether the interface rules defined in the interface roles are valid.
        /// </summary>
        public bool IsInterfaceRuleValid { get; protected set; }

        public string IdentifierValidationRegex { get; set; }

        /// <summary>
        /// Gets the solver interface, or null if not applicable.
        /// </summary>
        public IExternalSolver Solver { get; }

        /// <summary>
        /// The list of interfaces exposed by this template.
        /// </summary>
        public virtual IList<Role> ExposedInterfaces
        {
            // A new list is built on every read: child roles followed by two fresh null roles, one
            // InOut and one Out.
            get
            {
                var exposedInterfaces = new List<Role>();

                // Include the children roles.
                var childrenRoles = this.Objects.OfType<Role>();
                exposedInterfaces.AddRange(childrenRoles);

                // Expose the null roles.
                var roleA = new NullInterfaceRoleA("NullInterfaceRoleA")
                {
                    Orientation = OrientationType.Left
                };
                exposedInterfaces.Add(roleA);

                var roleB = new NullInterfaceRoleB("NullInterfaceRoleB")
                {
                    Orientation = OrientationType.Right
                };
                exposedInterfaces.Add(roleB);

                return exposedInterfaces;
            }
        }

        /// <summary>
        /// The list of parameters exposed by this template.
        /// </summary>
        public virtual IList<Parameter> ExposedParameters
        {
            get
            {
                var exposedParameters = new List<Parameter>();

                // Literal and selection parameters are internal to the template and are never
                // exposed.
                exposedParameters.AddRange(
                    this.Parameters.Where(
                        p => !(p is LiteralParameter) && !(p is SelectionParameter)));

                return exposedParameters;
            }
        }

        /// <summary>
        /// Gets all the DocumentLinkElements exposed by this template.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.CsParser", "SA0102:SyntaxException", Justification = "StyleCop does not support c#6 ?. syntax")]
        public virtual IList<DocumentLinkElement> AllDocumentLinkElements => this.Objects.OfType<DocumentLinkElement>().ToList();

        /// <summary>
        /// Gets the Identifier parameters exposed by this template, which includes all the IdentifierParameters defined in the child templates.
        /// </summary>
        public IList<Parameter> IdentifierParameters
        {
            get
            {
                var res = new List<Parameter>();

                foreach (var t in this.Objects.OfType<Template>())
                {
                    res.AddRange(t.IdentifierParameters);
                }

                // The template's own $InstanceID comes after those of all nested templates,
                // whether or not they are enabled.
                res.Add(this.GetParameter("$InstanceID"));

                return res;
            }
        }

        /// <summary>
        /// Gets all the <see cref="ParticipantElement"/> elements contained in this template.
        /// </summary>
        /// <remarks>
        /// Slots are exposed through optional roles. They are only meaningful during solving time.
        /// </remarks>
        public IEnumerable<ParticipantElement> ParticipantElements => this.Objects.OfType<ParticipantElement>();

        /// <summary>
        /// Runs the magic functions of this template, then recurses only into enabled child
        /// templates.
        /// </summary>
        public void ExecuteMagicFunctions()
        {
            foreach (var f in this.Objects.OfType<MagicFunction>())
            {
                f.ExecuteWithDefaultValue();
            }

            // Now also for enabled child templates
            foreach (Template t in this.Objects.OfType<Template>().Where(inc => inc.IsEnabled))
            {
                t.ExecuteMagicFunctions();
            }
        }

        public bool HasMagicFunction()
        {
            return this.Objects.OfType<MagicFunction>().Any() || this.Objects.OfType<Template>().Where(inc => inc.IsEnabled).Any(include => include.HasMagicFunction());
        }

        /// <summary>
        /// Validate the rule for templates
        /// </summary>
        /// <param name="isBuildRule">Flag to indicate if is build Validation or Compile Validation</param>
        /// <returns>Flag to indicate if the validation pass</returns>
        public override bool ValidateRule(bool isBuildRule)
        {
            // All three flags start as valid, so a disabled template always validates as true.
            this.IsElementRuleValid = true;
            this.IsInterfaceRuleValid = true;
            this.IsInterfaceElementRuleValid = true;

            if (this.IsEnabled)
            {
                this.IsElementRuleValid = this.ElementRuleTable.Validate(isBuildRule);
                this.IsInterfaceRuleValid = this.InterfaceRuleTable.Validate(isBuildRule);

                foreach (var referenceType in this.Objects.OfType<ReferenceType>())
                {
                    // Children that fail merge their flags in: a child template contributes all
                    // three, while any other reference type counts only toward the
                    // interface-element flag.
                    if (!referenceType.ValidateRule(isBuildRule))
                    {
                        if (referenceType is Template child)
                        {
                            this.IsElementRuleValid &= child.IsElementRuleValid;
                            this.IsInterfaceElementRuleValid &= child.IsInterfaceElementRuleValid;
                            this.IsInterfaceRuleValid &= child.IsInterfaceRuleValid;
                        }
                        else
                        {
                            this.IsInterfaceElementRuleValid &= referenceType.IsElementRuleValid;
                        }
                    }
                }
            }

            return this.IsElementRuleValid && this.IsInterfaceRuleValid && this.IsInterfaceElementRuleValid;
        }

        protected override void SelectionParameterUpdated(Parameter selectionParameter)
        {
            // The selection value arrives as a string, so it is converted here; nothing below runs
            // unless the enabled state actually changes, which makes repeated writes of the same
            // value harmless.
            bool newValue = DataTypeConverter.ConvertToBool(selectionParameter.GetStringValue());
            if (this.IsEnabled != newValue)
            {
                this.IsEnabled = newValue;

                // Reset internal parameter executed state.
                if (!this.IsEnabled)
                {
                    // Unset the parameters
                    foreach (var p in this.Parameters.Where(p => p.Identifier != "$Selection"))
                    {
                        p.SetValue((string)null);
                    }

                    // Disable the interface
                    foreach (var referenceType in this.Objects.OfType<ReferenceType>())
                    {
                        // A role's .Selection is true, otherwise false.
                        string newSelection = referenceType is Role ? bool.TrueString : bool.FalseString;
                        // On disable the polarity is inverted: roles are switched on and every
                        // other child reference type is switched off, and each selection's
                        // executed state is reset so re-enabling can apply dependencies again.
                        referenceType.SelectionParameter.SetValue(newSelection, CanonicalType.Bool);
                        referenceType.SelectionParameter.ResetExecution();
                    }

                    // Reset the function execution state
                    foreach (var function in this.Objects.OfType<Function>())
                    {
                        function.ResetExecution();
                    }
                }
                else
                {
                    // Set the parameters
                    foreach (var p in this.Parameters.Where(p => p.Identifier != "$Selection"))
                    {
                        // On enable, a parameter that has dependencies takes the first
                        // dependency's current value and type; otherwise it falls back to its
                        // default value.
                        if (p.Dependencies.Count > 0)
                        {
                            var dependency = p.Dependencies[0];
                            p.SetValue(dependency.GetStringValue(), dependency.Type);
                        }
                        else
                        {
                            p.SetValue(p.DefaultValue);
                        }
                    }

                    // Enable the interface
                    foreach (var referenceType in this.Objects.OfType<ReferenceType>())
                    {
                        // Only set .Selection if there is no dependency
                        if (referenceType.SelectionParameter.Dependencies.Count == 0)
                        {
                            // A role's .Selection is false, otherwise true.
                            string newSelection = referenceType is Role ? bool.FalseString : bool.TrueString;
                            referenceType.SelectionParameter.SetValue(newSelection, CanonicalType.Bool);
                        }
                    }

                    // Execute the built-in functions not yet executed
                    foreach (var function in this.Objects.OfType<Function>())
                    {
                        // Only functions not yet executed run, so a template switched off and back
                        // on does not repeat work already done while it was enabled.
                        if (!function.HasExecuted)
                        {
                            function.ExecuteWithDefaultValue();
                        }
                    }

                    // Reset child's .Selection parameters and execute built-in functions
                    foreach (var referenceType in this.Objects.OfType<ReferenceType>())
                    {
                        // Dependency-driven selections are applied after the functions, so they
                        // read values those functions may have just produced; only selections not
                        // yet executed are touched.
                        if (!referenceType.SelectionParameter.HasExecuted
                            && referenceType.SelectionParameter.Dependencies.Count > 0)
                        {
                            var value = referenceType.SelectionParameter.Dependencies[0].GetStringValue();
                            referenceType.SelectionParameter.SetValue(value, CanonicalType.Bool);
                        }
                    }

                    // The area is copied from the parent when the template has a Template
                    // parent.
                    if (this.Parent is Template parentTemplate)
                    {
                        AreaParameter.SetValue(parentTemplate.AreaParameter);
                    }
                }
            }
        }

        private void AreaParameterValueUpdated(Parameter parameter)
        {
            foreach (var t in this.Objects.OfType<Template>())
            {
                // A new area value is passed down to each direct child template, which forwards it
                // in turn through its own handler.
                t.SetParameterValue("$Area", parameter.GetStringValue());
            }
        }

        private void ImplicitParameterValueUpdated(Parameter parameter)
        {
            if (parameter.Identifier == "$InstanceID")
            {
                this.ValidateIdentifier(parameter);

                // If instanceId is updated, all nested full path parameters inside template need to be updated.
                foreach (var solverObject in this.IdentifierToObjectMap.Values)
                {
                    // A parameter’s $FullName is calculated only when it is updated.
                    foreach (var p in solverObject.Parameters.Where(p => p.Identifier.Contains("$FullName")))
                    {
                        // If parameter's $FullName parameter is already set, it's not necassary to re-set it.
                        if (string.IsNullOrWhiteSpace(p.GetValue() as string))
                        {
                            p.SetValue(p.CalculateFullNameParameterValue(p.FullPath));
                        }
                    }
                }
            }

            // Synchronize the template's connected instance implicit values.
            if (this.Parent == null)
            {
                if (parameter.FullPath == "$InstanceID")
                {
                    this.Identifier = parameter.GetStringValue();

                    // Magic functions run again after the identifier changes so their results
                    // follow the new identifier.
                    this.ExecuteMagicFunctions();
                }
                else if (parameter.FullPath == "$Description")
                {
                    this.Description = parameter.GetStringValue();
                }

                var exposedInterfaces = this.ExposedInterfaces;

                // Synchronize the exposed roles external linked roles values.
                foreach (var role in exposedInterfaces)
                {
                    foreach (var externalLinkedRole in role.ExternalLinkedRoles)
                    {
                        ((Template)this.RootParent).Solver.SetExternalLinkedRoleImplicitValues(role, externalLinkedRole);
                    }
                }

                // Synchronize the connected argument
                var connectedArguments = this.AllReferenceType.OfType<Role>()
                    .Where(role => role.IsConnected).Except(exposedInterfaces);
                foreach (var connectedArgument in connectedArguments)
                {
                    switch (parameter.Identifier)
                    {
                        case "$InstanceID":
                            connectedArgument.ConnectedInstanceIdentifier = parameter.GetStringValue();
                            break;

                        case "$Description":
                            connectedArgument.ConnectedInstanceDescription = parameter.GetStringValue();
                            break;
                    }
                }
            }
        }

        private void ValidateIdentifier(Parameter parameter)
        {
            Template root = (Template)this.RootParent;
            string pattern = root.IdentifierValidationRegex;
            string stringValue = parameter.GetStringValue();

            // A disabled template, a blank value or no pattern on the root counts as valid, and
            // any earlier error message is cleared.
            if (!this.IsEnabled || string.IsNullOrWhiteSpace(stringValue) || string.IsNullOrWhiteSpace(pattern))
            {
                parameter.IsValid = true;
                parameter.ValidationErrorMessage = string.Empty;
                return;
            }

            var r = new Regex(root.IdentifierValidationRegex);
            var bPattenMatched = r.IsMatch(stringValue);

            // A MaxLength of 0 means there is no length limit.
            bool bLengthValid = parameter.MaxLength == 0 || stringValue.Length <= parameter.MaxLength;
            // When both checks fail, one combined message is reported instead of two separate
            // ones.
            if (!bPattenMatched && !bLengthValid)
            {
                parameter.IsValid = false;
                parameter.ValidationErrorMessage = string.Format(
                    CultureInfo.InvariantCulture, Resources.LengthAndCharacterIsInvalid, stringValue, parameter.MaxLength);
                return;
            }

            if (!bPattenMatched)
            {
                // A value that fails the pattern but parses as a number gets the message asking
                // for at least one character, since a digits-only identifier is the likely cause.
                bool bIsaNumber = double.TryParse(stringValue, out _);

                if (bIsaNumber)
                {
                    parameter.ValidationErrorMessage = string.Format(CultureInfo.InvariantCulture, Resources.AtleastSingleCharacter, stringValue);
                }
                else
                {
                    parameter.ValidationErrorMessage = string.Format(CultureInfo.InvariantCulture, Resources.CharacterIsInvalid, stringValue);
                }

                parameter.IsValid = false;
                return;
            }

            if (!bLengthValid)
            {
                parameter.IsValid = false;
                parameter.ValidationErrorMessage = string.Format(
                    CultureInfo.InvariantCulture, Resources.LengthIsInvalid, stringValue, parameter.MaxLength);
                return;
            }

            parameter.IsValid = true;
            parameter.ValidationErrorMessage = string.Empty;
        }
    }
}
