/*
 * Computes a logical AND over the non-null input values and writes the result to the output as a
 * string. Execute returns early when the all-null check returns true.
 */
using System.Linq;

namespace JaldeMex.ProcessExpert.Solver
{        
    public sealed class AndFunction : GeneralPurposeBoolFunction
    {
        #region Constructors

        public AndFunction(string identifier, int pinNumber) : base(identifier, pinNumber) 
        { }

        #endregion Constructors

        #region FunctionBase Overrides

        protected override void Execute(Parameter parameter)
        {
            base.Execute(parameter);

            if (CheckForAllInputNullAndSetOutputNull(Inputs))
            {
                return;
            }

            // The fold starts from true and ANDs in each non-null value, so true, null and false
            // give false. That result is stored as "False", the text that bool.ToString produces.
            bool output = Inputs.Select(input => (input.GetValue()))
                                .Where(inputValue => (inputValue != null))
                                .Aggregate(true, (current, inputValue) => (bool)(current & inputValue));

            Output.SetValue(output.ToString());
        }

        #endregion FunctionBase Overrides
    }
}
