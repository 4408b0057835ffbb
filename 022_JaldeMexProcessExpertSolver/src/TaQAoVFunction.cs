/*
 * Computes a single memory-word ("%MW") value address for an analog output channel. The address is
 * the flat base address plus the channel minus one, and only those two inputs are checked for
 * null.
 */
using System.Collections.Generic;
using System.Globalization;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Solver
{
    public sealed class TaQAoVFunction : TaQvFunction
    {
        public TaQAoVFunction(string identifier) : base(identifier) { }

        protected override void Execute(Parameter parameter)
        {
            base.Execute(parameter);

            var inputParameters = new List<Parameter> { FlatAddressInput, ChannelInput };

            if (CheckForAnyInputNullAndSetOutputNull(inputParameters)) return;

            // Channel 1 maps to the flat address itself. For flat address 200 and channel 1,
            // ValueAdd is "%MW200".
            var channelAddress = (FlatAddressValue + ChannelValue - 1).ToString(CultureInfo.InvariantCulture);
            ValueAddOutput.SetValue("%MW" + channelAddress);
        }
    }
}
