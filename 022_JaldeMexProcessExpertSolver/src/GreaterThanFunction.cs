using JaldeMex.ProcessExpert.Solver;

namespace JaldeMex.ProcessExpert.Solver
{
    /// <summary>
    /// Outputs "True" when In1 is greater than In2, otherwise "False"; any missing input gives
    /// "False", even when both are missing.
    /// </summary>
    public sealed class GreaterThanFunction : DoubleNumericInputSingleBoolOutputFunction
    {
        // Constructor
        public GreaterThanFunction(string identifier) : base(identifier)
        {
            
        }
 
        protected override void Execute(Parameter parameter)
        {
            // Needed to Update Input Values To Inherited Properties from Parent Function
            base.Execute(parameter);
            
            // In1 and In2 are dynamic, so the comparison is bound at run time and an operand type
            // without a greater-than operator throws there.
            dynamic in1 = IdentifierToParameterMap["In1"].GetValue();
            dynamic in2 = IdentifierToParameterMap["In2"].GetValue();
            
            // A missing input never compares as greater
            string returnValue = (in1 == null || in2 == null) ? bool.FalseString : (in1 > in2).ToString();

            Output.SetValue(returnValue);
        }
        
     }
}
