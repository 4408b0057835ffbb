namespace JaldeMex.ProcessExpert.Solver
{
    using System.Globalization;
    using Core.Enums;

    /// <summary>
    /// Defines SelectionParameter inside BlockType, LogicBlock, Interface.
    /// </summary>
    public class SelectionParameter : ImplicitParameter
    {
        /// <summary>
        /// Initializes a new instance of the SelectionParameter class.
        /// </summary>
        /// <param name="identifier">Parameter identifier.</param>
        /// <param name="negate">Gets a value indicating whether isEnabled is TRUE, then SelectionParameter Value is FALSE.</param>
        public SelectionParameter(string identifier, bool negate)
           : base(identifier, CanonicalType.Bool, (!negate).ToString())
        {
            // The default value is the inverse of negate, so a "$Disable" parameter made with
            // negate true defaults to "False".
            this.Negate = negate;
        }

        /// <summary>
        /// Gets a value indicating whether isEnabled is TRUE, then SelectionParameter Value is FALSE.
        /// </summary>
        /// <value>A value indicating whether isEnabled is TRUE, then SelectionParameter Value is FALSE.</value>
        public bool Negate { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether this role will be selected by default.
        /// </summary>
        /// <value>
        /// <c>true</c> if [is selectred by default]; otherwise, <c>false</c>.
        /// </value>
        public bool IsSelectedByDefault { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance has executed.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance has executed; otherwise, <c>false</c>.
        /// </value>
        public bool HasExecuted { get; private set; }

        /// <summary>
        /// Gets the fully qualified value of this parameter.
        /// </summary>
        /// <param name="incomingValue">Parameter value.</param>
        /// <param name="incomingType">Type of the parameter.</param>
        /// <returns>
        /// Fully qualified value where updatability will be honoured.
        /// </returns>
        protected override string CalculateValue(string incomingValue, CanonicalType incomingType)
        {
            // The grandparent is checked, not the parent: a parent with no grandparent always
            // takes the incoming value.
            if (this.Parent.Parent == null || this.Parent.Parent.IsEnabled)
            {
                // HasExecuted stays true until ResetExecution is called.
                this.HasExecuted = true;
                // Any incoming value is coerced to a bool and written with the invariant culture,
                // as "True" or "False".
                return DataTypeUtils.DataTypeConverter.ConvertToBool(incomingValue).ToString(CultureInfo.InvariantCulture);
            }

            // Under a disabled grandparent the incoming value is ignored and the value is forced
            // to Negate, which for a "$Disable" parameter is "True", keeping the object disabled.
            return this.Negate.ToString();
        }

        /// <summary>
        /// Resets the execution.
        /// </summary>
        internal void ResetExecution()
        {
            this.HasExecuted = false;
        }
    }
}
