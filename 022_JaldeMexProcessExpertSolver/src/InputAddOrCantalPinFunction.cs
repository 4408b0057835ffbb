/*
 * Turns configuration inputs into address text, so that a flat base address and a 1-based channel
 * become strings such as %IW101.14 or %I117 on string output parameters. Abstract base
 * constructors create each parameter, register it with AddParameter and link inputs to the outputs
 * they feed through AddDependent, so a derived constructor can use parameters its bases already
 * made. Each concrete Execute calls base.Execute, returns early when
 * CheckForAnyInputNullAndSetOutputNull reports a null required input, and otherwise sets its
 * outputs. Word mode packs 16 channels per word with bits counted down from 15, while bit mode
 * numbers channels consecutively. The module-status function instead picks a system-word address
 * by bus type.
 */
using System.Collections.Generic;
using System.Globalization;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Solver
{
    public sealed class TaQDiVFunction : TaQDxVFunction
    {
        public TaQDiVFunction(string identifier) : base(identifier)
        {
        }

        protected override void Execute(Parameter parameter)
        {
            base.Execute(parameter);

            // FlatAddressType, FlatAddress and Channel must be present. ValueBitOffset is not in
            // the list because a null, empty or whitespace offset selects the computed bit
            // instead.
            if (CheckForAnyInputNullAndSetOutputNull((new List<Parameter> { FlatAddressTypeInput, FlatAddressInput, ChannelInput })))
            {
                return;
            }

            string flatAddressType = FlatAddressTypeInput.GetStringValue();
            string inputWordLastDotAddition = ValueBitOffsetInput.GetStringValue();
            string valueAdd;

            if (flatAddressType == "%IW")
            {
                var flatAddressTypeText = "%IW";

                // Integer division gives the word that holds the channel: channels 1-16 stay in
                // the base word and 17-32 move to the next. Example: FlatAddress 100 and Channel
                // 18 give 100 + 17 / 16 = 101.
                int inputWordFlatAddress = FlatAddressValue + (ChannelValue - 1) / 16;
                // Bits run downward, so channel 1 is bit 15 and channel 16 is bit 0. Channel 18
                // gives 15 - 1 = 14, hence %IW101.14. A non-blank ValueBitOffset is parsed with
                // invariant culture and replaces this bit for every channel, and text that
                // int.Parse cannot read throws FormatException.
                int inputWordLastDotValue = string.IsNullOrWhiteSpace(inputWordLastDotAddition) ? 15 - ((ChannelValue - 1) % 16) : int.Parse(inputWordLastDotAddition, NumberStyles.Number, CultureInfo.InvariantCulture);
                var inputWordText = $"{inputWordFlatAddress}.{inputWordLastDotValue}";

                valueAdd = $"{flatAddressTypeText}{inputWordText}";
            }
            else
            {
                var flatAddressTypeText = "%I";
                // Bit mode gives one bit per channel after the base, so FlatAddress 100 and
                // Channel 18 give %I117.
                var bitInputName = (FlatAddressValue + ChannelValue - 1).ToString(CultureInfo.InvariantCulture);

                valueAdd = $"{flatAddressTypeText}{bitInputName}";
            }

            ValueAddOutput.SetValue(valueAdd);
        }
    }

    /// <summary>
    /// Works like the single-output input variant but also produces ErrAdd, the address of the
    /// channel's status bit, placed StatusOffset words or bits past the value address.
    /// </summary>
    public sealed class TaQDiVsFunction : TaQDxVsFunction
    {
        public TaQDiVsFunction(string identifier) : base(identifier)
        {
        }

        protected override void Execute(Parameter parameter)
        {
            base.Execute(parameter);

            // StatusOffset is required here because both error-address branches add it.
            // ErrorBitOffset stays optional, like ValueBitOffset.
            if (CheckForAnyInputNullAndSetOutputNull((new List<Parameter> { FlatAddressTypeInput, FlatAddressInput, ChannelInput, StatusOffsetInput })))
            {
                return;
            }

            string flatAddressType = FlatAddressTypeInput.GetStringValue();
            string inputWordLastDotAddition = ValueBitOffsetInput.GetStringValue();
            string statusWordAddition = ErrorBitOffsetInput.GetStringValue();
            string valueAdd;
            string errAdd;

            if (flatAddressType == "%IW")
            {
                var flatAddressTypeText = "%IW";

                int inputWordFlatAddress = FlatAddressValue + (ChannelValue - 1) / 16;
                int inputWordLastDotValue = string.IsNullOrWhiteSpace(inputWordLastDotAddition) ? 15 - ((ChannelValue - 1) % 16) : int.Parse(inputWordLastDotAddition, NumberStyles.Number, CultureInfo.InvariantCulture);
                var inputWordText = $"{inputWordFlatAddress}.{inputWordLastDotValue}";

                // The status word is found the same way, shifted by StatusOffset words.
                // FlatAddress 100, StatusOffset 8 and Channel 18 give word 109 and, with no
                // ErrorBitOffset, %IW109.14.
                int statusWordFlatAddress = FlatAddressValue + StatusOffsetValue + (ChannelValue - 1) / 16;
                // The default error bit is derived separately from the value bit, so either offset
                // can be overridden without affecting the other.
                int statusWordLastDotValue = string.IsNullOrWhiteSpace(statusWordAddition) ? 15 - ((ChannelValue - 1) % 16) : int.Parse(statusWordAddition, NumberStyles.Number, CultureInfo.InvariantCulture);
                var statusWordText = $"{statusWordFlatAddress}.{statusWordLastDotValue}";

                valueAdd = $"{flatAddressTypeText}{inputWordText}";
                errAdd = $"{flatAddressTypeText}{statusWordText}";
            }
            else
            {
                const string flatAddressTypeText = "%I";
                var bitInputName = (FlatAddressValue + ChannelValue - 1).ToString(CultureInfo.InvariantCulture);
                // In bit mode StatusOffset counts bits, so 100 + 8 + 18 - 1 gives %I125.
                var bitStatusName = (FlatAddressValue + StatusOffsetValue + ChannelValue - 1).ToString(CultureInfo.InvariantCulture);

                valueAdd = $"{flatAddressTypeText}{bitInputName}";
                errAdd = $"{flatAddressTypeText}{bitStatusName}";
            }

            ValueAddOutput.SetValue(valueAdd);
            ErrAddOutput.SetValue(errAdd);
        }
    }

    /// <summary>
    /// Uses the same channel arithmetic as the input variant, but its addresses use the %MW and %M
    /// prefixes.
    /// </summary>
    public sealed class TaQDoVFunction : TaQDxVFunction
    {
        public TaQDoVFunction(string identifier) : base(identifier)
        {
        }

        protected override void Execute(Parameter parameter)
        {
            base.Execute(parameter);

            if (CheckForAnyInputNullAndSetOutputNull((new List<Parameter> { FlatAddressTypeInput, FlatAddressInput, ChannelInput })))
            {
                return;
            }

            string flatAddressType = FlatAddressTypeInput.GetStringValue();
            string outputWordLastDotAddition = ValueBitOffsetInput.GetStringValue();
            string valueAdd;

            // Only the exact text %MW selects word addressing. Every other value, including %IW,
            // produces an %M bit address.
            if (flatAddressType == "%MW")
            {
                var flatAddressTypeText = "%MW";

                int outputWordFlatAddress = FlatAddressValue + (ChannelValue - 1) / 16;
                int outputWordLastDotValue = string.IsNullOrWhiteSpace(outputWordLastDotAddition) ? 15 - ((ChannelValue - 1) % 16) : int.Parse(outputWordLastDotAddition, NumberStyles.Number, CultureInfo.InvariantCulture);
                var outputWordText = $"{outputWordFlatAddress}.{outputWordLastDotValue}";

                valueAdd = $"{flatAddressTypeText}{outputWordText}";
            }
            else
            {
                const string flatAddressTypeText = "%M";
                var bitInputName = (FlatAddressValue + ChannelValue - 1).ToString(CultureInfo.InvariantCulture);

                valueAdd = $"{flatAddressTypeText}{bitInputName}";
            }

            ValueAddOutput.SetValue(valueAdd);
        }
    }

    /// <summary>
    /// This is the output counterpart of the status variant, and both its value and error addresses
    /// use the %MW or %M prefix chosen by FlatAddressType.
    /// </summary>
    public sealed class TaQDoVsFunction : TaQDxVsFunction
    {
        public TaQDoVsFunction(string identifier) : base(identifier)
        {
        }

        protected override void Execute(Parameter parameter)
        {
            base.Execute(parameter);

            if (CheckForAnyInputNullAndSetOutputNull((new List<Parameter> { FlatAddressTypeInput, FlatAddressInput, ChannelInput, StatusOffsetInput })))
            {
                return;
            }

            string flatAddressType = FlatAddressTypeInput.GetStringValue();
            string outputWordLastDotAddition = ValueBitOffsetInput.GetStringValue();
            string statusWordAddition = ErrorBitOffsetInput.GetStringValue();
            string valueAdd;
            string errAdd;

            if (flatAddressType == "%MW")
            {
                var flatAddressTypeText = "%MW";

                int outputWordFlatAddress = FlatAddressValue + (ChannelValue - 1) / 16;
                int outputWordLastDotValue = string.IsNullOrWhiteSpace(outputWordLastDotAddition) ? 15 - ((ChannelValue - 1) % 16) : int.Parse(outputWordLastDotAddition, NumberStyles.Number, CultureInfo.InvariantCulture);
                var outputWordText = $"{outputWordFlatAddress}.{outputWordLastDotValue}";

                // Example: FlatAddress 200, StatusOffset 4 and Channel 33 give value %MW202.15 and
                // error %MW206.15, because (33 - 1) / 16 = 2 and 15 - 32 % 16 = 15.
                int statusWordFlatAddress = FlatAddressValue + StatusOffsetValue + (ChannelValue - 1) / 16;
                int errorWordLastDotValue = string.IsNullOrWhiteSpace(statusWordAddition) ? 15 - ((ChannelValue - 1) % 16) : int.Parse(statusWordAddition, NumberStyles.Number, CultureInfo.InvariantCulture);
                var statusWordText = $"{statusWordFlatAddress}.{errorWordLastDotValue}";

                valueAdd = $"{flatAddressTypeText}{outputWordText}";
                errAdd = $"{flatAddressTypeText}{statusWordText}";
            }
            else
            {
                const string flatAddressTypeText = "%M";
                var bitInputName = (FlatAddressValue + ChannelValue - 1).ToString(CultureInfo.InvariantCulture);
                // In bit mode the same inputs give 200 + 4 + 33 - 1, which is %M236.
                var bitStatusName = (FlatAddressValue + StatusOffsetValue + ChannelValue - 1).ToString(CultureInfo.InvariantCulture);

                valueAdd = $"{flatAddressTypeText}{bitInputName}";
                errAdd = $"{flatAddressTypeText}{bitStatusName}";
            }

            ValueAddOutput.SetValue(valueAdd);
            ErrAddOutput.SetValue(errAdd);
        }
    }

    /// <summary>
    /// Adds the two string inputs that choose word or bit addressing and that override the computed
    /// value bit.
    /// </summary>
    public abstract class TaQDxVFunction : TaQvFunction
    {
        protected TaQDxVFunction(string identifier) : base(identifier)
        {
            FlatAddressTypeInput = new FunctionParameter("FlatAddressType", CanonicalType.STRING, DirectionType.INPUT);
            AddParameter(FlatAddressTypeInput);
            // ValueAddOutput already exists at this point because the TaQvFunction constructor
            // runs before this one.
            FlatAddressTypeInput.AddDependent(ValueAddOutput);

            ValueBitOffsetInput = new FunctionParameter("ValueBitOffset", CanonicalType.STRING, DirectionType.INPUT);
            AddParameter(ValueBitOffsetInput);
            ValueBitOffsetInput.AddDependent(ValueAddOutput);
        }

        public FunctionParameter FlatAddressTypeInput { get; private set; }

        public FunctionParameter ValueBitOffsetInput { get; private set; }
    }

    /// <summary>
    /// Computes ErrAdd for a whole module from its drop, rack and module number. The result is
    /// either a system-word bit whose word depends on the bus layout or, for one bus type, a
    /// constant variable name.
    /// </summary>
    public sealed class TaQModSFunction : TaModSFunction
    {
        /// <summary>
        /// These texts are matched exactly against BusType, and any other text takes the default
        /// branch of the switch.
        /// </summary>
        private const string QuantumEthernetRioBus = "ERIO bus";
        private const string M580EthernetRioBus = "BusRIODIO";
        private const string PesConstTrueVariable = "PES_CONST_TRUE";

        public TaQModSFunction(string identifier) : base(identifier)
        {
            DropInput = new FunctionParameter("Drop", CanonicalType.INT, DirectionType.INPUT);
            AddParameter(DropInput);
            DropInput.AddDependent(ErrAddOutput);

            BusTypeInput = new FunctionParameter("BusType", CanonicalType.STRING, DirectionType.INPUT);
            AddParameter(BusTypeInput);
            BusTypeInput.AddDependent(ErrAddOutput);
        }

        public FunctionParameter BusTypeInput { get; private set; }

        public FunctionParameter DropInput { get; private set; }

        protected override void Execute(Parameter parameter)
        {
            base.Execute(parameter);

            // Checks the whole Inputs collection rather than a chosen list, so any null input in
            // it sets the outputs to null.
            if (CheckForAnyInputNullAndSetOutputNull(Inputs))
            {
                return;
            }

            int drop = DropInput.GetValue(true);
            int rack = RackInput.GetValue(true);
            int module = ModuleInput.GetValue(true);
            string busType = BusTypeInput.GetStringValue();
            int linkWord;

            switch (busType)
            {
                case M580EthernetRioBus:
                    // This bus type yields the constant variable name rather than an address.
                    // Returning here skips the bit calculation.
                    ErrAddOutput.SetValue(PesConstTrueVariable);
                    return;
                case QuantumEthernetRioBus:
                    //QUANTUM RIO DIO
                    linkWord = 641 + (drop - 1) * 2 + (rack - 1);
                    break;
                default:
                    //SY/MAX SERIAL RIO DIO
                    linkWord = (drop - 1) * 5 + 180 + (rack - 1);
                    break;
            }

            //According to design, the bit location is 16 - <1 based drop module channel>
            var linkWordBit = 16 - module;

            string err = $"%SW{linkWord}.{linkWordBit}";
            ErrAddOutput.SetValue(err);
        }
    }

    /// <summary>
    /// Root of the channel-address functions, which creates the ValueAdd output and six integer
    /// location inputs and registers each input as a dependency of ValueAdd.
    /// </summary>
    public abstract class TaQvFunction : Function
    {
        protected TaQvFunction(string identifier) : base(identifier)
        {
            // Created first so that each input below can name it in AddDependent.
            ValueAddOutput = new FunctionParameter("ValueAdd", CanonicalType.STRING, DirectionType.OUTPUT);
            AddParameter(ValueAddOutput);

            BusInput = new FunctionParameter("Bus", CanonicalType.INT, DirectionType.INPUT);
            AddParameter(BusInput);
            BusInput.AddDependent(ValueAddOutput);

            DropInput = new FunctionParameter("Drop", CanonicalType.INT, DirectionType.INPUT);
            AddParameter(DropInput);
            DropInput.AddDependent(ValueAddOutput);

            RackInput = new FunctionParameter("Rack", CanonicalType.INT, DirectionType.INPUT);
            AddParameter(RackInput);
            RackInput.AddDependent(ValueAddOutput);

            ModuleInput = new FunctionParameter("Module", CanonicalType.INT, DirectionType.INPUT);
            AddParameter(ModuleInput);
            ModuleInput.AddDependent(ValueAddOutput);

            ChannelInput = new FunctionParameter("Channel", CanonicalType.INT, DirectionType.INPUT);
            AddParameter(ChannelInput);
            ChannelInput.AddDependent(ValueAddOutput);

            FlatAddressInput = new FunctionParameter("FlatAddress", CanonicalType.INT, DirectionType.INPUT);
            AddParameter(FlatAddressInput);
            FlatAddressInput.AddDependent(ValueAddOutput);
        }

        public FunctionParameter BusInput { get; private set; }

        /// <summary>
        /// The Value properties read the parameter on every access and cache nothing. The Execute
        /// methods above read FlatAddressValue and ChannelValue only after their null check.
        /// </summary>
        public int BusValue => BusInput.GetValue(true);

        public FunctionParameter ChannelInput { get; private set; }

        public int ChannelValue => ChannelInput.GetValue(true);

        public FunctionParameter DropInput { get; private set; }

        public int DropValue => DropInput.GetValue(true);

        public FunctionParameter FlatAddressInput { get; private set; }

        public int FlatAddressValue => FlatAddressInput.GetValue(true);

        public FunctionParameter ModuleInput { get; private set; }

        public int ModuleValue => ModuleInput.GetValue(true);

        public FunctionParameter RackInput { get; private set; }

        public int RackValue => RackInput.GetValue(true);

        public FunctionParameter ValueAddOutput { get; private set; }
    }

    /// <summary>
    /// Adds the error-address output and its two inputs on top of the value-address parameters.
    /// </summary>
    public abstract class TaQVsFunction : TaQvFunction
    {
        protected TaQVsFunction(string identifier) : base(identifier)
        {
            ErrAddOutput = new FunctionParameter("ErrAdd", CanonicalType.STRING, DirectionType.OUTPUT);
            AddParameter(ErrAddOutput);

            StatusOffsetInput = new FunctionParameter("StatusOffset", CanonicalType.INT, DirectionType.INPUT);
            AddParameter(StatusOffsetInput);
            StatusOffsetInput.AddDependent(ErrAddOutput);

            ErrorBitOffsetInput = new FunctionParameter("ErrorBitOffset", CanonicalType.STRING, DirectionType.INPUT);
            AddParameter(ErrorBitOffsetInput);
            ErrorBitOffsetInput.AddDependent(ErrAddOutput);

            // FlatAddress and Channel come from the base constructor and also feed ErrAdd, because
            // the error address is computed from them.
            FlatAddressInput.AddDependent(ErrAddOutput);
            ChannelInput.AddDependent(ErrAddOutput);
        }

        public FunctionParameter ErrAddOutput { get; private set; }

        public FunctionParameter ErrorBitOffsetInput { get; private set; }

        public FunctionParameter StatusOffsetInput { get; private set; }


        public int StatusOffsetValue => StatusOffsetInput.GetValue(true);
    }
}
