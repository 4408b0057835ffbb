/*
 * Computes memory-word ("%MW") addresses for an analog output channel. The value word is the flat
 * base address plus the channel minus one. The error bit sits in a status word at the base plus a
 * status offset.
 */
using System.Collections.Generic;
using System.Globalization;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Solver
{
    public sealed class TaQAoVsFunction : TaQVsFunction
    {
        public TaQAoVsFunction(string identifier) : base(identifier) { }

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

            if (CheckForAnyInputNullAndSetOutputNull(inputParameters)) return;

            // Looks the error offset up by its identifier "ErrorBitOffset" and reads its string
            // value, which is used as the bit number.
            var errorBitOffset = IdentifierToParameterMap["ErrorBitOffset"].GetStringValue();

            var channelAddress = (FlatAddressValue + ChannelValue - 1).ToString(CultureInfo.InvariantCulture);
            // The numbers are added before the concatenation because of the parentheses. For flat
            // address 200, channel 2, status offset 4 and error bit "1", ValueAdd is "%MW201" and
            // ErrAdd is "%MW204.1".
            var statusAddress = (FlatAddressValue + StatusOffsetValue) + "." + errorBitOffset;
            ValueAddOutput.SetValue("%MW" + channelAddress);
            ErrAddOutput.SetValue("%MW" + statusAddress);
        }
    }
}
