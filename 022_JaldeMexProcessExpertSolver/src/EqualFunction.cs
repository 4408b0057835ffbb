using System.Linq;

namespace JaldeMex.ProcessExpert.Solver
{
    /// <summary>
    ///     Equal Function
    /// </summary>
    public sealed class EqualFunction : DoubleStringInputSingleBoolOutputFunction
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="EqualFunction" /> class.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        public EqualFunction(string identifier) : base(identifier)
        {
            IsExecutionRequired = true;
        }

        /// <summary>
        ///     Executes the current function.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        protected override void Execute(Parameter parameter)
        {
            // Calling the base first marks the function as executed before any output is written.
            base.Execute(parameter);
            // Inputs are read as dynamic so the final comparison uses the runtime types of the two
            // values.
            dynamic input1 = Inputs.First().GetValue();
            dynamic input2 = Inputs.ElementAt(1).GetValue();
            // both unbound: equal; only one unbound: not equal
            string result = (input1 == null && input2 == null)
                ? (bool.TrueString)
                : (input1 == null || input2 == null)
                    ? (bool.FalseString)
                    : (input1 == input2).ToString();

            // The result is always the string form of a bool, never null, even when both inputs
            // are unbound.
            Output.SetValue(result);
        }
    }
}
