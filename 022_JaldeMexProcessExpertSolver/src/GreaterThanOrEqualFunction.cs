using JaldeMex.ProcessExpert.Solver;

namespace JaldeMex.ProcessExpert.Solver
{
    /// <summary>
    /// Outputs "True" when In1 is at least In2; two missing inputs count as equal and give "True".
    /// </summary>
    public sealed class GreaterThanOrEqualFunction : DoubleNumericInputSingleBoolOutputFunction
    {
        public GreaterThanOrEqualFunction(string identifier) : base(identifier)
        {
            // Set here so the block always runs even when no input has changed.
            IsExecutionRequired = true;
        }
        
        protected override void Execute(Parameter parameter)
        {
            // Needed to Update Input Values To Inherited Properties from Parent Function
            base.Execute(parameter);
            
            dynamic in1 = IdentifierToParameterMap["In1"].GetValue();
            dynamic in2 = IdentifierToParameterMap["In2"].GetValue();
            
            // Two missing inputs are equal; a single missing input is not greater or equal
            string returnValue = (in1 == null && in2 == null)
                ? bool.TrueString
                : ((in1 == null || in2 == null) ? bool.FalseString : (in1 >= in2).ToString());

            // bool.ToString gives "True" or "False", matching bool.TrueString and
            // bool.FalseString, so every path yields the same two text values.
            Output.SetValue(returnValue);
        }
    }
}
