namespace JaldeMex.ProcessExpert.Solver
{
    using Core.Enums;

    public abstract class GeneralPurposeNumericFunction : SingleOutputFunction
    {
        /// <summary>
        /// One "In" pin plus pinNumber numbered pins, "In.1" to "In.n"; with pinNumber zero only
        /// "In" exists.
        /// </summary>
        protected GeneralPurposeNumericFunction(string identifier, int pinNumber)
            : base(identifier, CanonicalType.Double)
        {
            var parameter = new FunctionParameter("In", CanonicalType.Double, DirectionType.Input);
            AddParameter(parameter);
            parameter.AddDependent(Output);

            for (var i = 1; i <= pinNumber; ++i)
            {
                var otherParameter = new FunctionParameter("In." + i, CanonicalType.Double, DirectionType.Input);
                AddParameter(otherParameter);
                otherParameter.AddDependent(Output);
            }
        }

        /// <summary>
        /// Method to calculate the canonical type of an output based on the canonical type of inputs
        /// (Only for functions which support polymorphism like avg, sum ...)
        /// </summary>
        protected virtual void CalculateOutputCanonicalType() { }
    }
}
