/*
 * Outputs the product of the non-null numeric inputs as an invariant-culture string. When every
 * input is null, the base helper handles the output.
 */
using System.Globalization;
using JaldeMex.ProcessExpert.Core.Enums;
using System.Linq;
using DirectionType = JaldeMex.ProcessExpert.Core.Enums.DirectionType;

namespace JaldeMex.ProcessExpert.Solver
{
    public sealed class MulFunction: GeneralPurposeNumericFunction
    {
        public MulFunction(string identifier, int pinNumber) : base(identifier, pinNumber)
        {
        }

        protected override void Execute(Parameter parameter)
        {
            base.Execute(parameter);

            if (CheckForAllInputNullAndSetOutputNull(Inputs))
            {
                return;
            }

            // Starts from 1, so null values are skipped without affecting the product. Inputs 2,
            // null and 4 give "8", and a single non-null input passes through unchanged.
            var result = Inputs.Select(input=>input.GetValue()).Where(inputValue => inputValue != null).Aggregate((double)1, (current, inputValue) => (double)(current * inputValue));

            Output.SetValue(result.ToString(CultureInfo.InvariantCulture));
        }
    }
}
