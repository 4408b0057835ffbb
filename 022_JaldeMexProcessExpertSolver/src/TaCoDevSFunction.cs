/*
 * Builds a "%IW" address string, "CANTopoDiag", from rack, module, channel and CAN address inputs.
 * The CAN address picks a word and an index inside it, with 16 addresses per word, starting at a
 * fixed word offset. Each of the four inputs lists the output as a dependent. Execute returns
 * early when the null check on the inputs reports true, and otherwise builds and stores the
 * address.
 */
using System;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Solver
{
    /// <summary>
    /// TaCoDevS function
    /// </summary>
    public sealed class TaCoDevSFunction : Function
    {
        // Output parameter
        private readonly FunctionParameter output;

        /// <summary>
        /// Word number used for CAN addresses 1 to 16. Each further block of 16 addresses moves one
        /// word up.
        /// </summary>
        private const int TaCoiosScanOffset = 35;

        /// <summary>
        /// TaCoDevS constructor
        /// </summary>
        public TaCoDevSFunction(string identifier)
            : base(identifier)
        {
            // Add output parameter
            output = new FunctionParameter("CANTopoDiag", CanonicalType.String, DirectionType.Out);
            AddParameter(output);

            // Add the rack parameter
            var rackParameter = new FunctionParameter("Rack", CanonicalType.Int, DirectionType.In);
            AddParameter(rackParameter);

            // Add the module parameter
            var moduleParameter = new FunctionParameter("Module", CanonicalType.Int, DirectionType.In);
            AddParameter(moduleParameter);

            // Add the channel parameter
            var channelParameter = new FunctionParameter("Channel", CanonicalType.Int, DirectionType.In);
            AddParameter(channelParameter);

            // Add the identification parameter
            var identificationParameter = new FunctionParameter("CANAddress", CanonicalType.Int, DirectionType.In);
            AddParameter(identificationParameter);

            // Add dependencies for output parameter
            rackParameter.AddDependent(output);
            moduleParameter.AddDependent(output);
            channelParameter.AddDependent(output);
            identificationParameter.AddDependent(output);
        }

        /// <summary>
        /// Execute function
        /// </summary>
        protected override void Execute(Parameter parameter)
        {
            base.Execute(parameter);

            if (CheckForAnyInputNullAndSetOutputNull(Inputs)) return;

            int can = IdentifierToParameterMap["CANAddress"].GetValue(true);

            // CAN addresses start at 1, so 1 is subtracted to get a zero-based position. That
            // position is split into a word (position divided by 16, rounded down) and an index
            // inside it (position modulo 16). For address 20 the position is 19, giving word 35 +
            // 1 = 36 and index 3. Address 1 gives word 35, index 0.
            var offset = TaCoiosScanOffset + Convert.ToInt32(Math.Floor(((can - 1) * 1.0) / 16.0));
            var index = (can - 1) % 16;
            // Rack, module and channel go in as their string values, in that order. With rack 1,
            // module 2, channel 3 and CAN address 20, the result is "%IW1.2.3.36.3".
            var taCoDevS = "%IW" + IdentifierToParameterMap["Rack"].GetStringValue() + "." +
                                   IdentifierToParameterMap["Module"].GetStringValue() + "." +
                                   IdentifierToParameterMap["Channel"].GetStringValue() + "." +
                                   offset + "." +
                                   index;

            output.SetValue(taCoDevS);
        }
    }
}
