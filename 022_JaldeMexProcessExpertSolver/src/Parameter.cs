namespace JaldeMex.ProcessExpert.Solver
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Text;
    using Core;
    using Core.Enums;
    using DataTypeUtils;

    /// <summary>
    /// Defines parameter object inside BlockType, LogicBlock, Interface
    /// </summary>
    public class Parameter : SolverItem
    {
        /// <summary>
        /// Dependencies list of this parameter.
        /// </summary>
        private readonly IList<Parameter> dependencies;

        /// <summary>
        /// Dependents list of this parameter.
        /// </summary>
        private readonly IList<Parameter> dependents;

        /// <summary>
        /// Value of converted parameter.
        /// </summary>
        private CanonicalType convertedType;

        /// <summary>
        /// String value of this parameter.
        /// </summary>
        private string stringValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="Parameter" /> class.
        /// </summary>
        /// <param name="identifier">Parameter identifier.</param>
        /// <param name="type">CnaonicalType of value.</param>
        public Parameter(string identifier, CanonicalType type)
            : this(identifier, type, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Parameter" /> class.
        /// </summary>
        /// <param name="identifier">Parameter identifier.</param>
        /// <param name="type">CnaonicalType of value.</param>
        /// <param name="defaultValue">Default value of this parameter.</param>
        public Parameter(string identifier, CanonicalType type, string defaultValue)
            : this(identifier, type, defaultValue, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Parameter" /> class.
        /// </summary>
        /// <param name="identifier">Parameter identifier.</param>
        /// <param name="type">CnaonicalType of value.</param>
        /// <param name="defaultValue">Default value of this parameter.</param>
        /// <param name="category">Category of parameter.</param>
        public Parameter(string identifier, CanonicalType type, string defaultValue, string category)
        {
            // Parameters start valid, unmodified and with no value; stringValue stays null until
            // SetValue or SynchronizeData runs.
            this.Identifier = identifier;
            this.Type = type;
            this.DefaultValue = defaultValue;
            this.PropagateValueToDependent = true;

            this.Category = category;

            // -1 marks the parameter as not yet visited by the DFS in ReferenceType.DetectLoop.
            this.Index = -1;
            this.LowIndex = -1;

            this.IsValid = true;
            this.dependencies = new List<Parameter>();
            this.dependents = new List<Parameter>();

            this.Enumerations = new List<Enumeration>();
        }

        /// <summary>
        /// Event fired when parameter value updated.
        /// </summary>
        public event ParameterUpdatedEventHandler ValueUpdated;

        /// <summary>
        /// Event fired when parameter value updating.
        /// </summary>
        public event ParameterUpdatingEventHandler ValueUpdating;

        /// <summary>
        /// Gets or sets alias name of parameter.
        /// </summary>
        /// <value>Alias name of parameter.</value>
        public string Alias { get; set; }

        /// <summary>
        /// Gets or sets category of this parameter.
        /// </summary>
        /// <value>Category of parameter.</value>
        public string Category { get; set; }

        /// <summary>
        /// Gets the Actual Value of the data.
        /// For eg: If the Type is Decimal then the converted Type is Double with some decimal value.
        /// </summary>
        /// <value>Value of converted parameter.</value>
        public CanonicalType ConvertedType
        {
            get 
            {
                return this.convertedType;
            }

            protected set
            {
                // Writes are ignored unless Type is Decimal, so ConvertedType keeps its previous
                // value for every other type.
                if (this.Type == CanonicalType.Decimal)
                {
                    this.convertedType = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets default value of the parameter.
        /// </summary>
        /// <value>Default value of this parameter.</value>
        public string DefaultValue { get; set; }

        /// <summary>
        /// Gets dependencies list of this parameter.
        /// </summary>
        /// <value>Dependencies list of this parameter.</value>
        public IList<Parameter> Dependencies
        {
            get { return this.dependencies; }
        }

        /// <summary>
        /// Gets dependents list of this parameter.
        /// </summary>
        /// <value>Dependents list of this parameter.</value>
        public IList<Parameter> Dependents
        {
            get { return this.dependents; }
        }

        /// <summary>
        /// Gets the enumeration list of this parameter<see cref="Enumerations" />.
        /// </summary>
        /// <value>Enumeration list of this parameter.</value>
        public IList<Enumeration> Enumerations { get; private set; }

        /// <summary>
        /// Gets the full path of the parameter.
        /// </summary>
        /// <value>The full path of the parameter.</value>
        public override string FullPath
        {
            get 
            {
                StringBuilder fullPath = new StringBuilder(this.Identifier);

                // The topmost ancestor (the one whose Parent is null) is left out, so a parameter
                // X on object B under root A gives "B|X", not "A|B|X".
                for (SolverObject p = this.Parent; p != null && p.Parent != null; p = p.Parent)
                {
                    // Each ancestor is inserted at the front, so the path reads outermost first,
                    // joined by '|'.
                    fullPath.Insert(0, p.Identifier + "|");
                }

                return fullPath.ToString();
            }
        }

        /// <summary>
        /// Gets or sets the format of parameter.
        /// </summary>
        /// <value>The parameter format.</value>
        public string Format { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is connected to rule.
        /// </summary>
        /// <value>
        /// true If it belongs to the RuleTable.
        /// </value>
        public bool IsConnectedToRule { get; internal set; }

        /// <summary>
        /// Gets a value indicating whether this instance is deferred.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is deferred, otherwise, <c>false</c>.
        /// </value>
        public bool IsDeferred { get; internal set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is locked.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is locked, otherwise, <c>false</c>.
        /// </value>
        public bool IsLocked { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is valid.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this parameter is valid, otherwise, <c>false</c>.
        /// </value>
        public bool IsValid { get; set; }

        /// <summary>
        /// Gets or sets the max lenth of the string.
        /// </summary>
        /// <value>The max lenth of the string.</value>
        public uint MaxLength { get; set; }

        /// <summary>
        /// Gets or sets the validation error message.
        /// </summary>
        /// <value>The validation error message.</value>
        public string ValidationErrorMessage { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is modified.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is modified, otherwise, <c>false</c>.
        /// </value>
        public bool IsModified { get; set; }

        /// <summary>
        /// Gets the parent object.
        /// </summary>
        /// <value>The parent object.</value>
        public SolverObject Parent { get; internal set; }

        /// <summary>
        /// Gets the parent path.
        /// </summary>
        /// <value>The parent path.</value>
        public override string ParentPath
        {
            get
            {
                string parentPath = string.Empty;

                if (this.Parent != null)
                {
                    parentPath = this.Parent.FullPath;
                }

                return parentPath;
            }
        }

        /// <summary>
        /// Gets the root parent of the instance.
        /// </summary>
        /// <value>The root parent.</value>
        public SolverObject RootParent
        {
            get
            {
                // Throws if Parent has not been set; a parameter must be attached before
                // RootParent is read.
                return this.Parent.RootParent;
            }
        }

        /// <summary>
        /// Gets parameter <see cref="CanonicalType" />.
        /// </summary>
        /// <value>CanonicalType of this instance.</value>
        public CanonicalType Type { get; protected set; }

        /// <summary>
        /// Gets or sets validation expression.
        /// </summary>
        /// <value>Parameter validation expression.</value>
        public string ValidationExpression { get; set; }

        /// <summary>
        /// Gets or sets index of this solver object during DFS traversal.
        /// </summary>
        /// <value>Index of this solver object.</value>
        internal int Index { get; set; }

        /// <summary>
        /// Gets or sets low index of this solver object during DFS traversal.
        /// </summary>
        /// <value> Low index of this solver object.</value>
        internal int LowIndex { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance propagates its value to dependent.
        /// This will be usefull when some parameter want to set value in dependent
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [propagate value to dependent]; otherwise, <c>false</c>.
        /// </value>
        protected bool PropagateValueToDependent { get; set; }

        /// <summary>
        /// Method used to add enumeration for this parameter.
        /// </summary>
        /// <param name="enumeration">Enumeration tobe added.</param>
        public void AddEnumeration(Enumeration enumeration)
        {
            this.Enumerations.Add(enumeration);
        }

        /// <summary>
        /// Add dependency for this parameter.
        /// </summary>
        /// <param name="parameter">Parameter which will participate as depedency.</param>
        public virtual void AddDependency(Parameter parameter)
        {
            // Both sides of the link are updated so Dependencies and Dependents stay mirror
            // images; adding the same pair twice leaves duplicate entries on both lists.
            this.dependencies.Add(parameter);
            parameter.dependents.Add(this);
        }

        /// <summary>
        /// Add dependent for this parameter.
        /// </summary>
        /// <param name="parameter">Parameter which will participate as dependent.</param>
        public virtual void AddDependent(Parameter parameter)
        {
            // Mirror of AddDependency; calling both for the same pair links it twice.
            this.dependents.Add(parameter);
            parameter.dependencies.Add(this);
        }

        /// <summary>
        /// Gets the value in string format.
        /// </summary>
        /// <returns>Value in string format.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Supression is OK here")]
        public string GetStringValue()
        {
            return this.stringValue;
        }

        /// <summary>
        /// Gets the parameter value with right data type.
        /// </summary>
        /// <returns>Parameter value.</returns>
        public dynamic GetValue()
        {
            return DataTypeConverter.Convert(this.stringValue, this.Type, false);
        }

        /// <summary>
        /// Gets the value of this parameter with corresponding type supplied.
        /// </summary>
        /// <param name="convertNullToDefaultValue">If true, value for NULL will be default of type. otherwise null.</param>
        /// <returns>Parameter value.</returns>
        public dynamic GetValue(bool convertNullToDefaultValue)
        {
            return DataTypeConverter.Convert(this.stringValue, this.Type, convertNullToDefaultValue);
        }

        /// <summary>
        /// Remove dependency for this parameter.
        /// </summary>
        /// <param name="parameter">Parameter which will un participate as dependency.</param>
        public virtual void RemoveDependency(Parameter parameter)
        {
            // List.Remove drops only the first match, so one duplicated link survives per extra
            // add.
            this.dependencies.Remove(parameter);
            parameter.dependents.Remove(this);
        }

        /// <summary>
        /// Remove dependent of this parameter.
        /// </summary>
        /// <param name="parameter">Parameter which will un participate as dependent.</param>
        public virtual void RemoveDependent(Parameter parameter)
        {
            this.dependents.Remove(parameter);
            parameter.dependencies.Remove(this);
        }

        /// <summary>
        /// Synchronizes the data.
        /// </summary>
        /// <remarks>
        /// This method will be accessed only by SDK inorder to synchronize the data at once.
        /// This will not check the extensibility or updatability.This will not propogate to
        /// the dependents.
        /// </remarks>
        /// <param name="incomingValue">Incoming value.</param>
        /// <param name="state">Validation state.</param>
        /// <param name="validationErrorMessage">Validation error message.</param>
        public void SynchronizeData(
            string incomingValue,
            bool state,
            string validationErrorMessage)
        {
            // Sets the value directly: no events are raised, IsModified is untouched and
            // dependents are not updated.
            this.stringValue = incomingValue;
            this.IsValid = state;
            this.ValidationErrorMessage = validationErrorMessage;
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            return this.FullPath + ", " + this.stringValue + ", " + this.GetType();
        }

        /// <summary>
        /// Set the value of this parameter object with specified data type.
        /// </summary>
        /// <param name="incomingValue">Value to be set.</param>
        /// <param name="incomingType">CanonicalType of the value.</param>
        internal void SetValue(string incomingValue, CanonicalType incomingType)
        {
            // The push must be matched by the Pop below on every path; an exception from a handler
            // or a dependent leaves this parameter on SolverStack.
            SolverStack.Push(this);

            string calculatedValue = this.CalculateValue(incomingValue, incomingType);

            // Setting an equal value does nothing, which also stops propagation from going on
            // forever through a cycle whose values have settled.
            if (!string.Equals(this.stringValue, calculatedValue))
            {
                bool cancelled = false;
                // Handlers see the converted value and may veto it; on cancel the old value,
                // IsModified and dependents stay as they were.
                this.OnUpdating(calculatedValue, ref cancelled);

                if (!cancelled)
                {
                    // The value is stored before ValueUpdated fires, so handlers read the new
                    // value through GetStringValue.
                    this.stringValue = calculatedValue;
                    this.IsModified = true;
                    this.OnUpdated();

                    if (this.PropagateValueToDependent)
                    {
                        // Dependents are updated depth first, one after another, and each
                        // re-enters SetValue on its own.
                        this.SetDependentsValue();
                    }
                }
            }

            SolverStack.Pop();
        }

        /// <summary>
        /// Set the parameter value.
        /// </summary>
        /// <param name="incomingValue">Value to be set.</param>
        internal void SetValue(string incomingValue)
        {
            this.SetValue(incomingValue, this.Type);
        }

        /// <summary>
        /// Set the parameter value. taking from another parameter.
        /// </summary>
        /// <param name="parameter">Parameter object to be taken as reference.</param>
        internal void SetValue(Parameter parameter)
        {
            this.SetValue(parameter.stringValue, parameter.Type);
        }

        /// <summary>
        /// Gets the fully qualified value of this parameter.
        /// </summary>
        /// <param name="incomingValue">Parameter value.</param>
        /// <param name="incomingType">Type of the parameter.</param>
        /// <returns>Fully qualified value where updatability will be honoured.</returns>
        protected virtual string CalculateValue(string incomingValue, CanonicalType incomingType)
        {
            string calculatedValue = null;

            // When the parent object is disabled, the calculated value is null, so setting any
            // value clears the parameter.
            if (this.Parent.IsEnabled)
            {
                calculatedValue = this.CheckAndConvertValue(incomingValue, incomingType);
            }

            return calculatedValue;
        }

        /// <summary>
        /// Called when value updated.
        /// </summary>
        protected virtual void OnUpdated()
        {
            // Raised only after the value has changed and was not cancelled.
            if (this.ValueUpdated != null)
            {
                this.ValueUpdated(this);
            }
        }

        /// <summary>
        /// Called when value updating.
        /// </summary>
        /// <param name="newValue">New Value.</param>
        /// <param name="cancel">If set to true, then cancel the value setting.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "Supression is OK here")]
        protected virtual void OnUpdating(string newValue, ref bool cancel)
        {
            if (this.ValueUpdating != null)
            {
                // The converted value is computed only when a handler is attached, which saves the
                // conversion otherwise.
                dynamic convertedValue = DataTypeConverter.Convert(newValue, this.Type, false);
                this.ValueUpdating(this, convertedValue, ref cancel);
            }
        }

        /// <summary>
        /// Set the value of dependent parameters.
        /// </summary>
        protected void SetDependentsValue()
        {
            foreach (Parameter dependentParameter in this.Dependents)
            {
                // Each dependent gets the raw string along with this parameter's Type, and
                // converts it in its own CheckAndConvertValue.
                var valueToSet = this.stringValue;
                
                // The calculation part for "$FullName" is custom and it's done here.
                if (dependentParameter.Identifier.EndsWith("$FullName"))
                {
                    valueToSet = this.CalculateFullNameParameterValue(dependentParameter.FullPath);
                }

                dependentParameter.SetValue(valueToSet, this.Type);
            }
        }

        /// <summary>
        /// Check and convert the value in the incomming parameter to match the expected value in target parameter.
        /// </summary>
        /// <param name="incomingValue">Value to convert.</param>
        /// <param name="incomingType">Type of the value.</param>
        /// <returns>Migrated parameter value.</returns>
        private string CheckAndConvertValue(string incomingValue, CanonicalType incomingType)
        {
            CanonicalType targetType = this.Type;

            string convertedValue = incomingValue; 
            
            // When the types are the same the string passes through unchanged; otherwise the
            // platform converter maps it, using this parameter's enumerations for enum targets.
            if (targetType != incomingType)
            {
                string conversionResult;
               
                var data = new PlatformConversionDataInfo() 
                { 
                    SourceDataValue = incomingValue, 
                    SourceDataType = incomingType, 
                    TargetDataType = targetType,
                    TargetEnumList = this.Enumerations,
                };
                PlatformDataConverter.ConvertDataToDifferentDataType(data, out conversionResult);
                convertedValue = conversionResult;
            }

            return convertedValue;
        }

        /// <summary>
        /// Calculates the full name parameter value.
        /// </summary>
        /// <param name="fullNameParamPath">The full name parameter path.</param>
        /// <returns>Fullname parameter value.</returns>
        [SuppressMessage("StyleCop.CSharp.CsParser", "SA0102:SyntaxException", Justification = "StyleCop does not support c#6 ?. syntax")]
        public string CalculateFullNameParameterValue(string fullNameParamPath)
        {
            var fullName = string.Empty;
            var tagValue = string.Empty;
            // The path is this parameter's dependent's full path, e.g. "Pump1|Out$FullName" gives
            // two parts and "Out$FullName" gives one.
            var pathSplittedValues = fullNameParamPath.Split('|');
            if (pathSplittedValues.Length > 1)
            {
                var elementIdentifierValue = pathSplittedValues[0];
                // A non-empty "Name" parameter on the parent wins over the first path segment; an
                // empty one falls back to it.
                fullName = this.Parent.GetParameterValue("Name");
                if (string.IsNullOrEmpty(fullName))
                {
                    fullName = elementIdentifierValue;
                }

                // For "Pump1|Out$FullName" with no Name value the tag is "Out", and the result is
                // "Pump1.Out".
                tagValue = pathSplittedValues[pathSplittedValues.Length - 1].Replace("$FullName", string.Empty);
            }
            else
            {
                // A single-segment path uses this parameter's parent identifier as the name.
                fullName = this.Parent.Identifier;
                tagValue = pathSplittedValues[0].Replace("$FullName", string.Empty);
            }

            var elementIdentifier = this.Parent.Identifier;
            // Case-insensitive lookup of this parameter's parent among the root's elements, used
            // only to decide whether it is a DDT element.
            var element = this.RootParent.Elements.FirstOrDefault(item => item.Identifier.Equals(elementIdentifier, StringComparison.OrdinalIgnoreCase));
            var isDdtElement = false;
            if (element != null)
            {
                var elementTypeName = element.GetType().FullName;
                if (elementTypeName != null && elementTypeName.EndsWith(".DDT", StringComparison.OrdinalIgnoreCase))
                {
                    isDdtElement = true;
                }
            }

            // The "$In.", "$Out." and "$Public." prefixes are dropped only for non-DDT elements;
            // for a DDT element they are kept, minus their '$' signs.
            if (tagValue.StartsWith("$In.", StringComparison.OrdinalIgnoreCase) && !isDdtElement)
            {
                tagValue = tagValue.Replace("$In.", string.Empty);
            }

            if (tagValue.StartsWith("$Out.", StringComparison.OrdinalIgnoreCase) && !isDdtElement)
            {
                tagValue = tagValue.Replace("$Out.", string.Empty);
            }

            if (tagValue.StartsWith("$Public.", StringComparison.OrdinalIgnoreCase) && !isDdtElement)
            {
                tagValue = tagValue.Replace("$Public.", string.Empty);
            }

            // Every remaining '$' is removed and dots are trimmed from the ends, so "$In.Level" on
            // a DDT element becomes "In.Level".
            tagValue = tagValue.Replace("$", string.Empty);
            tagValue = tagValue.Trim('.');
            return fullName + "." + tagValue;
        }
    }
}
