/*
 * Direction parameter that passes its value on to its dependents for every direction except In.
 */
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Solver
{
    public class FunctionParameter : DirectionParameter
    {
        public FunctionParameter(string identifier, CanonicalType type, DirectionType direction)
            : base(identifier, type, direction)
        {
            PropagateValueToDependent = direction != DirectionType.In;
        }
    }
}
