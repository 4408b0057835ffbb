/*
 * Extends the analog input-word calculation with a warning address. It adds a string
 * "WarningBitOffset" input and a "WarnAdd" output. WarnAdd lists as its sources the warning
 * offset, the flat address and the status offset, but not the channel, because the warning address
 * does not use the channel. The error and warning bits share one status word and differ only in
 * the bit offset.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Solver
{
    public sealed class TaQAiVswFunction : TaQVsFunction
    {
        public TaQAiVswFunction(string identifier) : base(identifier)
        {
            WarnAddOutput = new FunctionParameter("WarnAdd", CanonicalType.String, DirectionType.Out);
            AddParameter(WarnAddOutput);

            WarningBitOffsetInput = new FunctionParameter("WarningBitOffset", CanonicalType.String, DirectionType.In);
            AddParameter(WarningBitOffsetInput);
            WarningBitOffsetInput.AddDependent(WarnAddOutput);
            // Besides its own offset input, the warning address also depends on the flat address
            // and status offset inherited from the base.
            FlatAddressInput.AddDependent(WarnAddOutput);
            StatusOffsetInput.AddDependent(WarnAddOutput);
        }

        public FunctionParameter WarnAddOutput { get; private set; }

        public FunctionParameter WarningBitOffsetInput { get; private set; }

        protected override void Execute(Parameter parameter)
        {
            base.Execute(parameter);

            var inputParameters = new List<Parameter>
                {
                    ErrorBitOffsetInput,
                    WarningBitOffsetInput,
                    FlatAddressInput,
                    ChannelInput,
                    StatusOffsetInput
                };

            // The warning offset is part of this check, so when it is missing the value and error
            // addresses are not computed either.
            if (CheckForAnyInputNullAndSetOutputNull(inputParameters)) return;

            var errorBitOffset = ErrorBitOffsetInput.GetStringValue();
            var warningBitOffset = WarningBitOffsetInput.GetStringValue();

            var channelAddress = (FlatAddressValue + ChannelValue - 1).ToString(CultureInfo.InvariantCulture);
            var errorStatusAddress = (FlatAddressValue + StatusOffsetValue) + "." + errorBitOffset;
            // The same status word as the error address, with a different bit. For flat address
            // 100, status offset 8, error bit "2" and warning bit "3", ErrAdd is "%IW108.2" and
            // WarnAdd is "%IW108.3".
            var warningStatusAddress = (FlatAddressValue + StatusOffsetValue) + "." + warningBitOffset;
            ValueAddOutput.SetValue("%IW" + channelAddress);
            ErrAddOutput.SetValue("%IW" + errorStatusAddress);
            WarnAddOutput.SetValue("%IW" + warningStatusAddress);
        }
    }
}
