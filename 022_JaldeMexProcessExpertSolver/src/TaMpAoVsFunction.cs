/*
 * Channel function whose value address is the output-word ("%QW") address from the shared base.
 */
namespace JaldeMex.ProcessExpert.Solver
{
    public sealed class TaMpAoVsFunction : TaMpBaseFunction
    {
        public TaMpAoVsFunction(string identifier)
            : base(identifier)
        { }

        protected override string CalculateValueAddress()
        {
            return CalculateOutputWordAddress();
        }
    }
}
