#region Using Directives

using System.Collections.Generic;
using JetBrains.Annotations;
using JaldeMex.ProcessExpert.Core.Enums;

#endregion

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer
{
	/// <summary>
	/// This class is used to store the user level settings of the application states level
	/// </summary>
	public class FolderViewModelConstructionInfo : ClientEssentials.UIFramework.ViewModelExtraConstructionStateInfo
	{
		#region Public Properties

		/// <summary>
		/// Gets the user level settings which is shown in application explorer.
		/// It has mapping between the hierarchyLevel and the corresponding enum (PhysicalModelLevel)
		/// </summary>
		[NotNull]
		public Dictionary<int, PhysicalModelLevel> UserLevelSettings
		{
			// Maps a hierarchy level to its physical model level; set once in the constructor.
			get;
			private set;
		}

		/// <summary>
		/// Gets or sets the application state level hierarchy level
		/// </summary>
		public int HierarchyLevel
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the folder is expanded or not.
		/// </summary>
		/// <value>The value.</value>
		public bool IsExpanded
		{
			get; set;
		}

		#endregion Public Properties

		#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="FolderViewModelConstructionInfo" /> class.
		/// </summary>
		/// <param name="userLevelSettings">The user level settings.</param>
		public FolderViewModelConstructionInfo([NotNull] Dictionary<int, PhysicalModelLevel> userLevelSettings)
		{
			// The dictionary is stored as given, so later changes by the caller show through here.
			UserLevelSettings = userLevelSettings;
		}

		#endregion
	}
}
