/*
 * Abstract base for boolean-result functions of two Double inputs: it adds In1 and In2 and
 * registers the inherited Output as a dependent of each, so Output is tied to both inputs.
 */
namespace JaldeMex.ProcessExpert.Solver
{
    using Core.Enums;

    public abstract class DoubleNumericInputSingleBoolOutputFunction : SingleOutputFunction
    {
        protected DoubleNumericInputSingleBoolOutputFunction(string identifier)
            : base(identifier, CanonicalType.Boolean)
        {          
            var parameter = new FunctionParameter("In1", CanonicalType.Double, DirectionType.Input);
            AddParameter(parameter);
            parameter.AddDependent(Output);

            var otherParameter = new FunctionParameter("In2", CanonicalType.Double, DirectionType.Input);
            AddParameter(otherParameter);
            otherParameter.AddDependent(Output);
        }
    }
}
