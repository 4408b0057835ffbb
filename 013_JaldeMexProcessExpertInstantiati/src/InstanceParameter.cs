/*
 * Holds a solver Parameter as it appears inside one Instance. It keeps its own persisted copy of
 * the parameter's alias, type, category, enumerations, format and default value, plus an editable
 * expression and a value. InitValues copies those fields from the solver parameter at construction
 * and again whenever Update receives a Parameter. Each property setter compares the new value with
 * its backing field, and only on a difference stores it and calls OnModified with the property
 * name, new value and old value. Update keeps a user-edited Expression but lets one that still
 * matches the default follow the new default.
 */
namespace JaldeMex.ProcessExpert.Instantiation
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.Serialization;

    using Core;
    using Core.Enums;
    using Data.Attribute;

    using Solver;

    /// <summary>
    /// Represents a parameter in an instance at desing-time.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation")]
    [Persistible]
    public class InstanceParameter : InstanceMember
    {
        /// <summary>
        /// In this class each backing field is assigned only inside its property's setter, so every
        /// stored change passes through the OnModified call there.
        /// </summary>
        [Persistent]
        private string aliasValue;

        [Persistent]
        private string categoryValue;
        
        [Persistent]
        private string defaultValueValue;
        
        [Persistent]
        private IList<Enumeration> enumerationsValue;

        /// <summary>
        /// The expression
        /// </summary>
        [Persistent]
        private string expressionValue;
        
        /// <summary>
        /// The type of the parameter.
        /// </summary>
        [Persistent]
        private CanonicalType typeValue;

        [Persistent]
        private string valueValue;

        /// <summary>
        /// The parameter format.
        /// </summary>
        [Persistent]
        private string formatValue;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="InstanceParameter" /> class.
        /// </summary>
        /// <param name="instance">The instance in which the parameter exists.</param>
        /// <param name="parameter">The parameter.</param>
        public InstanceParameter(Parameter parameter, Instance instance)
            : base(parameter, instance)
        {
            // InitValues runs first so that DefaultValue is filled before Expression is seeded
            // from it below.
            this.InitValues(parameter);
            this.IsParentEnabled = true;
            // For a selection parameter, the exposed element at ParentPath receives the
            // parameter's default selection state. When no such element is found, nothing is set.
            if (parameter is SelectionParameter)
            {
                var structure = this.Instance.GetExposedElement(this.ParentPath);
                if (structure != null)
                {
                    structure.SelectionParameterValue = ((SelectionParameter)parameter).IsSelectedByDefault;
                }
            }

            // A new parameter starts with its expression equal to the default. Update later relies
            // on this to tell an untouched expression from an edited one.
            this.Expression = this.DefaultValue;
        }

        /// <summary>
        /// Gets the instance <see cref="Alias" />.
        /// </summary>
        [DataMember]
        [Persistent]
        public string Alias
        {
            get
            {
                return this.aliasValue;
            }

            // Private: in this class the alias is set only through InitValues, from the solver
            // parameter.
            private set
            {
                if (this.aliasValue != value)
                {
                    var oldValue = this.aliasValue;
                    this.aliasValue = value;
                    this.OnModified("Alias", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets the parameter <see cref="Category" />.
        /// </summary>
        [DataMember]
        [Persistent]
        public string Category
        {
            get
            {
                return this.categoryValue;
            }

            private set
            {
                if (this.categoryValue != value)
                {
                    var oldValue = this.categoryValue;
                    this.categoryValue = value;
                    this.OnModified("Category", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets the parameter <see cref="DefaultValue" />.
        /// </summary>
        [DataMember]
        [Persistent]
        public string DefaultValue
        {
            get
            {
                return this.defaultValueValue;
            }

            internal set
            {
                if (this.defaultValueValue != value)
                {
                    var oldValue = this.defaultValueValue;
                    this.defaultValueValue = value;
                    this.OnModified("DefaultValue", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets the parameter <see cref="Enumerations" />.
        /// </summary>
        [DataMember]
        [Persistent]
        public IList<Enumeration> Enumerations
        {
            get
            {
                return this.enumerationsValue;
            }

            // IList is compared by reference, so assigning the same list instance raises no
            // modification, while a different list with equal items does.
            private set
            {
                if (this.enumerationsValue != value)
                {
                    var oldValue = this.enumerationsValue;
                    this.enumerationsValue = value;
                    this.OnModified("Enumerations", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets the parameter <see cref="Expression" />.
        /// </summary>
        [Persistent]
        [DataMember]
        public string Expression
        {
            get
            {
                return this.expressionValue;
            }

            // Expression is the only public setter among these properties; assigning the same
            // string again is ignored.
            set
            {
                if (this.expressionValue != value)
                {
                    var oldValue = this.expressionValue;
                    this.expressionValue = value;
                    this.OnModified("Expression", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets the attribute <see cref="Type" />.
        /// </summary>
        [DataMember]
        [Persistent]
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods", Justification = "Ok to suppress, for InstanceParameter Type is CanonicalType")]
        public CanonicalType Type
        {
            get
            {
                return this.typeValue;
            }

            private set
            {
                if (this.typeValue != value)
                {
                    var oldValue = this.typeValue;
                    this.typeValue = value;
                    this.OnModified("Type", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets the instance <see cref="Value" />.
        /// </summary>
        [DataMember]
        [Persistent]
        public string Value
        {
            get
            {
                return this.valueValue;
            }

            internal set
            {
                if (this.valueValue != value)
                {
                    var oldValue = this.valueValue;
                    this.valueValue = value;
                    this.OnModified("Value", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets the parameter <see cref="Format" />.
        /// </summary>
        [DataMember]
        [Persistent]
        public string Format
        {
            get
            {
                return this.formatValue;
            }

            private set
            {
                if (this.formatValue != value)
                {
                    var oldValue = this.formatValue;
                    this.formatValue = value;
                    this.OnModified("Format", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Updates the using the specified <see cref="SolverItem" />.
        /// </summary>
        /// <param name="item">The solver <see cref="SolverItem" />.</param>
        public override void Update(SolverItem item)
        {
            // The base update runs first. The parameter-specific fields are refreshed only when
            // the solver item is a Parameter.
            base.Update(item);
            if (item is Parameter)
            {
                // The old default is captured before InitValues overwrites DefaultValue, because
                // the comparison below needs the previous value.
                string oldDefaultValue = this.DefaultValue;

                var itemParam = (Parameter)item;
                this.InitValues(itemParam);

                // The expression is reset when it is blank or still equals the old default,
                // ignoring case. With old default "10" and new default "20", an expression of "10"
                // becomes "20", while an edited "15" is kept.
                if (string.IsNullOrWhiteSpace(this.Expression) ||
                    (!string.IsNullOrWhiteSpace(this.Expression) && this.Expression.Equals(oldDefaultValue, StringComparison.OrdinalIgnoreCase)))
                {
                    this.Expression = this.DefaultValue;
                }
            }
        }

        /// <summary>
        /// Initializes the values.
        /// </summary>
        /// <param name="parameter">The solver parameter.</param>
        private void InitValues(Parameter parameter)
        {
            this.Alias = parameter.Alias;
            this.Type = parameter.Type;
            this.Category = parameter.Category;
            this.Enumerations = parameter.Enumerations;
            this.IsLocked = parameter.IsLocked;
            this.Format = parameter.Format;
            SelectionParameter selectionParameter = parameter as SelectionParameter;
            // A selection parameter's default is its IsSelectedByDefault flag formatted with the
            // invariant culture, giving "True" or "False". Other parameters use their DefaultValue
            // string unchanged.
            this.DefaultValue = selectionParameter == null ? parameter.DefaultValue : selectionParameter.IsSelectedByDefault.ToString(CultureInfo.InvariantCulture);
        }
    }
}
