/*
 * Parameter without a direction, with an optional default value. For Boolean parameters, the value
 * from the base calculation is normalised by converting it to bool and back to its string form.
 */
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Solver
{
    public class ImplicitParameter : Parameter
    {
        public ImplicitParameter(string identifier, CanonicalType type)
            : this(identifier, type, null)
        {
        }

        public ImplicitParameter(string identifier, CanonicalType type, string defaultValue)
            : base(identifier, type, defaultValue)
        {
        }

        protected override string CalculateValue(string incomingValue, CanonicalType incomingType)
        {
            var value = base.CalculateValue(incomingValue, incomingType);
            if (Type == CanonicalType.Boolean)
            {
                value = DataTypeConverter.ConvertToBool(value).ToString();
            }

            return value;
        }
    }
}
