/*
 * Compares the numeric inputs In1 and In2 and writes "True" or "False" to the output as a string.
 * When both inputs are null the result is "True", and when only one is null it is "False".
 */
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Solver
{
    public sealed class LessThanOrEqualFunction : DoubleNumericInputSingleBoolOutputFunction
    {
        public LessThanOrEqualFunction(string identifier)
            : base(identifier)
        {
            IsExecutionRequired = true;
        }

        protected override void Execute(Parameter parameter)
        {
            base.Execute(parameter);

            var in1Value = IdentifierToParameterMap["In1"].GetValue();
            var in2Value = IdentifierToParameterMap["In2"].GetValue();

            // For example, In1 = 4 and In2 = 4 gives "True", and In1 = null with In2 = 2 gives
            // "False".
            string result = (in1Value == null && in2Value == null) ? bool.TrueString :
                (in1Value == null || in2Value == null) ?
                bool.FalseString : (in1Value <= in2Value).ToString();
           
            Output.SetValue(result);
        }
    }
}
