/*
 * Derives a memory address string by adding a numeric offset to the index in a start address. Two
 * forms are handled: "%MW<number>" and "<prefix>[<number>]". The constructor creates one output
 * and two inputs, and registers the output as a dependent of each input. Execute reads both inputs
 * and writes the shifted address. If the start address matches neither form, or its number fails
 * to parse, the output is null.
 */
using JaldeMex.ProcessExpert.Core.Enums;
using System.Globalization;

namespace JaldeMex.ProcessExpert.Solver
{
    public sealed class MaHrOffsetFunction : Function
    {
        public MaHrOffsetFunction(string identifier)
            : base(identifier)
        {
            MemoryAddressOutput = new FunctionParameter("MemoryAddress", CanonicalType.String, DirectionType.OUT);
            AddParameter(MemoryAddressOutput);

            StartMemoryAddressInput = new FunctionParameter("StartMemoryAddress", CanonicalType.String, DirectionType.IN);
            AddParameter(StartMemoryAddressInput);
            StartMemoryAddressInput.AddDependent(MemoryAddressOutput);

            OffsetInput = new FunctionParameter("OffSet", CanonicalType.Num, DirectionType.IN);
            AddParameter(OffsetInput);
            OffsetInput.AddDependent(MemoryAddressOutput);
        }

        public FunctionParameter MemoryAddressOutput { get; private set; }

        public FunctionParameter StartMemoryAddressInput { get; private set; }

        public FunctionParameter OffsetInput { get; private set; }

        protected override void Execute(Parameter parameter)
        {
            base.Execute(parameter);

            // A null start address or offset makes the output null and stops here, so the string
            // handling below never sees null.
            if (CheckForAnyInputNullAndSetOutputNull(Inputs))
            {
                return;
            }

            int memoryAddress;
            string result = null;
            var offset = (int)OffsetInput.GetValue(true);
            var startMemoryAddress = StartMemoryAddressInput.GetStringValue();

            // The length check requires at least one character after "%MW". For example, "%MW100"
            // with offset 5 gives "%MW105". A "%MW" address whose number does not parse leaves the
            // result null and is not retried as the bracket form.
            if ((startMemoryAddress.Length > 3) && (startMemoryAddress.Substring(0, 3) == "%MW"))
            {
                if (int.TryParse(startMemoryAddress.Substring(3), System.Globalization.NumberStyles.Number, CultureInfo.InvariantCulture, out memoryAddress))
                {
                    result = "%MW" + (memoryAddress + offset);
                }
            }
            else
            {
                var subscript = startMemoryAddress.IndexOf('[');
                // The value must be greater than zero, so a '[' in the first position, with no
                // prefix before it, is rejected.
                if (subscript > 0)
                {
                    // Takes everything between the first '[' and the last character, which assumes
                    // the string ends with ']'. For example, "Tag[3]" with offset 2 yields
                    // "Tag[5]".
                    if (int.TryParse(startMemoryAddress.Substring(subscript + 1, startMemoryAddress.Length - subscript - 2), System.Globalization.NumberStyles.Number, CultureInfo.InvariantCulture, out memoryAddress))
                    {
                        var prefix = startMemoryAddress.Split("[".ToCharArray())[0];
                        result = prefix + '[' + (memoryAddress + offset) + ']';
                    }
                }
            }

            MemoryAddressOutput.SetValue(result);
        }

    }
}
