using System.Collections.Generic;

using JaldeMex.ProcessExpert.ProjectWorkArea.Model;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Vjc.Templatization;

namespace JaldeMex.ProcessExpert.Vjc.Client.Model
{
	/// <summary>
	/// Extends ProjectInformation object with information about a Vjc project.
	/// </summary>
	public class SupervisionProjectInformation : ProjectInformation
	{

		/// <summary>
		/// A template type is supported if it is one of ClientEvent,
		/// ServerEvent, Data or if it is supported by base type.
		/// </summary>
		/// <param name="templateType"> Template type to check.</param>
		public override bool IsTemplateTypeSupported(Template templateType)
		{
			// Checked by runtime type, so subclasses of ClientEvent, ServerEvent or Data also
			// count as supported; anything else falls back to the base rule.
			return templateType is ClientEvent
				|| templateType is ServerEvent
				|| templateType is Vjc.Templatization.Data
				|| base.IsTemplateTypeSupported(templateType);
		}

		/// <summary>
		/// Gets the FullName of the supported VjcFacet type name.
		/// </summary>
		public override string ParticipantBaseType
		{
			// Participants must derive from VjcFacet; the full type name is what gets compared,
			// not the short name.
			get { return typeof(VjcFacet).FullName; }
		}

		/// <summary>
		/// Returns list of supported template type for the project of
		/// name of ClientEvent, ServerEvent and Data. 
		/// </summary>
		public override List<string> SupportedAssignmentFacetTemplateTypes()
		{
			// The base list is extended in place rather than replaced, so base-supported types
			// stay first and these three are appended after them.
			List<string> supportedTypes = base.SupportedAssignmentFacetTemplateTypes();
			supportedTypes.Add(typeof(ClientEvent).FullName);
			supportedTypes.Add(typeof(ServerEvent).FullName);
			supportedTypes.Add(typeof(Vjc.Templatization.Data).FullName);
			return supportedTypes;
		}
	}
}
