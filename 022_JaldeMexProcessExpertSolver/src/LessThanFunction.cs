using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Solver 
{
    /// <summary>
    /// Supports less than with <c>double</c> inputs and returns a <c>bool</c> output.
    /// </summary>
    public sealed class LessThanFunction : DoubleNumericInputSingleBoolOutputFunction
    {
        #region Constructor
        
        /// <summary>
        /// Initializes a new instance of the <see cref="LessThanFunction"/> class.
        /// </summary>
        /// <param name="identifier">
        /// The identifier
        /// </param>
        public LessThanFunction(string identifier) : base(identifier)
        {
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Does the actual execution of the block.
        /// </summary>
        /// <param name="parameter">
        /// The parameter.
        /// </param>
        protected override void Execute(Parameter parameter) 
        {
            // Assemble the return bool..
            base.Execute(parameter);
            // The "In1" and "In2" inputs are registered by the base class; these names must match
            // the ones it uses.
            var parameter1 = this.IdentifierToParameterMap["In1"];
            var parameter2 = this.IdentifierToParameterMap["In2"];
            dynamic value1 = parameter1.GetValue();
            dynamic value2 = parameter2.GetValue();
            // A missing value on either side yields "False", never an error. The comparison is
            // dynamic, so numeric types mix; for 2.5 and 3 the result is "True".
            string retValue = (value1 == null || value2 == null) ? bool.FalseString : (value1 < value2).ToString();

            // Set the output..
            this.Output.SetValue(retValue);
        }

        #endregion
    }
}
