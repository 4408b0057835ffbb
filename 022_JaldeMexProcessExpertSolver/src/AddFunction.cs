/*
 * Adds up the numeric input values and writes the total to the single output as an
 * invariant-culture string. Execute returns early, without setting the output here, when the
 * all-null check returns true.
 */
using System.Globalization;
using System.Linq;

namespace JaldeMex.ProcessExpert.Solver
{
    public sealed class AddFunction : GeneralPurposeNumericFunction
    {
        #region Constructors

        public AddFunction(string identifier, int pinNumber) : base(identifier, pinNumber)
        { }

        #endregion Constructors

        #region FunctionBase Overrides

        protected override void Execute(Parameter parameter)
        {
            base.Execute(parameter);

            if (CheckForAllInputNullAndSetOutputNull(Inputs))
            {
                return;
            }

            // Null inputs are skipped rather than counted as zero. For example, 1.5, null and 2
            // give 3.5, which is written as "3.5" whatever the current culture.
            double output = Inputs
                            .Select(input => (input.GetValue()))
                            .Where(inputValue => (inputValue != null))
                            .Aggregate(0.0, (current, inputValue) => (double)(current + inputValue));

            Output.SetValue(output.ToString(CultureInfo.InvariantCulture));
        }

        #endregion FunctionBase Overrides
    }
}
