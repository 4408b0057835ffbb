using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Solver
{
    /// <summary>
    ///     A function abstraction capable of executing on field variables.
    /// </summary>
    public abstract class Function : Struct
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="Function" /> class.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        protected Function(string identifier)
        {
            Identifier = identifier;
        }

        /// <summary>
        ///     Gets a value indicating whether function has executed.
        /// </summary>
        /// <value>
        ///     <c>true</c> if function has executed; otherwise, <c>false</c>.
        /// </value>
        public bool HasExecuted { get; protected set; }

        /// <summary>
        ///     Gets the inputs of the function
        /// </summary>
        /// <value>
        ///     The inputs.
        /// </value>
        public IEnumerable<FunctionParameter> Inputs
        {
            // The filter is recomputed on every read, so repeated calls to ElementAt or Count walk
            // the parameter list again.
            get { return Parameters.OfType<FunctionParameter>().Where(fp => fp.Direction == DirectionType.Input); }
        }

        /// <summary>
        ///     Gets the outputs of the function
        /// </summary>
        /// <value>
        ///     The outputs.
        /// </value>
        public IEnumerable<FunctionParameter> Outputs
        {
            get { return Parameters.OfType<FunctionParameter>().Where(fp => fp.Direction == DirectionType.Output); }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether this instance is execution required.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is execution required; otherwise, <c>false</c>.
        /// </value>
        protected bool IsExecutionRequired { get; set; }

        /// <summary>
        ///     Executes the current function with out any parameter.
        /// </summary>
        public void ExecuteWithDefaultValue()
        {
            // Only functions that set this flag, such as EqualFunction, run without an input
            // update.
            if (IsExecutionRequired)
            {
                // Execution is started as if the first input had changed, or with null when the
                // function has no inputs.
                Execute(Inputs.ToList().Count != 0 ? Inputs.ElementAt(0) : null);
            }
        }

        /// <summary>
        ///     Resets the execution.
        /// </summary>
        public void ResetExecution()
        {
            // This clears only the flag; output values stay as they are.
            HasExecuted = false;
        }

        /// <summary>
        ///     Executes the current function.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        protected virtual void Execute(Parameter parameter)
        {
            // Overrides call this base method first, so HasExecuted is true even when computing
            // the outputs later throws.
            HasExecuted = true;
        }

        /// <summary>
        ///     Adds the parameter.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        protected void AddParameter(Parameter parameter)
        {
            // The cast throws if the parameter is not a FunctionParameter, so every parameter of a
            // Function must be one.
            var functionParameter = (FunctionParameter)parameter;
            if (functionParameter.Direction == DirectionType.Input)
                functionParameter.ValueUpdated += Execute;
            base.AddParameter(parameter);
        }

        /// <summary>
        /// Checks the whether all inputs are null and sets all outputs null.
        /// </summary>
        /// <param name="inputs">The inputs.</param>
        protected bool CheckForAllInputNullAndSetOutputNull(IEnumerable<Parameter> inputs)
        {
            // Output will always be equal to DeadValue if all inputs are unbounded
            if (inputs.All(input => input.GetStringValue() == null))
            {
                // An empty input list also counts as all null, so the outputs are set to null.
                SetAllOutputNull();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks the whether any inputs are null and sets all outputs null.
        /// </summary>
        /// <param name="inputs">The inputs.</param>
        protected bool CheckForAnyInputNullAndSetOutputNull(IEnumerable<Parameter> inputs)
        {
            // Output will always be equal to DeadValue if any of input is unbounded
            if (inputs.Any(input => input.GetStringValue() == null))
            {
                // An empty input list contains no null, so the outputs are left unchanged.
                SetAllOutputNull();
                return true;
            }
            return false;
        }


        private void SetAllOutputNull()
        {
            foreach (var output in Outputs)
            {
                output.SetValue((string)null);
            }
        }
    }
}
