using System;

using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Solver
{
    /// <summary>
    /// A class that represents cells in rule tables
    /// </summary>
    public class RuleCell
    {
        /// <summary>
        /// Marks the parameter as referenced by a rule; a null parameter throws here.
        /// </summary>
        public RuleCell(string identifier, RuleType ruleType, Parameter parameter)
        {
            Init(identifier, ruleType);

            ReferenceParameter = parameter;
            parameter.IsConnectedToRule = true;
        }

        /// <summary>
        /// Role-based cells leave ReferenceParameter null, so they only work in tables handled by
        /// ValidateInterfaceElementRule.
        /// </summary>
        public RuleCell(string identifier, RuleType ruleType, Role role)
        {
            Init(identifier, ruleType);

            ReferenceRole = role;
            role.IsConnectedToRule = true;
        }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        public string Identifier { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether this cell has any significance during build time validation scenarios
        /// </summary>
        public bool IsBuildRule { get; set; }

        /// <summary>
        /// Gets the value.
        /// Returns true if the validation was successful.
        /// </summary>
        public bool IsValid { get; private set; }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        public RuleRow Parent { get; internal set; }

        /// <summary>
        /// Gets the reference type.
        /// </summary>
        public Parameter ReferenceParameter { get; private set; }

        /// <summary>
        /// Gets the reference role.
        /// </summary>
        public Role ReferenceRole { get; private set; }

        /// <summary>
        /// Gets the type of the rule.
        /// </summary>
        public RuleType RuleType { get; private set; }

        /// <summary>
        /// Gets the value.
        /// Represents the value of the cell after execution.
        /// </summary>
        public bool Value { get; private set; }

        /// <summary>
        /// Returns IsValid, while Value records whether the reference was found connected.
        /// </summary>
        public bool Validate(bool isBuildRule)
        {
            IsValid = true;

            bool isConnected;
            RuleType ruleType = RuleType;

            // Build-only cells are skipped outside a build pass: they report valid and leave Value
            // as it was.
            if (IsBuildRule && !isBuildRule)
            {
                IsValid = true;
                return true;
            }

            // Template and Interface tables read the parameter as a boolean, so these cells need a
            // ReferenceParameter; role-only cells would throw here.
            if (Parent.Parent.TableType == RuleTableType.Template || Parent.Parent.TableType == RuleTableType.Interface)
            {
                isConnected = ValidateTemplateRule(ruleType);
            }
            else
            {
                isConnected = ValidateInterfaceElementRule(ruleType);
            }

            // Value is set even when the cell fails, so callers can see the actual connection
            // state.
            Value = isConnected;
            return IsValid;
        }

        /// <summary>
        /// Connection is the parameter's value converted to bool. A Required cell fails when it is
        /// false; an Optional cell fails when it is true.
        /// </summary>
        private bool ValidateTemplateRule(RuleType ruleType)
        {
            bool isConnected = DataTypeUtils.DataTypeConverter.ConvertToBool(ReferenceParameter.GetStringValue());

            // These conditions represent internal state machine. Refer to four state machine in the notes.
            // Building rules are computed at build time.
            if ((ruleType == RuleType.Required && !isConnected) || (ruleType == RuleType.Optional && isConnected))
            {
                IsValid = false;
            }

            return isConnected;
        }

        /// <summary>
        /// A parameter counts as connected when its string value is non-null; without a parameter,
        /// the role's internal connection decides.
        /// </summary>
        private bool ValidateInterfaceElementRule(RuleType ruleType)
        {
            bool isConnected;

            if (ReferenceParameter != null)
            {
                isConnected = ReferenceParameter.GetStringValue() != null;
            }
            else
            {
                isConnected = ReferenceRole.IsInternallyConnected;
            }

            // These conditions represent internal state machine. Refer to four state machine in the notes.
            // Building rules are computed at build time.
            if ((ruleType == RuleType.Required && !isConnected) || (ruleType == RuleType.Optional && isConnected))
            {
                IsValid = false;
            }

            return isConnected;
        }

        /// <summary>
        /// Initializes the specified identifier.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <param name="ruleType">Type of the rule.</param>
        private void Init(string identifier, RuleType ruleType)
        {
            Identifier = identifier;
            RuleType = ruleType;

            // Cells start valid, so an unvalidated cell does not fail its row.
            IsValid = true;
        }
    }
}
