/*
 * Checks tag-like field values for characters that are not supported. SpecialCharacterRule picks
 * the fields by type and name ("Name" and "Alarm Tag" of variable tags, "Report Name" of events,
 * "Alarm Name" of trends) and runs a private instance built on the target. IsSatisfiedBy skips
 * empty values, may set a single warning about names starting with digits when the target's
 * TagStartDigit value is not "1", and then rejects values with characters outside the allowed set
 * or a first character that is not a letter, digit or underscore. A rejection adds one formatted
 * error and returns false.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Interfaces;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
	public class VjcSpecialCharacterSpecification : BaseSpecification
	{
		private const string RegexToMatchTagName2 = "^([A-Za-z|'_']+[A-Za-z|0-9|'\\\\'|'_']*)$";
		private const string RegexToMatchTagName1 = "^([A-Za-z|'_'|0-9]+[A-Za-z|0-9|'\\\\'|'_']*)$";
		/// <summary>
		/// Word characters, including non-English letters, plus underscore, backslash, pipe and
		/// exclamation mark.
		/// </summary>
		private const string RegexToMatchTagNameNonEnglishAndEnglish = "^([\\w_\\\\|!]+)$";
		internal const string RegexToMatchCicodeName = "^[a-zA-Z0-9_]+$";
		private const string FacetNameFieldValueIsNotSupported = "'{0}',  FacetName: '{1}',  ElementName: '{2}',  Field: '{3}',  Value: '{4}'  is not supported.";
		private const string TagstartDigitWarning = "Tags are starting with digits. Ensure to set parameter TagStartDigit=1 using Advance Settings";
		private readonly VjcValidationTarget vjcValidationInfo;
		private readonly Regex regex;
		private static Regex regexToMatchTagName2 = new Regex("^([A-Za-z|'_']+[A-Za-z|0-9|'\\\\'|'_']*)$");// Must Begin with alphabet and can consists of underscore
		/// <summary>
		/// Used on the uppercased value in IsSatisfiedBy.
		/// </summary>
		private static Regex regexNonEnglishAndenglish = new Regex("^([\\w_\\\\|!]+)$");
		/// <summary>
		/// Leading class admits letters, pipe, apostrophe, underscore and digits.
		/// </summary>
		private static Regex regexToMatchTagName1 = new Regex("^([A-Za-z|'_'|0-9]+[A-Za-z|0-9|'\\\\'|'_']*)$");

		public Regex Regex
		{
			get
			{
				return regex;
			}
		}

		public VjcValidationTarget VjcValidationInfo
		{
			get
			{
				return vjcValidationInfo;
			}
		}

		/// <summary>
		/// Private, so instances come only from SpecialCharacterRule.
		/// </summary>
		private VjcSpecialCharacterSpecification(VjcValidationTarget validationInfo, Regex regexRule)
		{
			vjcValidationInfo = validationInfo;
			regex = regexRule;
		}

		public override bool IsSatisfiedBy(ValidationTarget validationTarget, ValidationResult validationResult)
		{
			string fieldValue = vjcValidationInfo.FieldValue;
			string tagStartDigit = vjcValidationInfo.TagStartDigit;
			if (!string.IsNullOrEmpty(fieldValue))
			{
				// A non-null TagStartDigit other than "1" plus a value the stricter pattern
				// rejects, e.g. "1Pump" with "0", sets the warning once per result.
				if (tagStartDigit != null && tagStartDigit != "1" && !regexToMatchTagName2.IsMatch(fieldValue) && string.IsNullOrEmpty(validationResult.TagStartDigitWarningMessage))
				{
					validationResult.TagStartDigitWarningMessage = "Tags are starting with digits. Ensure to set parameter TagStartDigit=1 using Advance Settings";
				}
				bool isNotMatched = !regexNonEnglishAndenglish.IsMatch(fieldValue.ToUpper());
				// A value can pass the pattern but still fail here, e.g. "!Pump" starts with '!';
				// "Pump 1" fails the pattern because of the space.
				if (isNotMatched || (!char.IsLetterOrDigit(fieldValue.ToCharArray().FirstOrDefault()) && fieldValue.ToCharArray().FirstOrDefault() != '_'))
				{
					object[] formatArguments = new object[5];
					formatArguments[0] = vjcValidationInfo.FieldTagContainer;
					formatArguments[1] = vjcValidationInfo.AssignmentName;
					formatArguments[2] = vjcValidationInfo.TagName;
					formatArguments[3] = vjcValidationInfo.FieldName;
					formatArguments[4] = fieldValue;
					string text = string.Format(CultureInfo.InvariantCulture, "'{0}',  FacetName: '{1}',  ElementName: '{2}',  Field: '{3}',  Value: '{4}'  is not supported.", formatArguments);
					validationResult.AddErrorMessage(text);
					return false;
				}
			}
			return true;
		}

		public static bool SpecialCharacterRule(VjcValidationTarget assignment, ValidationResult validationResult)
		{
			string fieldName = assignment.FieldName;
			// Stays false for field types and names not listed in the switch, so those values
			// pass.
			bool isCheckedField = false;
			if (!string.IsNullOrEmpty(assignment.FieldType))
			{
				switch (assignment.FieldType)
				{
				case "Variable Tag":
					isCheckedField = (fieldName == "Name" || fieldName == "Alarm Tag");
					break;
				case "Event":
					isCheckedField = (fieldName == "Report Name");
					break;
				case "Trend":
					isCheckedField = (fieldName == "Alarm Name");
					break;
				}
				if (isCheckedField)
				{
					ISpecification vjcSpecialCharacterSpecification = new VjcSpecialCharacterSpecification(assignment, regexToMatchTagName1);
					return vjcSpecialCharacterSpecification.IsSatisfiedBy(assignment, validationResult);
				}
			}
			return true;
		}
	}
}
