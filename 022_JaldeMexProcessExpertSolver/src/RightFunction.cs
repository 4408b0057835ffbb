/*
 * Returns the rightmost characters of a string input, as many as an integer length input asks for.
 * The constructor adds the "String" and "Length" inputs and lists the single string output as a
 * dependent of each. Execute turns a missing length into 0 and a missing string into an empty
 * string before taking the suffix.
 */
using System;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Solver
{
    /// <summary>
    /// A Right function
    /// </summary>
    public sealed class RightFunction : SingleOutputFunction
    {
        public RightFunction(string identifier)
            : base(identifier, CanonicalType.String)
        {
            // Both inputs are registered after the base constructor has created Output, so Output
            // can already be added as their dependent.
            var str = new FunctionParameter("String", CanonicalType.String, DirectionType.In);
            AddParameter(str);
            str.AddDependent(Output);

            var len = new FunctionParameter("Length", CanonicalType.Int, DirectionType.In);
            AddParameter(len);
            len.AddDependent(Output);
        }

        /// <summary>
        /// Execute function
        /// </summary>
        /// <param name="parameter">The parameter whose value changed the current alghoritm execution</param>
        protected override void Execute(Parameter parameter)
        {
            base.Execute(parameter);

            var length = IdentifierToParameterMap["Length"];
            var strParameter = IdentifierToParameterMap["String"];

            var outputStrLength = 0;

            // A missing length gives 0 and a negative one is raised to 0. Either way the result
            // below is an empty string.
            if (length.GetStringValue() != null)
            {
                var lengthValue = length.GetValue();
                outputStrLength = lengthValue < 0 ? 0 : lengthValue;
            }

            var input = string.Empty;
            var param = strParameter.GetStringValue();
            if (param != null)
            {
                input = param;
            }

            // The suffix is taken only when the input is longer than the length. For "ABCDEF" with
            // length 3, Substring(3, 3) gives "DEF". With length 10 the whole "ABCDEF" is
            // returned. With length 0, Substring(6, 0) gives "".
            var output = input.Length > outputStrLength ? input.Substring(input.Length - outputStrLength, outputStrLength) : input;

            Output.SetValue(output);
        }
    }
}
