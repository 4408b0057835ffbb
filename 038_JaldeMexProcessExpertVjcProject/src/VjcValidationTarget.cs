/*
 * Carries one field to validate: its names, type, value, container, tag-start setting and optional
 * length limit, filled by VjcValidator and read by the Vjc specifications.
 */
using JaldeMex.ProcessExpert.Project;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
	public class VjcValidationTarget : ValidationTarget
	{
		public string ClusterName
		{
			get;
			set;
		}

		public string FieldName
		{
			get;
			set;
		}

		public string EquipmentName
		{
			get;
			set;
		}

		public string TagName
		{
			get;
			set;
		}

		public string FieldType
		{
			get;
			set;
		}

		public string FieldValue
		{
			get;
			set;
		}

		public string FieldTagContainer
		{
			get;
			set;
		}

		public string AssignmentName
		{
			get;
			set;
		}

		/// <summary>
		/// "1" or "0" from the ini for name fields, empty for other fields, null when built by the
		/// keyword overload.
		/// </summary>
		public string TagStartDigit
		{
			get;
			set;
		}

		/// <summary>
		/// Null means no length limit applies.
		/// </summary>
		public int? SpecificationLength
		{
			get;
			set;
		}
	}
}
