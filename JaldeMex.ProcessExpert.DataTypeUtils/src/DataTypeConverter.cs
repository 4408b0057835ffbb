// Conversions of parameter values (strings) to the values of their canonical types, for the
// domain's parts; the solver's converter does the work.
namespace JaldeMex.ProcessExpert.DataTypeUtils
{
    using Core.Enums;

    public static class DataTypeConverter
    {
        public static object Convert(string value, CanonicalType type, bool convertNullToDefaultValue = false)
        {
            return Solver.DataTypeConverter.Convert(value, type, convertNullToDefaultValue);
        }

        public static bool ConvertToBool(object value)
        {
            return Solver.DataTypeConverter.ConvertToBool(value);
        }
    }
}
