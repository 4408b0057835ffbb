/*
 * Walks a folder tree of application records and attaches interface link records to the instance
 * records found in each folder, and separately gathers old-format link lists from those instances.
 * For CSV input, a link that lacks a source or destination identifier first has it filled from an
 * instance whose location and name match the link's path and name and whose root template
 * identifier also matches. Each instance then receives the links that touch its root identifier,
 * skipping a link when the reverse-direction link is already present. The same link list and link
 * objects are shared across every folder, so changes made while handling one folder are seen by
 * later folders.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using JaldeMex.ProcessExpert.Application.Transient;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Instantiation.Transient;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Application
{
	/// <summary>
	/// This class represents the helper methods for the interface links
	/// </summary>
	public static class InterfaceLinksHelper
	{
		/// <summary>
		/// Get all links for the instances from the sub folders
		/// </summary>
		/// <param name="folderRecord">The folder record.</param>
		/// <param name="interfaceLinksList">List of Interface Links.</param>
		/// <param name="formatter">Formatter object.</param>
		public static void GetLinksForInstancesFromSubfolders(ApplicationFolderRecord folderRecord,
			List<ApplicationInterfaceLinkRecord> interfaceLinksList, IFormatter formatter)
		{
			// A folder with a null or empty instance list adds no links, but its subfolders are
			// still visited; instances are handled before subfolders.
			if (folderRecord.ApplicationInstanceRecords != null && folderRecord.ApplicationInstanceRecords.Count > 0)
			{
				GetLinksForInstances(folderRecord.ApplicationInstanceRecords.ToList(), interfaceLinksList, formatter);
			}

			foreach (var subFolderRecord in folderRecord.ApplicationSubfoldersRecords)
			{
				GetLinksForInstancesFromSubfolders(subFolderRecord, interfaceLinksList, formatter);
			}
		}

		/// <summary>
		/// Gets the links for instances.
		/// </summary>
		[SuppressMessage("PESRules.PESStyleRules", "SE2003:MaxNestedLevel", Justification = "Reviewed. Suppression is OK here.")]
		public static void GetLinksForInstances(
			List<ApplicationInstanceRecord> applicationInstanceRecords,
			List<ApplicationInterfaceLinkRecord> interfaceLinksList,
			IFormatter formatter)
		{
			// Identifier filling happens only for CSV input; with other formatters the links go
			// straight to assignment.
			if (formatter is CsvFormatter)
			{
				// Only links with a null identifier at one end are re-matched against this
				// folder's instances.
				var rowItemNotMatchingLinks = new List<ApplicationInterfaceLinkRecord>();
				foreach (ApplicationInterfaceLinkRecord link in interfaceLinksList)
				{
					if (link.SourceInstanceIdentifier == null || link.DestinationInstanceIdentifier == null)
						rowItemNotMatchingLinks.Add(link);
				}

				foreach (ApplicationInterfaceLinkRecord link in rowItemNotMatchingLinks)
				{
					foreach (ApplicationInstanceRecord applicationInstance in applicationInstanceRecords)
					{
						// Matching joins location and name with a backslash and ignores case, so
						// "Plant\Area" plus "Mixer" matches path "plant\area" plus name "MIXER".
						bool isSourceMatching =
							string.Equals(
								applicationInstance.Location + "\\" + applicationInstance.InstanceName,
								link.SourcePath + "\\" + link.SourceInstanceName,
								System.StringComparison.OrdinalIgnoreCase);
						bool isDestinationMatching = string.Equals(
							applicationInstance.Location + "\\" + applicationInstance.InstanceName,
							link.DestinationPath + "\\" + link.DestinationInstanceName,
							System.StringComparison.OrdinalIgnoreCase);
					
						// Only an empty identifier is filled, and each end is checked on its own,
						// so a link whose ends both match the same instance gets both filled by
						// that instance.
						if (string.IsNullOrEmpty(link.SourceInstanceIdentifier) && isSourceMatching
							&& applicationInstance.RootRecord.TemplateIdentifier == link.SourceInstanceTemplateIdentifier)
							link.SetInstanceIdentifier(link, applicationInstance.RootRecord.Identifier, true);
						if (string.IsNullOrEmpty(link.DestinationInstanceIdentifier) && isDestinationMatching
							     && applicationInstance.RootRecord.TemplateIdentifier ==
							     link.DestinationInstanceTemplateIdentifier)
							link.SetInstanceIdentifier(link, applicationInstance.RootRecord.Identifier, false);
					}
				}
			}

			// Every instance in this folder is checked against the whole link list, not only the
			// links filled above.
			foreach (ApplicationInstanceRecord instanceRecord in applicationInstanceRecords)
			{
				if (instanceRecord.InterfaceLinkRecords == null)
					instanceRecord.InterfaceLinkRecords = new List<ApplicationInterfaceLinkRecord>();

				foreach (ApplicationInterfaceLinkRecord link in interfaceLinksList)
				{
					// Links flagged as not matching a row item are added to every instance without
					// any identifier check.
					if (link.IsRowItemNotMatching)
						instanceRecord.InterfaceLinkRecords.Add(link);

					if (link.SourceInstanceIdentifier == instanceRecord.RootRecord.Identifier
					    ||
					    link.DestinationInstanceIdentifier == instanceRecord.RootRecord.Identifier)
					{
						// A link from A to B with interfaces i to j is skipped when the instance
						// already holds one from B to A with interfaces j to i, so a pair
						// described from both ends is stored once per instance; same-direction
						// duplicates are not filtered here.
						if (
							!instanceRecord.InterfaceLinkRecords.Any(
								x =>
									x.SourceInstanceIdentifier == link.DestinationInstanceIdentifier &&
									x.DestinationInstanceIdentifier == link.SourceInstanceIdentifier &&
									x.SourceInterfaceIdentifier == link.DestinationInterfaceIdentifier &&
									x.DestinationInterfaceIdentifier == link.SourceInterfaceIdentifier))
						{
							// The flag is set on the shared link object only when it has a
							// non-empty source identifier.
							if (!string.IsNullOrEmpty(link.SourceInstanceIdentifier))
								link.IsNotOrphanEntry = true;

							instanceRecord.InterfaceLinkRecords.Add(link);
						}
					}
				}
			}
		}

		/// <summary>
		/// Get the links from the old format for instances.
		/// </summary>
		/// <param name="applicationInstanceRecords">The application instance records.</param>
		public static List<IList<ApplicationInterfaceLinkRecord>> GetLinksFromOldFormatForInstances(
			List<ApplicationInstanceRecord> applicationInstanceRecords)
		{
			// Returns an empty list when there are no instances or none has a non-empty old-format
			// link list.
			var links = new List<IList<ApplicationInterfaceLinkRecord>>();
			if (applicationInstanceRecords.Count > 0)
			{
				if (
					applicationInstanceRecords.Where(x => x.OldInterfaceLinkRecords != null)
						.Any(x => x.OldInterfaceLinkRecords.Count > 0))
				{
					// Holds one entry per instance with a non-null, non-empty old link list, in
					// instance order.
					links =
						applicationInstanceRecords.Where(x => x.OldInterfaceLinkRecords != null && x.OldInterfaceLinkRecords.Count > 0)
							.Select(x => x.OldInterfaceLinkRecords).ToList();
				}
			}
			return links;
		}

		/// <summary>
		/// Get the links from the old format for instances of subfolder records recursively
		/// </summary>
		/// <param name="folderRecord">The folder record.</param>
		/// <param name="links">The links.</param>
		public static List<IList<ApplicationInterfaceLinkRecord>> GetLinksFromOldFormatForInstancesFromSubfolders(
			ApplicationFolderRecord folderRecord, List<IList<ApplicationInterfaceLinkRecord>> links)
		{
			// Results are appended to the caller's list, and the same list object is returned
			// after all subfolders are visited.
			if (folderRecord.ApplicationInstanceRecords != null && folderRecord.ApplicationInstanceRecords.Count > 0)
				links.AddRange(GetLinksFromOldFormatForInstances(folderRecord.ApplicationInstanceRecords.ToList()));

			foreach (var subFolderRecord in folderRecord.ApplicationSubfoldersRecords)
			{
				GetLinksFromOldFormatForInstancesFromSubfolders(subFolderRecord, links);
			}

			return links;
		}
	}
}
