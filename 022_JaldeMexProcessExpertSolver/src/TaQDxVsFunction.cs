/*
 * Adds two String inputs, FlatAddressType and ValueBitOffset, to TaQVsFunction. They are exposed
 * as properties, and each registers the inherited ValueAddOutput as its dependent, so that output
 * also depends on them.
 */
namespace JaldeMex.ProcessExpert.Solver
{
    using Core.Enums;

    public abstract class TaQDxVsFunction : TaQVsFunction
    {
        protected TaQDxVsFunction(string identifier)
            : base(identifier)
        {
            FlatAddressTypeInput = new FunctionParameter("FlatAddressType", CanonicalType.String, DirectionType.Input);
            AddParameter(FlatAddressTypeInput);
            FlatAddressTypeInput.AddDependent(ValueAddOutput);

            ValueBitOffsetInput = new FunctionParameter("ValueBitOffset", CanonicalType.String, DirectionType.Input);
            AddParameter(ValueBitOffsetInput);
            ValueBitOffsetInput.AddDependent(ValueAddOutput);
        }

        public FunctionParameter FlatAddressTypeInput { get; private set; }

        public FunctionParameter ValueBitOffsetInput { get; private set; }
    }
}
