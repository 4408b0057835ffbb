/*
 * Subtracts input "In2" from input "In1" and writes the difference to the single output as text.
 * The output is null when either input value is null.
 */
using JaldeMex.ProcessExpert.Core.Enums;
using System.Globalization;

namespace JaldeMex.ProcessExpert.Solver
{
    /// <summary>
    /// A Sub function
    /// </summary>
    public sealed class SubFunction : DoubleNumericInputSingleNumericOutputFunction
    {
        public SubFunction(string identifier)
            : base(identifier)
        {
        }

        /// <summary>
        /// Execute function
        /// </summary>
        /// <param name="parameter">The parameter whose value changed the current alghoritm execution</param>
        protected override void Execute(Parameter parameter)
        {
            base.Execute(parameter);

            // The values are read as dynamic, so the subtraction is resolved at run time for
            // whatever numeric type GetValue returns.
            dynamic param1Value = IdentifierToParameterMap["In1"].GetValue();
            dynamic param2Value = IdentifierToParameterMap["In2"].GetValue();

            string subResult = null;

            if (param1Value != null && param2Value != null)
            {
                // The invariant culture keeps '.' as the decimal separator whatever the machine's
                // culture is. For example, 7.5 minus 2 gives "5.5".
                subResult = (param1Value - param2Value).ToString(CultureInfo.InvariantCulture);
            }

            Output.SetValue(subResult);
        }
    }
}
