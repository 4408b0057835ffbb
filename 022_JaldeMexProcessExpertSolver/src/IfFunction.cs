/*
 * Chooses between two inputs by a condition. Condition, Then and Else each register Output,
 * declared as String, as a dependent. When executed, the Condition text is read as a boolean
 * through DataTypeConverter.ConvertToBool, and the chosen Then or Else parameter is handed to
 * Output.SetValue.
 */
namespace JaldeMex.ProcessExpert.Solver
{
    using Core.Enums;

    public sealed class IfFunction : SingleOutputFunction
    {
        public IfFunction(string identifier)
            : base(identifier, CanonicalType.String)
        {            
            FunctionParameter condition = new FunctionParameter("Condition", CanonicalType.Boolean, DirectionType.Input);
            AddParameter(condition);
            condition.AddDependent(Output);

            FunctionParameter thenParameter = new FunctionParameter("Then", CanonicalType.String, DirectionType.Input);
            AddParameter(thenParameter);
            thenParameter.AddDependent(Output);

            FunctionParameter elseParameter = new FunctionParameter("Else", CanonicalType.String, DirectionType.Input);
            AddParameter(elseParameter);
            elseParameter.AddDependent(Output);
        }

        protected override void Execute(Parameter parameter)
        {
            base.Execute(parameter);

            var condition = IdentifierToParameterMap["Condition"];
            var thenValue = IdentifierToParameterMap["Then"];
            var elseValue = IdentifierToParameterMap["Else"];
            // "true", "1" or "-3" choose Then; "false", "0", null or unrecognised text such as
            // "yes" choose Else.
            var value = DataTypeConverter.ConvertToBool(condition.GetStringValue()) ? thenValue : elseValue;
            Output.SetValue(value);
        }            
    }
}
