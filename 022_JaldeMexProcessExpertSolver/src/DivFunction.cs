/*
 * Divides the In1 value by the In2 value and writes the quotient to the output. The output is set
 * to null when either value is null.
 */
using System.Globalization;

namespace JaldeMex.ProcessExpert.Solver
{
    public sealed class DivFunction : DoubleNumericInputSingleNumericOutputFunction
    {
        #region Constructors

        public DivFunction(string identifier) : base(identifier) { }

        #endregion Constructors

        #region FunctionBase Overrides

        protected override void Execute(Parameter parameter)
        {
            base.Execute(parameter);

            dynamic input1 = IdentifierToParameterMap["In1"].GetValue();
            dynamic input2 = IdentifierToParameterMap["In2"].GetValue();

            string output = null;

            if ((input1 != null) && (input2 != null))
            {
                // Both values are dynamic, so the division follows their runtime types. Two
                // integer values would divide as integers, truncating the quotient.
                output = (input1 / input2).ToString(CultureInfo.InvariantCulture);
            }

            Output.SetValue(output);
        }

        #endregion FunctionBase Overrides
    }
}
