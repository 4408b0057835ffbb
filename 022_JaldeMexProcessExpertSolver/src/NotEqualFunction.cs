namespace JaldeMex.ProcessExpert.Solver
{
    using System.Linq;
    using JaldeMex.ProcessExpert.Core.Enums;
    using JaldeMex.ProcessExpert.Solver;

    /// <summary>
    /// Activation Function to check that one input is not equal to another one
    /// logic: output = (Input1 != Input2)
    /// </summary>
    public sealed class NotEqualFunction : DoubleStringInputSingleBoolOutputFunction
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="identifier">Identifier of the DoubleStringInputSingleBoolOutputFunction</param>
        public NotEqualFunction(string identifier) : base(identifier)
        {
            this.IsExecutionRequired = true;
        }

        /// <summary>
        /// The execute method.
        /// </summary>
        /// <param name="parameter">Input parameter</param>
        protected override void Execute(Parameter parameter)
        {
            //// Call the base method
            base.Execute(parameter);
            // Values are dynamic, so the operators below are resolved at runtime on the actual
            // types returned by GetValue.
            dynamic firstValue = this.Inputs.First().GetValue();
            dynamic secondValue = this.Inputs.ElementAt(1).GetValue();

            string state;
            // Two missing values count as equal, so the output is "False".
            if (firstValue == null && secondValue == null)
            {
                state = false.ToString();
            }
            else if (firstValue == null || secondValue == null)
            {
                // Exactly one missing value counts as a difference, so the output is "True".
                state = true.ToString();
            }
            else
            {
                // Both present: != is bound at runtime, so comparing differing types can fail or
                // follow that type's own operator.
                state = (firstValue != secondValue).ToString();
            }
            
            // The output is written as text, "True" or "False", like the other boolean functions.
            this.Output.SetValue(state);
        }
    }
}
