/*
 * Channel function whose value address is the input-word ("%IW") address from the shared base.
 */
namespace JaldeMex.ProcessExpert.Solver
{
    public sealed class TaMpAiVsFunction : TaMpBaseFunction
    {
        public TaMpAiVsFunction(string identifier)
            : base(identifier)
        { }

        protected override string CalculateValueAddress()
        {
            return CalculateInputWordAddress();
        }
    }
}
