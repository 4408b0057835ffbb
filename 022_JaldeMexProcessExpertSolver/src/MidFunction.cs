using System;
using JaldeMex.ProcessExpert.Core.Enums;
using DirectionType = JaldeMex.ProcessExpert.Core.Enums.DirectionType;

namespace JaldeMex.ProcessExpert.Solver
{
	public sealed class MidFunction : SingleOutputFunction
	{
		public MidFunction(string identifier)
			: base(identifier, CanonicalType.String)
		{
			// Pos is zero-based, as used by Substring.
			FunctionParameter stringInput = new FunctionParameter("String", CanonicalType.String, DirectionType.Input);
			AddParameter(stringInput);
			stringInput.AddDependent(Output);

			FunctionParameter posInput = new FunctionParameter("Pos", CanonicalType.Integer, DirectionType.Input);
			AddParameter(posInput);
			posInput.AddDependent(Output);

			FunctionParameter lengInput = new FunctionParameter("Length", CanonicalType.Integer, DirectionType.Input);
			AddParameter(lengInput);
			lengInput.AddDependent(Output);
		}

		protected override void Execute(Parameter parameter)
		{
			base.Execute(parameter);

			Parameter lengthParam = IdentifierToParameterMap["Length"];
			Parameter stringParam = IdentifierToParameterMap["String"];
			Parameter posParam = IdentifierToParameterMap["Pos"];

			// get value of Length
			// a missing or negative value counts as 0
			int length = 0;
			if (lengthParam.GetStringValue() != null)
			{
				// The value is dynamic, so the comparison and the assignment to int are resolved
				// at run time.
				dynamic rawLeng = lengthParam.GetValue();
				length = rawLeng < 0 ? 0 : rawLeng;
			}

			
			// get value of Pos
			// a missing or negative value counts as 0
			int pos = 0;
			if (posParam.GetStringValue() != null)
			{
				dynamic rawPos = posParam.GetValue();
				pos = rawPos < 0 ? 0 : rawPos;
			}

			string input = string.Empty;
			var inputValue = stringParam.GetStringValue();
			if (inputValue != null)
			{
				input = inputValue;
			}

			// If Pos is at or beyond the end of the string
			// return an empty string
			// 
			// If the string ends before Pos+Length 
			// return the rest of the string from Pos

			var result = pos >= input.Length
				? string.Empty
				: input.Length > (pos + length) ? input.Substring(pos, length) : input.Substring(pos);


			Output.SetValue(result);
		}
	}
}
