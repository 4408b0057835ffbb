/*
 * Abstract base for boolean functions with a variable number of Boolean inputs, every one
 * registered with the single Output as its dependent.
 */
namespace JaldeMex.ProcessExpert.Solver
{
    using Core.Enums;

    public abstract class GeneralPurposeBoolFunction : SingleOutputFunction
    {
        protected GeneralPurposeBoolFunction(string identifier, int pinNumber)
            : base(identifier, CanonicalType.Boolean)
        {            
            var parameter = new FunctionParameter("In", CanonicalType.Boolean, DirectionType.Input);
            AddParameter(parameter);
            parameter.AddDependent(Output);

            // pinNumber 3 gives In, In.1, In.2 and In.3, four inputs; zero or a negative count
            // leaves only In.
            for (var i = 1; i <= pinNumber; ++i)
            {
                var otherParameter = new FunctionParameter("In." + i, CanonicalType.Boolean, DirectionType.Input);
                AddParameter(otherParameter);
                otherParameter.AddDependent(Output);
            }
          }
    }
}
