/*
 * Parameter with a DirectionType that is fixed at construction and can be changed afterwards only
 * by subclasses, through the protected setter.
 */
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Solver
{
    public class DirectionParameter : Parameter
    {
        public DirectionParameter(string identifier, CanonicalType type, DirectionType direction)
            : base(identifier, type)
        {
            Direction = direction;
        }

        public DirectionType Direction { get; protected set; }
    }
}
