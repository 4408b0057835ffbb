/*
 * Update contract: CanUpdate returns whether UpdateArgs can be applied and gives the reason
 * through its out string, and Update applies the args.
 */
using JaldeMex.ProcessExpert.Core.Queries;

namespace JaldeMex.ProcessExpert.Core.ObjectContracts
{
    public interface IUpdatable
    {
        bool CanUpdate(UpdateArgs args, out string reasonNotUpdate);
        void Update(UpdateArgs args);
    }
}
