using System.Linq;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Solver
{
    /// <summary>
    ///     Fan-in function: outputs the first input that has a value.
    /// </summary>
    public sealed class FanInFunction : SingleOutputFunction
    {
        /// <summary>
        ///     Initializes a new instance
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="pinNumber"></param>
        public FanInFunction(string identifier, int pinNumber) : base(identifier, CanonicalType.Any)
        {
            // The unnumbered "In" pin is added first, so it takes precedence over every numbered
            // pin when several have values.
            var input = new FunctionParameter("In", CanonicalType.Any, DirectionType.Input);
            AddParameter(input);
            // Each input lists the output as a dependent.
            input.AddDependent(Output);
            // With a pinNumber of zero or less, only the "In" pin exists.
            for (var i = 1; i <= pinNumber; i++)
            {
                var inX = new FunctionParameter("In." + i, CanonicalType.Any, DirectionType.Input);
                AddParameter(inX);
                inX.AddDependent(Output);
            }
        }

        /// <summary>
        ///     Executes the FIN function
        /// </summary>
        /// <param name="parameter"></param>
        protected override void Execute(Parameter parameter)
        {
            base.Execute(parameter);
            // Inputs are scanned in the order they were added. For example, if "In" is null and
            // "In.1" holds "5", the output is "5".
            var firstValue = Inputs.Select(input => input.GetStringValue()).FirstOrDefault(inputValue => inputValue != null);
            // When every input is null the output is set to null.
            Output.SetValue(firstValue);
        }
    }
}
