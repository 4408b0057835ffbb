namespace JaldeMex.ProcessExpert.Solver
{
    using System;
    using JaldeMex.ProcessExpert.Core.Enums;
    using JaldeMex.ProcessExpert.Solver;

    /// <summary>
    /// Activation Function for NOT
    /// logic: 
    /// In     Out 
    /// 0       1
    /// 1       0
    /// </summary>
    public sealed class NotFunction : SingleOutputFunction
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="identifier">Identifier of the NotFunction</param>
        public NotFunction(string identifier)
            : base(identifier, CanonicalType.Boolean)
        {
            this.IsExecutionRequired = true;

            FunctionParameter inputOne = new FunctionParameter("In", CanonicalType.Boolean, DirectionType.Input);
            this.AddParameter(inputOne);

            // Registering Output as dependent lets a change on In trigger this function's
            // execution.
            inputOne.AddDependent(this.Output);
        }

        /// <summary>
        /// The execute method.
        /// </summary>
        /// <param name="parameter">Input parameter</param>
        protected override void Execute(Parameter parameter)
        {
            base.Execute(parameter);
            dynamic inputValue = parameter.GetValue();
            // A missing input yields "True", so null is treated like a false input.
            bool state = true;

            // The null check keeps ! from being applied to null at runtime.
            if (inputValue != null)
            {
                // Runtime binding needs a bool input; any other type makes the negation throw.
                state = !inputValue;
            }

            this.Output.SetValue(state.ToString());
        }
    }
}
