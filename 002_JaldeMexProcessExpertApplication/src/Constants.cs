/*
 * Shared string constants: label names, some paired with lower-case spellings, composite-format
 * templates for export log and CSV header text, path and file-access error texts, and key names
 * and prefixes. Because these are const, referencing code compiled against them embeds the literal
 * values, so a changed value needs those callers rebuilt.
 */
using System;

namespace JaldeMex.ProcessExpert.Application
{
	public static class Constants
	{
		public const string InstancesLabel="Instances";
		public const string ApplicationInstancesLabel = "ApplicationInstances";
		public const string ApplicationInstancesLabelLower="applicationinstances";
		public const string ApplicationFoldersLabel = "ApplicationFolders";
		public const string ApplicationFoldersLabelLower="applicationfolders";
		public const string FoldersLabel="Folders";
		public const string GraphicalLocationLabel="GraphicalLocation";
		public const string GraphicalLocationLabelLower="graphicallocation";
		/// <summary>
		/// The escaped literal is one backslash character, so its length is 1.
		/// </summary>
		public const string Backslash="\\";
		public const string ExtraLargeInstanceCountTag="UNLIMITED"; 
		/// <summary>
		/// Composite format with three arguments in the order export version, creation time and
		/// system name.
		/// </summary>
		public const string CsvComment="; Export Version={0} ,Created on={1} ,System={2}, Encoding=UTF-8";
		public const string IsEnabled="IsEnabled";
		public const string XmlFileExtension = ".xml";
		/// <summary>
		/// Composite format with two arguments: the item that failed first, then the error text.
		/// </summary>
		public const string ExportFailureMessage = "Unable to generate plant model hierarchy/variables files : {0}, Error : {1}";
		/// <summary>
		/// Inside this class the simple name System resolves to this field, not the namespace, so
		/// framework types here need the global:: qualifier.
		/// </summary>
		public const string System = "System";
		public const string LongPathError = "Path is too long";
		public const string InvalidPath = "Invalid path";
		public const string FileNotAccessible = "File is being used by another process";
		public const string StartedExportPlantModelSuccess = "Started exporting plant model hierarchy and variables: {0}";
		public const string ExportedPlantModelSuccess = "Exported plant model hierarchy and variables: {0}";

		public const string Temp = "Temp_";

		public const string SystemName = "SystemName";
		public const string SystemUid = "SystemUID";
		public const string ProjectName = "ProjectName";
		public const string ExecutableName = "ExecutableName";
		public const string ExecutionDomain = "ExecutionDomain";
		public const string AssetWorkSpaceName = "AssetWorkspace_";
		public const string HierarchyNotDefined = "HierarchyNotDefined";
	}
}
