using System;
using System.Globalization;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Solver 
{
    /// <summary>
    /// Returns the length of a string.
    /// </summary>
    public sealed class LengthFunction : SingleOutputFunction
    {
        #region Constructor


        /// <summary>
        /// Initializes a new instance of the <see cref="LengthFunction"/> class.
        /// </summary>
        /// <param name="identifier">
        /// The identifier
        /// </param>
        public LengthFunction(string identifier)
            : base(identifier, CanonicalType.INT)
        {
            // This block is flagged for required execution so its length output is produced every
            // time.
            this.IsExecutionRequired = true;

            // Add the parameters...
            // > In: String
            FunctionParameter inputParam = new FunctionParameter("In", CanonicalType.STRING, DirectionType.INPUT);
            this.AddParameter(inputParam);

            // Define how at least one of the output parameters would be executed..
            inputParam.AddDependent(this.Output);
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
            // Be a good citizen and let the base do what it needs..
            base.Execute(parameter);

            // Get the last good set value to determine the selection..
            string incomingStr = string.Empty;
            // This reads the parameter passed in to Execute rather than the registered "In" input
            // from the map.
            string parameterInputStr = parameter.GetStringValue();
            // A null input counts as empty, so the output becomes "0".
            if (parameterInputStr != null)
            {
                // The length is counted in UTF-16 chars, so a surrogate pair adds 2.
                incomingStr = parameterInputStr;
            }

            // Set the output..
            this.Output.SetValue(incomingStr.Length.ToString(CultureInfo.InvariantCulture));
        }

        #endregion
    }
}
