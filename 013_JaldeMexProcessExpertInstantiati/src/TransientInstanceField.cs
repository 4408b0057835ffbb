/*
 * Takes a snapshot of a solver parameter as a serialisable data contract. It records the
 * parameter's identity, its value as a string, its canonical data type and category, a field kind
 * derived from the parameter's class, and a description of its parent. The constructor fills
 * everything once, and every property except Value has a private setter, so only Value can change
 * afterwards. FillType maps parameter subclasses to FieldType, and FillParentData classifies the
 * parent object and copies its template or role details.
 */
namespace JaldeMex.ProcessExpert.Instantiation
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Core.Enums;
    using JaldeMex.ProcessExpert.Solver;

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation")]
    public class TransientInstanceField
    {
        public TransientInstanceField(Parameter parameter)
        {
            this.Description = parameter.Description;
            this.Identifier = parameter.Identifier;
            this.ParentPath = parameter.ParentPath;
            // The value is stored as text from GetStringValue, whatever DataType is.
            this.Value = parameter.GetStringValue();
            this.DataType = parameter.Type;
            this.Category = parameter.Category;
            this.FillType(parameter);
            this.FillParentData(parameter.Parent);
        }

        [DataMember]
        public string Identifier { get; private set; }

        [DataMember]
        public string Category { get; private set; }

        [DataMember]
        public string Description { get; private set; }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods", Justification = "Here the property Type refers to TransientInstanceFieldType")]
        public FieldType Type { get; private set; }

        [DataMember]
        public CanonicalType DataType { get; private set; }

        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public string ParentPath { get; private set; }

        [DataMember]
        public StructType ParentType { get; private set; }

        [DataMember]
        public string ParentTemplateIdentifier { get; private set; }

        [DataMember]
        public string ParentTemplateVersion { get; private set; }

        [DataMember]
        public string ParentTemplateDescription { get; private set; }

        [DataMember]
        public string ParentInterfaceRole { get; private set; }

        [DataMember]
        public string ParentTemplateType { get; private set; }

        /// <summary>
        /// Checks run in order: implicit, then literal, then direction. The first match returns, so
        /// for a class that passed more than one check the earlier one decides.
        /// </summary>
        private void FillType(Parameter parameter)
        {
            if (parameter is ImplicitParameter)
            {
                this.Type = FieldType.ImplicitParameter;
                return;
            }

            if (parameter is LiteralParameter)
            {
                this.Type = FieldType.Constant;
                return;
            }

            var directionParameter = parameter as DirectionParameter;
            if (directionParameter != null)
            {
                // In and PostExec both map to InputPin, Out maps to OutputPin, and any other
                // direction maps to Parameter.
                switch (directionParameter.Direction)
                {
                    case DirectionType.In:
                        this.Type = FieldType.InputPin;
                        break;
                    case DirectionType.Out:
                        this.Type = FieldType.OutputPin;
                        break;
                    case DirectionType.PostExec:
                        this.Type = FieldType.InputPin;
                        break;
                    default:
                        this.Type = FieldType.Parameter;
                        break;
                }

                return;
            }

            // Any other parameter class is reported as Parameter.
            this.Type = FieldType.Parameter;
        }

        /// <summary>
        /// Starts from Undefined and empty strings. The checks do not exclude one another, so a
        /// later match overwrites an earlier one. Precedence runs Template, then Role, then
        /// Function, then participant or document link.
        /// </summary>
        private void FillParentData(SolverObject parent)
        {
            var parentType = StructType.Undefined;
            var templateIdentifier = string.Empty;
            var templateVersion = string.Empty;
            var templateDescription = string.Empty;
            var interfaceRoleIdentifier = string.Empty;
            var templateType = string.Empty;

            // A DocumentLinkElement is also reported as ParticipantElement, carrying only its
            // identifier.
            if (parent is ParticipantElement || parent is DocumentLinkElement)
            {
                // is a participant element
                parentType = StructType.ParticipantElement;
                templateIdentifier = parent.Identifier;
            }

            var function = parent as Function;
            if (function != null)
            {
                parentType = StructType.Function;
                // The runtime class name and a space are prefixed. For example, class name Calc
                // and identifier F1 give "Calc F1".
                templateIdentifier = function.GetType().Name + ' ' + function.Identifier;
            }

            var scope = parent as Role;
            if (scope != null)
            {
                // A Role is reported as Interface with its role identifier, and the template type
                // stays empty.
                parentType = StructType.Interface;
                templateIdentifier = scope.TemplateIdentifier;
                templateVersion = scope.TemplateVersion;
                templateDescription = scope.TemplateDescription;
                interfaceRoleIdentifier = scope.RoleIdentifier;
            }

            var template = parent as Template;
            if (template != null)
            {
                // Only a Template sets the template type.
                parentType = StructType.Template;
                templateIdentifier = template.TemplateIdentifier;
                templateVersion = template.TemplateVersion;
                templateDescription = template.TemplateDescription;
                templateType = template.TemplateType;
            }

            // For a null parent every check fails, so the type stays Undefined and all strings
            // stay empty.
            this.ParentType = parentType;
            this.ParentTemplateIdentifier = templateIdentifier;
            this.ParentTemplateVersion = templateVersion;
            this.ParentTemplateDescription = templateDescription;
            this.ParentInterfaceRole = interfaceRoleIdentifier;
            this.ParentTemplateType = templateType;
        }
    }
}
