/*
 * Checks that a field value fits the maximum length attached to its validation target. LengthRule
 * decides by field type whether the check applies: calculated variable tags are checked except for
 * their "CicodeToCall" and "Expression" fields, a fixed list of other types is checked, and all
 * other or missing types pass. A checked target is wrapped in a private instance whose
 * IsSatisfiedBy compares the value length with SpecificationLength. An over-long value adds one
 * formatted error to the result and returns false.
 */
using System.Globalization;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Interfaces;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
	public class VjcLengthSpecification : BaseSpecification
	{
		/// <summary>
		/// Placeholders are container, facet, element, field, value and the limit, filled in that
		/// order by IsSatisfiedBy.
		/// </summary>
		internal const string LengthNotSupported = "'{0}', FacetName:  '{1}',  ElementName: '{2}',  Field: '{3}',  Value: '{4}' exceeds the maximum length.  The maximum length allowed is {5}. ";
		internal const string CharsNotSupported = "'{0}', FacetName:  '{1}',  ElementName: '{2}',  Field: '{3}',  Value: '{4}' contains invalid characters.  The allowed chararcters are {5}. ";
		internal const string CustomPinCharsNotSupported = "'{0}', FacetName:  '{1}',  ElementName: '{2}',  Field: '{3}',  Value: '{4}' contains invalid characters.";
		/// <summary>
		/// Field type string matched in LengthRule alongside the other checked types.
		/// </summary>
		public const string Reports = "Report";
		private readonly VjcValidationTarget vjcValidationInfo;

		public VjcValidationTarget VjcValidationInfo
		{
			get
			{
				return vjcValidationInfo;
			}
		}

		/// <summary>
		/// Private, so instances come only from ApplyRule, which fixes the target the check reads.
		/// </summary>
		private VjcLengthSpecification(VjcValidationTarget validationInfo)
		{
			vjcValidationInfo = validationInfo;
		}

		public override bool IsSatisfiedBy(ValidationTarget validationTarget, ValidationResult validationResult)
		{
			string fieldValue = vjcValidationInfo.FieldValue;
			// Passes when the value is null or empty, when no limit is set, or when the length is
			// within it; e.g. a 20-character value with limit 16 fails and the message reports 16.
			if (string.IsNullOrEmpty(fieldValue) || !vjcValidationInfo.SpecificationLength.HasValue || fieldValue.Length <= vjcValidationInfo.SpecificationLength)
			{
				return true;
			}
			object[] formatArguments = new object[6];
			formatArguments[0] = vjcValidationInfo.FieldTagContainer;
			formatArguments[1] = vjcValidationInfo.AssignmentName;
			formatArguments[2] = vjcValidationInfo.TagName;
			formatArguments[3] = vjcValidationInfo.FieldName;
			formatArguments[4] = vjcValidationInfo.FieldValue;
			formatArguments[5] = vjcValidationInfo.SpecificationLength;
			string text = string.Format(CultureInfo.InvariantCulture, "'{0}', FacetName:  '{1}',  ElementName: '{2}',  Field: '{3}',  Value: '{4}' exceeds the maximum length.  The maximum length allowed is {5}. ", formatArguments);
			validationResult.AddErrorMessage(text);
			return false;
		}

		public static bool LengthRule(VjcValidationTarget validationTarget, ValidationResult validationResult)
		{
			// Targets without a field type pass unchecked.
			if (string.IsNullOrEmpty(validationTarget.FieldType))
			{
				return true;
			}
			string fieldType = validationTarget.FieldType;
			if (fieldType == "Calculated Variable Tag")
			{
				// These two calculated-tag fields hold expressions and are exempt from the length
				// limit.
				if (validationTarget.FieldName.Equals("CicodeToCall") || validationTarget.FieldName.Equals("Expression"))
				{
					return true;
				}
				return ApplyRule(validationTarget, validationResult);
			}
			else
			{
                // Only these field types get the length check; any other type falls through and
                // passes.
                if (fieldType == "Variable Tag" || fieldType == "Trend" || fieldType == "Advanced" || fieldType == "Digital" || fieldType == "TimeStampedDigitalAlarm" || fieldType == "Event" || fieldType == Reports)
				{
					return ApplyRule(validationTarget, validationResult);
				}
			}
		    return true;
		}

		private static bool ApplyRule(VjcValidationTarget validationTarget, ValidationResult validationResult)
		{
			ISpecification vjcLengthSpecification = new VjcLengthSpecification(validationTarget);
			return vjcLengthSpecification.IsSatisfiedBy(validationTarget, validationResult);
		}
	}
}
