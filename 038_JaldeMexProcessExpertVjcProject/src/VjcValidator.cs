/*
 * Validates a project's data facets and equipment names against the Vjc rules. The constructor
 * reads the citect.ini file of the project content once and keeps its tag-start-digit setting as
 * "1" or "0". The facet overload walks each participant element of a facet whose parent is a tag
 * container, maps each parameter with a known column to a validation target with its length limit,
 * and runs the special-character rule and then the length rule. The string overload builds a
 * target from an equipment name and sends it through the keyword rule alone. Messages accumulate
 * in the caller's ValidationResult.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.Solver;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
using JaldeMex.ProcessExpert.Vjc.Tools;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
	public class VjcValidator
	{
		private const string CitectFileName = "citect.ini";

		public string StartDigit
		{
			get;
			private set;
		}

		/// <summary>
		/// The ini is read once here, so the setting stays fixed for the validator's lifetime.
		/// </summary>
		public VjcValidator(Content projectContent)
		{
			StartDigit = GetTagStartDigitFromIni(projectContent);
		}

		public bool IsValid(ProjectItem projectItem, ValidationResult validationResult)
		{
			bool isValid = true;
			// The item must be a DataProjectFacet or the cast throws; a facet whose parent is not
			// a tag container passes unchecked.
			DataProjectFacet dataProjectFacet = (DataProjectFacet)projectItem;
			TagContainer tagContainer = dataProjectFacet.Parent as TagContainer;
			if (tagContainer == null)
			{
				return true;
			}
			// The cluster is the container's parent identifier and the page is the container's
			// identifier, both copied into every target.
			string cluster = tagContainer.Parent.Identifier;
			string page = tagContainer.Identifier;
			using (IEnumerator<ParticipantElement> enumerator = dataProjectFacet.ParticipantElements.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					ParticipantElement element = enumerator.Current;
					IDictionary<string, string> columnMap;
					// Elements whose class has no column map are not validated.
					if (!VjcObjectModelHelper.VjcPropertyColumnNameMap.TryGetValue(element.ClassName, out columnMap))
					{
						continue;
					}
					// Any stops at the first failing parameter of an element, and || skips the
					// length rule once the character rule fails, so each element reports at most
					// one failure; the outer loop still visits every element.
					if (element.Parameters.Select((Parameter parameter) => GetVjcValidationTarget(columnMap, parameter, element, cluster, page)).Where((VjcValidationTarget vjcValidationInfo) => vjcValidationInfo != null).Any((VjcValidationTarget vjcValidationInfo) => !VjcSpecialCharacterSpecification.SpecialCharacterRule(vjcValidationInfo, validationResult) || !VjcLengthSpecification.LengthRule(vjcValidationInfo, validationResult)))
					{
						isValid = false;
					}
				}
			}
			return isValid;
		}

		/// <summary>
		/// Only the keyword rule runs here, with no field type, value or length limit set.
		/// </summary>
		public bool IsValid(string equipName, string tagContainer, string parameterName, ValidationResult validationResult)
		{
			VjcValidationTarget validationTarget = new VjcValidationTarget
			{
				EquipmentName = equipName,
				FieldTagContainer = tagContainer,
				FieldName = parameterName
			};
			return VjcKeywordsSpecification.KeywordsRule(validationTarget, validationResult);
		}

		private static string GetTagStartDigitFromIni(Content projectContent)
		{
			FileInfo file = projectContent.GetFile("citect.ini");
			string fullName = file.FullName;
			VjcConfiguration vjcConfiguration = new VjcConfiguration(fullName);
			// Maps the configuration's boolean to the "1"/"0" strings compared by the
			// special-character rule.
			return vjcConfiguration.TagStartDigit ? "1" : "0";
		}

		private VjcValidationTarget GetVjcValidationTarget(IDictionary<string, string> columnMap, Parameter parameter, ParticipantElement participantElement, string clusterName, string tagContainerName)
		{
			string columnName;
			VjcValidationTarget vjcValidationTarget = null;
			// Parameters without a column mapping yield null, which the caller filters out.
			if (columnMap.TryGetValue(parameter.Identifier, out columnName))
			{
				vjcValidationTarget = new VjcValidationTarget
				{
					AssignmentName = participantElement.Parent.Identifier,
					ClusterName = clusterName,
					FieldTagContainer = tagContainerName,
					FieldName = parameter.Identifier,
					FieldType = participantElement.Type.ToString(CultureInfo.InvariantCulture),
					FieldValue = parameter.GetStringValue(),
					TagName = participantElement.Identifier,
					TagStartDigit = ((!(parameter.Identifier == "Alarm Name") && !(parameter.Identifier == "Alarm Tag") && !(parameter.Identifier == "Name")) ? string.Empty : StartDigit)
				};
				SetSpecification(participantElement, vjcValidationTarget);
			}
			return vjcValidationTarget;
		}

		private static void SetSpecification(ParticipantElement participantElement, VjcValidationTarget vjcValidationInfo)
		{
			// Get Field Specification Length
			PropertyValueMapperList propertyValueMapperList = VjcObjectModelHelper.VjcPropertySpecificationMapper[participantElement.ClassName];
			// An empty mapper, or a field missing from it, leaves SpecificationLength null, so the
			// length rule passes.
			if (propertyValueMapperList.PropertyMapper.Count > 0)
			{
				string value;
				if (propertyValueMapperList.PropertyMapper.TryGetValue(vjcValidationInfo.FieldName, out value))
				{
					// Convert.ToInt32 throws FormatException on a non-numeric entry.
					vjcValidationInfo.SpecificationLength = Convert.ToInt32(value, CultureInfo.InvariantCulture);
				}
			}
		}
	}
}
