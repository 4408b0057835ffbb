/*
 * Derives an error address string from a diagnostic address, a segment number and a slot number,
 * and writes it to the single ErrAdd output whenever any of the three inputs changes. Two
 * diagnostic forms are handled: text whose characters after the first three form a number, and
 * text with a numeric index in square brackets. Slots below 17 map to bits 0 to 15 of one word,
 * and slots from 17 up map to bits of the word after the parsed offset. Any form that fails to
 * parse leaves the output null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using JaldeMex.ProcessExpert.Core.Enums;
using DirectionType = JaldeMex.ProcessExpert.Core.Enums.DirectionType;

namespace JaldeMex.ProcessExpert.Solver
{
	public sealed class MaStbModSFunction : Function
	{
		public MaStbModSFunction(string identifier)
			: base(identifier)
		{
			ErrorAddressOutput 	= new FunctionParameter("ErrAdd", CanonicalType.String, DirectionType.Output);
			AddParameter(ErrorAddressOutput);
			DiagnosticInput 	= new FunctionParameter("ASModuleDiagnostic", CanonicalType.String, DirectionType.Input);
			AddParameter(DiagnosticInput);
			DiagnosticInput.AddDependent(ErrorAddressOutput);
			SegmentInput 		= new FunctionParameter("Segment", CanonicalType.Integer, DirectionType.Input);
			AddParameter(SegmentInput);
			SegmentInput.AddDependent(ErrorAddressOutput);
			SlotInput 			= new FunctionParameter("Slot", CanonicalType.Integer, DirectionType.Input);
			AddParameter(SlotInput);
			SlotInput.AddDependent(ErrorAddressOutput);
		}

		public FunctionParameter ErrorAddressOutput { get; private set; }

		public FunctionParameter DiagnosticInput { get; private set; }

		public FunctionParameter SegmentInput { get; private set; }

		public FunctionParameter SlotInput { get; private set; }

		
		[SuppressMessage("PESRules.PESStyleRules", "SE2003:MaxNestedLevel",
            Justification = "Reviewed. Suppression is OK here.")]
		protected override void Execute(Parameter parameter)
		{
			base.Execute(parameter);

			// Returns early when the helper reports a null input, so the parsing below never sees
			// a null diagnostic string.
			if (CheckForAnyInputNullAndSetOutputNull(Inputs))
			{
				return;
			}

			string errAdd = null;
			string diag = DiagnosticInput.GetStringValue();

			int seg = SegmentInput.GetValue(true);
			int slot = SlotInput.GetValue(true);

			if (diag.Length > 3)
			{
				int offset;
				// For example, "%MW100" gives offset 100. A parse failure falls through to the
				// bracket form below.
				if (int.TryParse(diag.Substring(3), NumberStyles.Number, CultureInfo.InvariantCulture, out offset))
				{
					if (seg > 0)
					{
						// Slot 5 gives "%MW100.4", which is bit slot-1 of the diagnostic word
						// itself. Slot 20 gives "%MW101.3", which is bit slot-17 of the next word.
						if (slot < 17)
						{
							errAdd = diag + "." + (slot - 1);
						}
						else
						{
							errAdd = "%MW" + (offset + 1) + "." + (slot - 17);

						}
					}
					else
					{
						if (slot < 17)
						{
							// With a segment of zero or less, the word number is offset plus
							// segment, written after a literal "%MW" in place of the first three
							// characters. For example, offset 100, segment 0 and slot 3 give
							// "%MW100.2".
							errAdd = "%MW" + (offset + seg) + "." + (slot - 1);
						}
						else
						{
							errAdd = "%MW" + (offset + 1) + "." + (slot - 17);

						}
					}
				}
				else
				{
					int startDigIndex = diag.IndexOf('[');
					if (startDigIndex > 0)
					{
						// Parses the text between '[' and the last character, so "X[10]" yields
						// offset 10. The segment is not used in this form. If there is no '[', if
						// '[' is at index 0, or if the parse fails, errAdd stays null.
						if (int.TryParse(diag.Substring(startDigIndex + 1, diag.Length - startDigIndex - 2), NumberStyles.Number, CultureInfo.InvariantCulture, out offset))
						{
							string prefix = diag.Split("[".ToCharArray())[0];
							if (slot < 17)
							{
								errAdd = diag + "." + (slot - 1);
							}
							else
							{
								errAdd = prefix + "[" + (offset + 1) + "]." + (slot - 17);

							}
						}
					}
				}
			}

			ErrorAddressOutput.SetValue(errAdd);
		}
	}
}
