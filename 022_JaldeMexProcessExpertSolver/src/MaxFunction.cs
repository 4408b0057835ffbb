/*
 * Writes the largest non-null input to the output, formatted with the invariant culture. If every
 * input is null, the output is set to null instead.
 */
using System;
using System.Globalization;
using System.Linq;

namespace JaldeMex.ProcessExpert.Solver
{
    public sealed class MaxFunction : GeneralPurposeNumericFunction
    {
        public MaxFunction(string identifier, int pinNumber)
            : base(identifier, pinNumber)
        {
        }

        protected override void Execute(Parameter parameter)
        {
            base.Execute(parameter);

            if (CheckForAllInputNullAndSetOutputNull(Inputs))
            {
                return;
            }

            // Null inputs are skipped. Because at least one value is known to be present, the
            // double.MinValue seed is replaced by a real input. For example, inputs 3, null and 7
            // give "7".
            double max = Inputs.Select(input => input.GetValue())
                .Where(inputValue => inputValue != null)
                .Aggregate(double.MinValue, (current, inputValue) => Math.Max(current, inputValue));

            Output.SetValue(max.ToString(CultureInfo.InvariantCulture));
        }

    }
}
