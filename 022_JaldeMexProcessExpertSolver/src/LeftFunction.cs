using System;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Solver
{
    /// <summary>
    /// Returns the left most characters of a string.
    /// </summary>
    public sealed class LeftFunction : SingleOutputFunction
    {
        #region Constructor


        /// <summary>
        /// Initializes a new instance of the <see cref="LeftFunction"/> class.
        /// </summary>
        /// <param name="identifier">
        /// The identifier
        /// </param>
        public LeftFunction(string identifier)
            : base(identifier, CanonicalType.STRING)
        {
            // Add the parameters...
            // > In: String
            FunctionParameter inputParam1 = new FunctionParameter("String", CanonicalType.STRING, DirectionType.INPUT);
            // Registering the input is what lets the Execute method look it up by the name
            // "String"; renaming it here breaks that lookup.
            this.AddParameter(inputParam1);

            // Define how at least one of the output parameters would be executed..
            inputParam1.AddDependent(this.Output);

            // > Length: Int
            FunctionParameter inputParam2 = new FunctionParameter("Length", CanonicalType.INT, DirectionType.INPUT);
            // The name "Length" must match the key read in Execute, and the output depends on both
            // inputs so either one changing re-runs the block.
            this.AddParameter(inputParam2);

            // Define how at least one of the output parameters would be executed..
            inputParam2.AddDependent(this.Output);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Does the actual execution of the block.
        /// </summary>
        /// <param name="parameter">
        /// The parameter.
        /// </param>
        protected override void Execute(Parameter parameter)
        {
            // Be a good citizen and let the base do what it needs.
            base.Execute(parameter);

            // Assemble the return string..
            var parameterLength = this.IdentifierToParameterMap["Length"];
            var parameterInputString = this.IdentifierToParameterMap["String"];

            int strLength = 0;
            // A null string value means Length was never set, so the result stays empty rather
            // than failing the conversion.
            if (parameterLength.GetStringValue() != null)
            {
                // Last good set value of the input port will decide the execution conditions...
                dynamic desiredLength = parameterLength.GetValue();
                // Negative lengths clamp to zero, so the result is empty; the value is read
                // dynamically and must convert to int.
                strLength = desiredLength < 0 ? 0 : desiredLength;
            }

            string incomingStr = string.Empty;
            string parameterInputStr = parameterInputString.GetStringValue();
            // A missing input string is treated as empty, so the output is an empty string rather
            // than null.
            if (parameterInputStr != null)
            {
                incomingStr = parameterInputStr;
            }

            // Substring only runs when the text is longer than the requested length; for "process"
            // with 3 the result is "pro", and with 20 the whole text comes back.
            string retValue = incomingStr.Length > strLength ? incomingStr.Substring(0, strLength) : incomingStr;

            // Set the output..
            this.Output.SetValue(retValue);
        }

        #endregion
    }
}
