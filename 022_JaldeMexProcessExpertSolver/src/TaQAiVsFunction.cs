/*
 * Computes input-word addresses for an analog channel from a flat base address. The value word is
 * the base plus the channel minus one. The error bit lives in a status word at the base plus a
 * status offset.
 */
using System.Collections.Generic;
using System.Globalization;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Solver
{
    public sealed class TaQAiVsFunction : TaQVsFunction
    {
        public TaQAiVsFunction(string identifier) : base(identifier) { }

        protected override void Execute(Parameter parameter)
        {
            base.Execute(parameter);

            var inputParameters = new List<Parameter>
                {
                    ErrorBitOffsetInput,
                    FlatAddressInput,
                    ChannelInput,
                    StatusOffsetInput
                };

            // Only these four inputs are checked. Any others defined by the base class do not
            // block the result.
            if (CheckForAnyInputNullAndSetOutputNull(inputParameters)) return;

            var errorBitOffset = ErrorBitOffsetInput.GetStringValue();

            var channelAddress = (FlatAddressValue + ChannelValue - 1).ToString(CultureInfo.InvariantCulture);
            // The parentheses make the two numbers add before the string concatenation. For flat
            // address 100, status offset 8 and error bit "2" this gives "108.2", so ErrAdd becomes
            // "%IW108.2". Channel 3 makes ValueAdd "%IW102".
            var statusAddress = (FlatAddressValue + StatusOffsetValue) + "." + errorBitOffset;
            ValueAddOutput.SetValue("%IW" + channelAddress);
            ErrAddOutput.SetValue("%IW" + statusAddress);
        }
    }
}
