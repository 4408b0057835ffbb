/*
 * Shared base for channel address functions. It takes "Rack", "Module" and "Channel" inputs and
 * produces a "ValueAdd" and an "ErrAdd" string, and every input lists both outputs as dependents.
 * Execute runs the null check on the inputs first. It then asks the subclass for the value address
 * through CalculateValueAddress and always builds the error address as an input bit ending in
 * ".Err". All addresses go through one formatter, so only the leading prefix differs between the
 * variants.
 */
using System;
using System.Globalization;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Solver
{
    /// <summary>
    ///     Defines the base functionality for the TaMp(Ai|Ao|Di|Do)Vs functions
    /// </summary>
    public abstract class TaMpBaseFunction : Function
    {
        /// <summary>
        /// Each subclass picks one of the prefixed helpers below as its value address.
        /// </summary>
        protected abstract string CalculateValueAddress();

        protected TaMpBaseFunction(string identifier)
            : base(identifier)
        {
            ValueAddOutput = new FunctionParameter("ValueAdd", CanonicalType.String, DirectionType.Out);
            AddParameter(ValueAddOutput);
            ErrAddOutput = new FunctionParameter("ErrAdd", CanonicalType.String, DirectionType.Out);
            AddParameter(ErrAddOutput);

            RackInput = new FunctionParameter("Rack", CanonicalType.Int, DirectionType.In);
            AddParameter(RackInput);
            RackInput.AddDependent(ValueAddOutput);
            RackInput.AddDependent(ErrAddOutput);

            ModuleInput = new FunctionParameter("Module", CanonicalType.Int, DirectionType.In);
            AddParameter(ModuleInput);
            ModuleInput.AddDependent(ValueAddOutput);
            ModuleInput.AddDependent(ErrAddOutput);

            ChannelInput = new FunctionParameter("Channel", CanonicalType.Int, DirectionType.In);
            AddParameter(ChannelInput);
            ChannelInput.AddDependent(ValueAddOutput);
            ChannelInput.AddDependent(ErrAddOutput);
        }

        public FunctionParameter ModuleInput { get; private set; }
        public FunctionParameter RackInput { get; private set; }
        public FunctionParameter ChannelInput { get; private set; }
        /// <summary>
        /// The channel is read as an integer so that CalculateAddress can turn it into a zero-based
        /// number.
        /// </summary>
        public int ChannelValue { get { return ChannelInput.GetValue(true); } }
        public FunctionParameter ErrAddOutput { get; private set; }
        public FunctionParameter ValueAddOutput { get; private set; }

        protected string CalculateInputWordAddress()
        {
            return CalculateAddress("%IW");
        }
        protected string CalculateOutputWordAddress()
        {
            return CalculateAddress("%QW");
        }
        protected string CalculateInputBitAddress()
        {
            return CalculateAddress("%I");
        }
        protected string CalculateOutputBitAddress()
        {
            return CalculateAddress("%Q");
        }
        protected string CalculateErrorAddress()
        {
            return CalculateAddress("%I", ".Err");
        }

        /// <summary>
        /// Builds "{prefix}{rack}.{module}.{channel-1}{suffix}", so channel 1 maps to position 0.
        /// For example, rack 1, module 4, channel 3 gives "%IW1.4.2", and the error address
        /// "%I1.4.2.Err". The invariant culture keeps the numbers free of culture-specific
        /// formatting.
        /// </summary>
        private string CalculateAddress(string addressPrefix, string endAddress = "")
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}{1}.{2}.{3}{4}", addressPrefix, RackInput.GetStringValue(), ModuleInput.GetStringValue(), ChannelValue - 1, endAddress);
        }

        protected override void Execute(Parameter parameter)
        {
            base.Execute(parameter);

            // The input check comes first because CalculateAddress reads ChannelValue as an
            // integer.
            if (CheckForAnyInputNullAndSetOutputNull(Inputs)) return;

            var valueAdd = CalculateValueAddress();
            var errAdd = CalculateErrorAddress();
            ValueAddOutput.SetValue(valueAdd);
            ErrAddOutput.SetValue(errAdd);
        }
    }
}
