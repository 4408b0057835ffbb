using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Solver
{
	/// <summary>
	/// Function for extracting string locations based on an index, number of levels, and separator
	/// </summary>
	public sealed class LocationExtractFunction : SingleOutputFunction
	{
		/// <summary>
		/// Every entry is a single character. Execute relies on this when it strips exactly one
		/// leading character from the joined result.
		/// </summary>
		private readonly string[] allowedSeparators =
		{
			".", @"\", "%", "#", "-", "$", ",", ";", ":", "!", "&", "@"
		};

		/// <summary>
		/// Initializes a new instance of the LocationExtractFunction class.
		/// </summary>
		/// <param name="identifier">Unique identifier across the whole configuration of the function.</param>
		public LocationExtractFunction(string identifier)
			: base(identifier)
		{
			IsExecutionRequired = true;

			var path = new FunctionParameter("Path", CanonicalType.String, DirectionType.Input);
			AddParameter(path);

			var startIndex = new FunctionParameter("StartIndex", CanonicalType.Int32, DirectionType.Input);
			AddParameter(startIndex);

			var levels = new FunctionParameter("Levels", CanonicalType.Int32, DirectionType.Input);
			AddParameter(levels);

			var separator = new FunctionParameter("Separator", CanonicalType.String, DirectionType.Input);
			AddParameter(separator);
			AddNamedOutputParameter("Extract", CanonicalType.String);

			// Registering the output as dependent on all four inputs ties the Extract value to
			// each of them.
			path.AddDependent(Output);
			startIndex.AddDependent(Output);
			levels.AddDependent(Output);
			separator.AddDependent(Output);
		}

		/// <summary>
		/// The string output is formed in the following ways:
		/// 1. The input source string is split using the separator character(s) defined, if defined (see #3),
		/// or the windows directory character "\" if undefined (see #2) into an indexed array of sub-strings.
		/// 2. If the separator isn't defined or is invalid, the input source string is split using the Windows directory character "\" into an indexed array of sub-strings.
		/// 3. If the separator is defined we check the value against a list of common "allowable" separators.
		///   If the separator is in the defined list, then the Source is split using the defined separator into an indexed array of sub-strings.
		/// 4. Starting at the element at StartIndex (0 when undefined or negative), the separator and the element at StartIndex++ are progressively concatenated for a count of [Levels],
		///   the leading separator is removed and the result is returned as the output string.
		/// e.g.
		///     Assume Path is "ModuleA.sm.PID1.inA", Separator is ".", StartIndex is "1" and Levels is "2"
		///     Expected Result: "sm.PID1"
		/// Assume Path is "ModuleA.sm.PID1.inA", Separator is ".", StartIndex is "0" and Levels is "2"
		///     Expected Result: "ModuleA.sm"
		/// </summary>
		/// <param name="parameter">The parameter for which the output is generated.</param>
		[SuppressMessage(
			   "StyleCop.CSharp.CsParser",
			   "SA0102:SyntaxException",
			   Justification = "StyleCop does not support c#6 ?. syntax")]
		protected override void Execute(Parameter parameter)
		{
			base.Execute(parameter);

			dynamic inputPath = IdentifierToParameterMap["Path"].GetValue();
			dynamic startOfExtract = IdentifierToParameterMap["StartIndex"].GetValue();
			dynamic levelsToExtract = IdentifierToParameterMap["Levels"].GetValue();
			dynamic currentSeparator = IdentifierToParameterMap["Separator"].GetValue();

			// Reset the output first so that every early return below leaves an empty string
			// rather than a previous result.
			Output.SetValue(string.Empty);

			if (inputPath == null || levelsToExtract == null || levelsToExtract.ToString(CultureInfo.InvariantCulture) == string.Empty)
			{
				return;
			}

			// an undefined or negative start index begins the extract at the first location
			if (startOfExtract == null || startOfExtract.ToString(CultureInfo.InvariantCulture) == string.Empty || startOfExtract < 0)
			{
				startOfExtract = 0;
			}

			string[] splitPath;
			int keyCount;
			string extractedOutput = null;

			// set initial extract point
			dynamic currentPoint = startOfExtract;

			// see #2 in the method summary
			if (string.IsNullOrEmpty(currentSeparator) || !allowedSeparators.ToList().Contains(currentSeparator))
			{
				// An unlisted or missing separator falls back to the Windows directory character
				// instead of failing.
				currentSeparator = @"\";
			}

			// get the keys (locations) that are defined by the separator char(s)
			splitPath = (string[])inputPath?.Split(currentSeparator.ToCharArray());
			// Splitting keeps empty entries, so "A..B" gives three segments, and the empty one
			// counts as a level.
			keyCount = splitPath.Length;

			// validate the start extract index is not greater than the totalpoints
			if (currentPoint >= keyCount)
			{
				// A start past the last segment yields an empty string. For example, start 4 with
				// four segments.
				return;
			}

			// validate the levelsToExtract bounds (if enough points fall within specified range)
			if (levelsToExtract >= keyCount - currentPoint)
			{
				// Clamp the level count to the segments remaining. For example, with 4 segments,
				// start 1 and Levels 5, only 3 are taken.
				levelsToExtract = keyCount - currentPoint;
			}

			// A level count of zero leaves the output as the empty string set above.
			if (levelsToExtract == 0)
			{
				return;
			}

			// extract the path by searching through the location count startpoint levels (loop is for the count of locations to get)
			while (levelsToExtract > 0)
			{
				// this is a limit so break at end
				levelsToExtract -= 1;

				// store current location to extract
				extractedOutput = string.Concat(extractedOutput, currentSeparator, splitPath[currentPoint]);

				// point to the next location
				currentPoint++;
			}

			// remove initial separator placed in first location loop
			extractedOutput = extractedOutput?.Remove(0, 1);
			// The loop prefixed every segment with the separator, so the result here has the
			// leading one already removed. For example, ".sm.PID1" became "sm.PID1".
			Output.SetValue(extractedOutput);
		}
	}
}
