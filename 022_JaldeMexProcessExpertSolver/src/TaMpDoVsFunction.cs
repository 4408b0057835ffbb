/*
 * Channel function whose value address is the output-bit ("%Q") address from the shared base.
 */
namespace JaldeMex.ProcessExpert.Solver
{
    public sealed class TaMpDoVsFunction : TaMpBaseFunction
    {
        public TaMpDoVsFunction(string identifier)
            : base(identifier)
        { }

        protected override string CalculateValueAddress()
        {
            return CalculateOutputBitAddress();
        }
    }
}
