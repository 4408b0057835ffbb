/*
 * Builds two address strings for one channel: an error status address written to ErrAddOutput and
 * a value address written to ValueAddOutput. The constructor adds the two error-address inputs and
 * registers ErrAddOutput as a dependent of each. Execute runs the base logic first and stops if
 * any of the six listed inputs is null. Otherwise it turns the flat address, channel, status
 * offset and error address into addresses. Each address takes a word.bit form or a flat bit
 * number, depending on its address type string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Solver
{
    /// <summary>
    ///     Represents the TaQDoVviFunction.
    /// </summary>
    /// <seealso cref="JaldeMex.ProcessExpert.Solver.TaQDxVsFunction" />
    public sealed class TaQDoVviFunction : TaQDxVsFunction
    {
       public TaQDoVviFunction(string identifier)
            : base(identifier)
        {
            // Each error input gets ErrAddOutput as a dependent, the same way for both inputs.
            ErrorAddressInput = new FunctionParameter("ErrorAddress", CanonicalType.Any, DirectionType.Input);
            AddParameter(ErrorAddressInput);
            ErrorAddressInput.AddDependent(ErrAddOutput);

            ErrorAddressTypeInput = new FunctionParameter("ErrorAddressType", CanonicalType.String, DirectionType.Input);
            AddParameter(ErrorAddressTypeInput);
            ErrorAddressTypeInput.AddDependent(ErrAddOutput);
        }

       public FunctionParameter ErrorAddressInput { get; private set; }

       public FunctionParameter ErrorAddressTypeInput { get; private set; }

        protected override void Execute(Parameter parameter)
        {
            base.Execute(parameter);

            // When the check finds a null among the six inputs, neither address is computed here.
            if (CheckForAnyInputNullAndSetOutputNull(new List<Parameter> { FlatAddressInput, FlatAddressTypeInput, ChannelInput, StatusOffsetInput, ErrorAddressInput, ErrorAddressTypeInput }))
            {
                return;
            }

            // ERROR ADDRESS
            int flatAddress = FlatAddressValue;
            dynamic errorAddress = ErrorAddressInput.GetValue(true);
            int channel = ChannelValue;
            int statusOffset = StatusOffsetValue;
            string errorAddressType = ErrorAddressTypeInput.GetStringValue();
            string errorBitOffset = ErrorBitOffsetInput.GetStringValue();
            string errorStatusBitAddress;
            string errorAddressPrefix;

            if (errorAddressType == "%IW")
            {
                errorAddressPrefix = "%IW";
                // Sixteen channels share one status word, counted from the status offset: error
                // address 100, offset 0 and channel 18 give word 100 + 17 / 16 = 101.
                int errorStatusWordAddress = errorAddress + ((statusOffset + channel - 1) / 16);
                // Without an explicit bit offset, channel bits count down from 15, so channel 18
                // takes bit 15 - 17 % 16 = 14, giving %IW101.14.
                int errorStatusBitOffset = string.IsNullOrEmpty(errorBitOffset)
                                            ? 15 - ((channel - 1) % 16)
                                            : int.Parse(errorBitOffset, CultureInfo.InvariantCulture);
                errorStatusBitAddress = $"{errorStatusWordAddress}.{errorStatusBitOffset}";
            }
            else
            {
                errorAddressPrefix = "%I";
                // Any other type yields a flat bit number: 100 + 0 + 18 - 1 = 117, written as
                // %I117.
                errorStatusBitAddress = (errorAddress + statusOffset + channel - 1).ToString(CultureInfo.InvariantCulture);
            }

            ErrAddOutput.SetValue(errorAddressPrefix + errorStatusBitAddress);

            // VALUE ADDRESS
            string valueAddressType = FlatAddressTypeInput.GetStringValue();
            string valueBitOffset = ValueBitOffsetInput.GetStringValue();
            string valueBitAddress;
            string valueAddressPrefix;

            if (valueAddressType == "%MW")
            {
                valueAddressPrefix = "%MW";
                // The value word leaves out the status offset: flat address 200 and channel 1 give
                // word 200 and, by default, bit 15, so %MW200.15.
                int valueWordAddress = flatAddress + ((channel - 1) / 16);
                int valueBitOffset2 = string.IsNullOrEmpty(valueBitOffset)
                                            ? 15 - ((channel - 1) % 16)
                                            : int.Parse(valueBitOffset, CultureInfo.InvariantCulture);
                valueBitAddress = $"{valueWordAddress}.{valueBitOffset2}";
            }
            else
            {
                valueAddressPrefix = "%M";
                // Any other value type yields a flat bit, so flat address 200 and channel 3 give
                // %M202.
                valueBitAddress = (flatAddress + channel - 1).ToString(CultureInfo.InvariantCulture);
            }

            ValueAddOutput.SetValue(valueAddressPrefix + valueBitAddress);
        }
    }
}
