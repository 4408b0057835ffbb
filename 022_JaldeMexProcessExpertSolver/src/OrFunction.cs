namespace JaldeMex.ProcessExpert.Solver
{
    using System.Linq;
    using JaldeMex.ProcessExpert.Core.Enums;

    /// <summary>
    /// Activation Function for OR
    /// logic: 
    /// In1     In2     Out 
    /// 0       0       0
    /// 1       0       1
    /// 0       1       1
    /// 1       1       1
    /// </summary>
    public sealed class OrFunction : GeneralPurposeBoolFunction
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="identifier">Identifier of the OrFunction</param>
        /// <param name="pinNumber">Number of input the OrFunction have</param>
        public OrFunction(string identifier, int pinNumber)
            : base(identifier, pinNumber)
        {
        }

        /// <summary>
        /// The execute method.
        /// </summary>
        /// <param name="parameter">Input parameter</param>
        protected override void Execute(Parameter parameter)
        {
            base.Execute(parameter);

            // When every input is missing, the helper sets the output and execution stops here.
            if (this.CheckForAllInputNullAndSetOutputNull(this.Inputs))
            {
                return;
            }

            // Missing inputs are skipped, e.g. inputs true, null, false give True; the cast fails
            // at runtime if an input is not a bool.
            bool state = this.Inputs.Select(input => input.GetValue())
                                    .Where(inputValue => inputValue != null)
                                    .Aggregate(false, (current, inputValue) => (bool)(current | inputValue));

            // The result is stored as text, "True" or "False".
            this.Output.SetValue(state.ToString());
        }
    }
}
