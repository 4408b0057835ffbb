/*
 * Channel function whose value address is the input-bit ("%I") address from the shared base.
 */
namespace JaldeMex.ProcessExpert.Solver
{
    public sealed class TaMpDiVsFunction : TaMpBaseFunction
    {
        public TaMpDiVsFunction(string identifier)
            : base(identifier)
        { }

        protected override string CalculateValueAddress()
        {
            return CalculateInputBitAddress();
        }       
    }
}
