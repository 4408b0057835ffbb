/*
 * Outputs the smallest of the non-null numeric inputs as an invariant-culture string. When every
 * input is null, the base helper handles the output.
 */
using System;
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Solver
{
    public sealed class MinFunction : GeneralPurposeNumericFunction
    {
        public MinFunction(string identifier, int pinNumber) : base(identifier, pinNumber)
        {
        }

        protected override void Execute(Parameter parameter)
        {
            base.Execute(parameter);

            if (CheckForAllInputNullAndSetOutputNull(Inputs))
            {
                return;
            }

            // Starts from double.MaxValue and skips null values. The check above ensures at least
            // one value is non-null, so inputs 3, null and 1.5 give "1.5".
            var result = Inputs.Select(input => input.GetValue())
                .Where(inputValue => inputValue != null)
                .Aggregate(double.MaxValue, (current, inputValue) => Math.Min(current, inputValue));
                
            
            Output.SetValue(result.ToString(CultureInfo.InvariantCulture));
        }

        
    }
}
