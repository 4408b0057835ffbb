/*
 * Copies one of pinNumber+1 string inputs to the output, chosen by the integer Sel input. If Sel
 * is out of range, the output is null.
 */
using System.Linq;
using JaldeMex.ProcessExpert.Core.Enums;
using DirectionType = JaldeMex.ProcessExpert.Core.Enums.DirectionType;

namespace JaldeMex.ProcessExpert.Solver
{

    public sealed class MuxFunction : SingleOutputFunction
    {

        public MuxFunction(string identifier, int pinNumber) : base(identifier, CanonicalType.String)
        {
            var sel = new FunctionParameter("Sel", CanonicalType.Integer, DirectionType.Input);
			AddParameter(sel);
            sel.AddDependent(Output);
			// Data pins are named In, In.1 up to In.pinNumber, so Sel 0 selects In.
			for (var i = 0; i <= pinNumber; i++)
			{
				var paramName = i == 0 ? "In" : "In." + i;
				var param = new FunctionParameter(paramName, CanonicalType.String, DirectionType.Input);
				AddParameter(param);
                param.AddDependent(Output);
			}
		}

		protected override void Execute(Parameter parameter)
		{
			base.Execute(parameter);

			// Count is the highest valid selector, given Sel plus pinNumber+1 data inputs. For
			// example, pinNumber 3 gives count 3: Sel 2 reads position 3 (In.2), and Sel 4 gives
			// null.
			var count = Inputs.Count() - 2;

			int n = Inputs.First().GetValue(true);
			var res = (n > count || n < 0) ? null : Inputs.ElementAt(n + 1).GetStringValue();

			Output.SetValue(res);
		}

    }
}
