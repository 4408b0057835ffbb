/*
 * Builds a string-joining block with one shared Prefix input and pinNumber pairs of an In.i input
 * and an Out.i output, where each Out.i receives Prefix followed by In.i. A change to Prefix
 * recomputes every output, while a change to one In.i recomputes only its matching Out.i.
 */
using JaldeMex.ProcessExpert.Core.Enums;
using System.Linq;
using DirectionType = JaldeMex.ProcessExpert.Core.Enums.DirectionType;

namespace JaldeMex.ProcessExpert.Solver
{
	public sealed class MConcatFunction: Function
	{
		public MConcatFunction(string identifier, int pinNumber)
			: base(identifier)
		{
			FunctionParameter prefix = new FunctionParameter("Prefix", CanonicalType.String, DirectionType.Input);
			AddParameter(prefix);
			for (int i = 1; i <= pinNumber; i++)
			{
				FunctionParameter output = new FunctionParameter("Out."+i, CanonicalType.String, DirectionType.Output);
				AddParameter(output);
				FunctionParameter input = new FunctionParameter("In." + i, CanonicalType.String, DirectionType.Input);
				AddParameter(input);
				input.AddDependent(output);
				prefix.AddDependent(output);
			}
		}
		protected override void Execute(Parameter parameter)
		{
			base.Execute(parameter);
			FunctionParameter functionParameter = (FunctionParameter) parameter;
			// Relies on Inputs listing Prefix first and then In.1 to In.n in the order they were
			// added, so an index k above zero maps to Out.k at Outputs position k-1.
			int predecessor = Inputs.ToList().IndexOf(functionParameter);
			if (predecessor == 0)
			{
				int o = 1;
				foreach (
					FunctionParameter output in Outputs)
				{
					Calculate(functionParameter, Inputs.ElementAt(o++), output);
				}
			}
			else
			{
				var output = Outputs.ElementAt(predecessor - 1);
				Calculate(Inputs.First(), functionParameter, output);
			}

		}

		/// <summary>
		/// A null input leaves the prefix unchanged. A null prefix plus "B" gives "B" under C#
		/// string concatenation, and prefix "A" with input "B" gives "AB".
		/// </summary>
		private static void Calculate(Parameter prefix, Parameter input, Parameter output)
		{
			string value = input.GetStringValue();
			string prefixValue = prefix.GetStringValue();
			if (value != null)
				prefixValue += value;
			output.SetValue(prefixValue);
		}

	}

}
