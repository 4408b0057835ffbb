/*
 * Rejects equipment names that clash with reserved words. KeywordsRule skips empty names and
 * otherwise builds a private instance around the target and asks it whether the name is allowed.
 * For the "ItemName" field the name is checked against a separate word list and the helper's
 * item-name pattern, and a failure returns false without a message. For any other field the name
 * is checked against the general reserved words, and a failure adds one error message, never the
 * same text twice. Comparisons uppercase the name, so case does not matter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Interfaces;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
	public class VjcKeywordsSpecification : BaseSpecification
	{
		/// <summary>
		/// Format taking the tag container and the equipment name; IsSatisfiedBy uses the same text
		/// inline.
		/// </summary>
		public const string IsAReservedKeyword = "'{0}', Equipment name '{1}' is a reserved word. Please change the instance identifier or move the instance to a folder.";
		private readonly VjcValidationTarget vjcValidationInfo;
		public const string ItemNameRegEx = "^[a-zA-Z0-9_\\\\]+$";

		public VjcValidationTarget VjcValidationInfo
		{
			get
			{
				return vjcValidationInfo;
			}
		}

		/// <summary>
		/// Reserved words checked for every field other than "ItemName", compared against the
		/// uppercased name.
		/// </summary>
		private static readonly List<string> Keywords = new List<string>
		{
			"DO",
			"AND",
			"BITAND",
			"BITOR",
			"BITXOR",
			"CASE",
			"CICODE",
			"CIVBA",
			"ELSE",
			"END",
			"FOR",
			"FUNCTION",
			"GLOBAL",
			"IF",
			"INT",
			"IS",
			"MOD",
			"MODULE",
			"NOP",
			"NOT",
			"OBJECT",
			"OR",
			"PRIVATE",
			"PUBLIC",
			"QUALITY",
			"REAL",
			"RETURN",
			"SELECT",
			"STRING",
			"THEN",
			"TIMESTAMP",
			"TO",
			"VAR",
			"WHILE"
		};
		/// <summary>
		/// Words rejected only when the field is "ItemName", e.g. "vt" uppercases to "VT" and
		/// fails.
		/// </summary>
		private static readonly List<string> ItemNameKeywords = new List<string>
		{
			"FIELD",
			"OVERRIDE",
			"VALID",
			"OVERRIDEMODE",
			"CONTROLMODE",
			"STATUS",
			"V",
			"VT",
			"Q",
			"QT",
			"T"
		};
		/// <summary>
		/// Allows only ASCII letters, digits and underscore, one or more, anchored at both ends.
		/// </summary>
		private static string cicodeExpression = "^[a-zA-Z0-9_]+$";

		private VjcKeywordsSpecification(VjcValidationTarget validationInfo)
		{
			vjcValidationInfo = validationInfo;
		}

		public static string CicodeExpression
		{
			get
			{
				return cicodeExpression;
			}
		}

		/// <summary>
		/// A null or empty equipment name passes without any check.
		/// </summary>
		public static bool KeywordsRule(VjcValidationTarget validationTarget, ValidationResult validationResult)
		{
			if (!string.IsNullOrEmpty(validationTarget.EquipmentName))
			{
				return ApplyRule(validationTarget, validationResult);
			}
			return true;
		}

		private static bool ApplyRule(VjcValidationTarget validationTarget, ValidationResult validationResult)
		{
			// IsSatisfiedBy reads the target stored by the constructor, not the argument passed to
			// it.
			ISpecification vjcKeywordsSpecification = new VjcKeywordsSpecification(validationTarget);
			return vjcKeywordsSpecification.IsSatisfiedBy(validationTarget, validationResult);
		}

		public override bool IsSatisfiedBy(ValidationTarget validationTarget, ValidationResult validationResult)
		{
			string equipmentName = vjcValidationInfo.EquipmentName;
			string fieldTagContainer = vjcValidationInfo.FieldTagContainer;
			// Item-name failures return false without adding a message to the result.
			if (vjcValidationInfo.FieldName == "ItemName")
			{
				if (ItemNameKeywords.Contains(equipmentName.ToUpper()) || ValidateKeywordRules(equipmentName, VjcProjectHelper.ItemNameValidationRegularExpression))
				{
					return false;
				}
			}
			else if (Keywords.Contains(equipmentName.ToUpper()))
			{
				string text = string.Format(CultureInfo.InvariantCulture, "'{0}', Equipment name '{1}' is a reserved word. Please change the instance identifier or move the instance to a folder.", new object[]
				{
					fieldTagContainer,
					equipmentName
				});
				// Guards against repeating the same error when one name is validated more than
				// once into the same result.
				if (!validationResult.ValidationErrorMessages.Contains(text))
				{
					validationResult.AddErrorMessage(text);
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns true when the name is invalid: any whitespace, e.g. "Pump 1", or no match for
		/// the given pattern.
		/// </summary>
		public static bool ValidateKeywordRules(string itemName, Regex regularExpression)
		{
			bool hasWhitespace = itemName.Any((char x) => char.IsWhiteSpace(x));
			if (hasWhitespace)
			{
				return true;
			}
			return !regularExpression.IsMatch(itemName);
		}
	}
}
