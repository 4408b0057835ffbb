/*
 * Sorts an address string into a boolean result. Its single Address input feeds Output, and the
 * object sets IsExecutionRequired. Execute reads the text of the parameter it is given, tests it
 * against prefixes in a fixed order and writes "True" or "False" to Output.
 */
namespace JaldeMex.ProcessExpert.Solver
{
    using System;
    using Core.Enums;

    public sealed class IsEBoolAddFunction : SingleOutputFunction
    {
        public IsEBoolAddFunction(string identifier)
            : base(identifier, CanonicalType.Boolean)
        {
            IsExecutionRequired = true;

            var input = new FunctionParameter("Address", CanonicalType.String, DirectionType.Input);
            AddParameter(input);
            input.AddDependent(Output);
        }

        protected override void Execute(Parameter parameter)
        {
            base.Execute(parameter);

            bool equipmentStatus = false;
            string boolAddress = parameter.GetStringValue();

            // A null value skips every test and leaves the result false.
            if (boolAddress != null)
            {
                // Text without a leading % is true even if it ends in .Err, as with "Motor.Err",
                // because the .Err test below is reached only for %-addresses.
                if (!boolAddress.StartsWith("%", StringComparison.Ordinal))
                {
                    // Variables are IEC Equipment
                    equipmentStatus = true;
                }
                else if (boolAddress.StartsWith("%IW", StringComparison.Ordinal) ||
                    boolAddress.StartsWith("%MW", StringComparison.Ordinal) ||
                    boolAddress.StartsWith("%QW", StringComparison.Ordinal) ||
                    boolAddress.EndsWith(".Err", StringComparison.Ordinal))
                {
                    // The word forms %IW, %MW, %QW and %-addresses ending in .Err are tested
                    // before the shorter %I, %M and %Q prefixes, which would match them too; %IW4
                    // gives false and %I0.1 gives true.
                    equipmentStatus = false;
                }
                else if (boolAddress.StartsWith("%I", StringComparison.Ordinal) ||
                    boolAddress.StartsWith("%M", StringComparison.Ordinal) ||
                    boolAddress.StartsWith("%Q", StringComparison.Ordinal))
                {
                    // A %-address that matches none of these prefixes, such as %S6, keeps the
                    // initial false.
                    equipmentStatus = true;
                }
            }

            // bool.ToString writes "True" or "False".
            Output.SetValue(equipmentStatus.ToString());
        }
    }
}
