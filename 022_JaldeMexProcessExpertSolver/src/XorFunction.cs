/*
 * Computes the exclusive OR of every non-null input and writes it to Output as text. When all
 * inputs are null, the early check handles the output instead.
 */
using System.Linq;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Solver
{
    public sealed class XorFunction : GeneralPurposeBoolFunction
    {
        public XorFunction(string identifier, int pinNumber) :
            base(identifier, pinNumber)
        {
        }

        protected override void Execute(Parameter parameter)
        {
            base.Execute(parameter);

            if (CheckForAllInputNullAndSetOutputNull(Inputs))
            {
                return;
            }

            var isODD = 0;
            bool toReturn = true;

            // Null values are skipped. The first value seeds the result and the rest are XORed in,
            // so three true inputs give True.
            foreach (dynamic input in Inputs.Select(input => input.GetValue()).Where(inputValue => inputValue != null))
            {
                isODD += 1;

                if (isODD == 1)
                {
                    toReturn = input;
                }

                else if (isODD > 1)
                {
                    toReturn ^= input;
                }
            }

            var valueToSet = toReturn.ToString();

            Output.SetValue(valueToSet);
        }
    }
}
