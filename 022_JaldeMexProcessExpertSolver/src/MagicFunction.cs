/*
 * Abstract Function base with only an identifier constructor; LocationGetFunction derives from it.
 */
namespace JaldeMex.ProcessExpert.Solver
{
    public abstract class MagicFunction : Function
    {
        protected MagicFunction(string identifier)
            : base(identifier)
        {
        }
    }
}
