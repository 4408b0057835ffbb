/*
 * Builds a concatenating function with a variable number of inputs. Each input has the output
 * added as its dependent. On execution it joins the non-null input strings in the order they
 * appear in Inputs.
 */
using System.Linq;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Solver
{
    public sealed class ConcatFunction : SingleOutputFunction
    {
        #region Constructors

        public ConcatFunction(string identifier, int pinNumber) : base(identifier, CanonicalType.Varies)
        {
            var stringInput = new FunctionParameter("In", CanonicalType.Varies, DirectionType.Input);
            AddParameter(stringInput);
            stringInput.AddDependent(Output);

            // A pin count of zero becomes one, so the function gets "In" plus at least "In.1". A
            // negative count skips the loop and leaves only "In".
            pinNumber = pinNumber != 0 ? pinNumber : 1;
            for (int pin = 1; pin <= pinNumber; pin++)
            {
                var inputParameter = new FunctionParameter("In." + pin, CanonicalType.Varies, DirectionType.Input);
                AddParameter(inputParameter);
                inputParameter.AddDependent(Output);
            }
        }

        #endregion Constructors

        #region FunctionBase Overrides

        protected override void Execute(Parameter parameter)
        {
            base.Execute(parameter);

            if (CheckForAllInputNullAndSetOutputNull(Inputs))
            {
                return;
            }

            // Null strings are skipped, so "ab", null and "c" yield "abc".
            string output = Inputs
                            .Where(input => (input.GetStringValue() != null))
                            .Aggregate(string.Empty, (current, input) => (current + input.GetStringValue()));

            Output.SetValue(output);
        }

        #endregion FunctionBase Overrides
    }
}
