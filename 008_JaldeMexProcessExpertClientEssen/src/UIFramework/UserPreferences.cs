/*
 * Saves and restores Telerik grid and tree-list column layout (width, display order, visibility
 * and grouped columns) as user preferences through PersistenceProvider. Each value is stored in
 * the section named by the grid or tree name, under that name plus "Width", "Order", "Visible" or
 * "Content". The save methods write one comma-terminated entry per non-null column, in column
 * order. The load methods split those lists and apply entry i to the i-th data column they visit.
 * Every public method creates a fresh PersistenceProvider and assigns it to StorageProvider, so
 * the property holds the provider from the most recent call.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using System.Security;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
	/// <summary>
	/// Class that defines the user preferences with GridView
	/// </summary>
	public static class UserPreferences
	{
		/// <summary>
		/// Gets the registry.
		/// </summary>
		/// <returns></returns>
		public static PersistenceProvider StorageProvider { get; private set; }
		
		/// <summary>
		/// Loads the user settings.
		/// </summary>
		/// <param name="grid">The grid.</param>
		/// <param name="gridName">Name of the grid.</param>
		[SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Using Method Overloading based on Grid and Tree Views")]
		[SuppressMessage("PESRules.PESStyleRules", "SE1000:MaxMethodLines", Justification = "Reviewed. Suppression is OK here.")]
		[SuppressMessage("PESRules.PESStyleRules", "SE2003:MaxNestedLevel", Justification = "Reviewed. Suppression is OK here.")]
		public static void LoadUserSettings(RadGridView grid, string gridName)
		{
            // Starts false so that the first applied column clears the existing group descriptors;
            // LoadDataFromRegistry returns the updated flag.
            bool clearGroups = false;
			StorageProvider = new PersistenceProvider();
			string gridSettings = string.Empty;
			string orderSettings = string.Empty;
			string visibleSettings = string.Empty;
			string gridGroupContent = string.Empty;
			string[] gridSettingsArray = null;
			string[] gridOrderValueArray = null;
			string[] gridVisibilityArray = null;
			string[] groupContentArray = null;

			// These are the same four keys that SaveUserSettings(RadGridView, string) writes.
			gridSettings = StorageProvider.GetValue(PersistenceType.UserPreferences, gridName, gridName + "Width");
			orderSettings = StorageProvider.GetValue(PersistenceType.UserPreferences, gridName, gridName + "Order");
			visibleSettings = StorageProvider.GetValue(PersistenceType.UserPreferences, gridName, gridName + "Visible");
			gridGroupContent = StorageProvider.GetValue(PersistenceType.UserPreferences, gridName, gridName + "Content");

			// A missing or whitespace value leaves the array null, which makes the loop apply
			// nothing. Splitting keeps the empty entry after the trailing comma, so "120,Auto,"
			// becomes ["120", "Auto", ""].
			gridSettingsArray = !string.IsNullOrWhiteSpace(gridSettings) ? gridSettings.Split(',') : gridSettingsArray;
			gridOrderValueArray = !string.IsNullOrWhiteSpace(orderSettings) ? orderSettings.Split(',') : gridOrderValueArray;
			gridVisibilityArray = !string.IsNullOrWhiteSpace(visibleSettings) ? visibleSettings.Split(',') : gridVisibilityArray;
			groupContentArray = !string.IsNullOrWhiteSpace(gridGroupContent) ? gridGroupContent.Split(',') : groupContentArray;

			int i = 0;
			foreach (var column in grid.Columns)
			{
				// Layout is applied only when both width and order were saved; visibility and
				// group content may be absent. i counts applied data columns and indexes both the
				// arrays and grid.Columns.
				if (column is Telerik.Windows.Controls.GridViewDataColumn && gridOrderValueArray != null && gridSettingsArray != null)
				{
                    clearGroups = LoadDataFromRegistry(grid, clearGroups, gridSettingsArray, gridOrderValueArray, i);

                    // This runs after the width is set, so hiding a grouped column overrides its
                    // saved visibility.
                    CheckColumnAndGroupVisibility(grid, gridVisibilityArray, groupContentArray, i);
                    i++;
				}
			}
		}

		/// <summary>
		/// Reads the same four lists as LoadUserSettings but returns them through out parameters
		/// without touching any grid. A value that is missing or whitespace comes back as null.
		/// </summary>
		public static void GridSettingsArray(string gridName, out string[] gridOrderValueArray, out string[] gridVisibilityArray, out string[] groupContentArray, out string[] gridSettingsArray)
		{
			StorageProvider = new PersistenceProvider();
			string gridSettings = string.Empty;
			string orderSettings = string.Empty;
			string visibleSettings = string.Empty;
			string gridGroupContent = string.Empty;
			gridSettingsArray = null;
			gridOrderValueArray = null;
			gridVisibilityArray = null;
			groupContentArray = null;

			gridSettings = StorageProvider.GetValue(PersistenceType.UserPreferences, gridName, gridName + "Width");
			orderSettings = StorageProvider.GetValue(PersistenceType.UserPreferences, gridName, gridName + "Order");
			visibleSettings = StorageProvider.GetValue(PersistenceType.UserPreferences, gridName, gridName + "Visible");
			gridGroupContent = StorageProvider.GetValue(PersistenceType.UserPreferences, gridName, gridName + "Content");

			gridSettingsArray = !string.IsNullOrWhiteSpace(gridSettings) ? gridSettings.Split(',') : gridSettingsArray;
			gridOrderValueArray = !string.IsNullOrWhiteSpace(orderSettings) ? orderSettings.Split(',') : gridOrderValueArray;
			gridVisibilityArray = !string.IsNullOrWhiteSpace(visibleSettings) ? visibleSettings.Split(',') : gridVisibilityArray;
			groupContentArray = !string.IsNullOrWhiteSpace(gridGroupContent) ? gridGroupContent.Split(',') : groupContentArray;
		}

		private static bool LoadDataFromRegistry(RadGridView grid, bool clearGroups, string[] gridSettingsArray, string[] gridOrderValueArray, int i)
		{
			// The condition clearGroups is always true, when i =0. This is to clear the group descriptors. Later for consecuitive columns, clearGroups == false.
			if (!clearGroups)
			{
				grid.GroupDescriptors.Clear();
				clearGroups = true;
			}
			int columnOrderIndex;
			// An unparsable or negative entry, such as the trailing "" or "-1", leaves the
			// column's current DisplayIndex unchanged.
			if (Int32.TryParse(gridOrderValueArray[i], out columnOrderIndex) && columnOrderIndex >= 0)
			{
				grid.Columns[i].DisplayIndex = columnOrderIndex;
			}

			// Accepted width forms are "Auto", any text containing '*' (a star width), or a plain
			// number (a fixed width).
			if (gridSettingsArray[i].ToString(CultureInfo.InvariantCulture) == "Auto")
			{
				grid.Columns[i].Width = GridViewLength.Auto;
			}
			else if (gridSettingsArray[i].Contains("*"))
			{
				// "2*" splits to ["2", ""] and gives a star width of 2. "*" splits to ["", ""] and
				// falls back to a star width of 1.
				var star = gridSettingsArray[i].Split('*');
				grid.Columns[i].Width = !string.IsNullOrEmpty(star[0]) ? new GridViewLength(double.Parse(star[0], CultureInfo.InvariantCulture), GridViewLengthUnitType.Star) : new GridViewLength(1, GridViewLengthUnitType.Star);
			}
			else
			{
				// Parsed with the invariant culture, so "150.5" works in any locale; text that is
				// not a number throws.
				grid.Columns[i].Width = double.Parse(gridSettingsArray[i], CultureInfo.InvariantCulture);
			}

			return clearGroups;
		}

		private static void CheckColumnAndGroupVisibility(RadGridView grid, string[] gridVisibilityArray, string[] groupContentArray, int i)
		{
			if (gridVisibilityArray != null)
			{
				// bool.Parse accepts "True" and "False" in any case, matching what bool.ToString
				// wrote on save, and throws on anything else.
				grid.Columns[i].IsVisible = bool.Parse(gridVisibilityArray[i].ToString(CultureInfo.InvariantCulture));
			}

			// Matches a column whose Header equals one of the saved header texts. That column is
			// hidden and regrouped, with no sort direction.
			if (groupContentArray != null && groupContentArray.Contains(grid.Columns[i].Header))
			{
				grid.Columns[i].IsVisible = false;
				ColumnGroupDescriptor columnGroupDesc = new ColumnGroupDescriptor { Column = grid.Columns[i] };
				columnGroupDesc.DisplayContent = grid.Columns[i].Header;
				columnGroupDesc.SortDirection = null;
				ColumnGroupDescriptor columnGroup = columnGroupDesc;
				grid.GroupDescriptors.Add(columnGroup);
			}
		}

		/// <summary>
		/// Method used to load the width property of the grid column.
		/// </summary>
		/// <param name="grid">Grid object.</param>
		/// <param name="gridName">Grid name.</param>
		[SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Using Method Overloading based on Grid and Tree Views")]
		public static void LoadUserSettingsWidthPropertyOnly(RadGridView grid, string gridName)
		{
			// Restores widths only; order, visibility and grouping stay as they are.
			StorageProvider = new PersistenceProvider();
			string gridSettings = string.Empty;
			
			string[] gridSettingsArray = null;

			gridSettings = StorageProvider.GetValue(PersistenceType.UserPreferences, gridName, gridName + "Width");

			gridSettingsArray = !string.IsNullOrWhiteSpace(gridSettings) ? gridSettings.Split(',') : gridSettingsArray;
			
			int i = 0;
			foreach (var column in grid.Columns)
			{
				if (column is Telerik.Windows.Controls.GridViewDataColumn)
				{
					// The helper returns the next index. It stays 0 when no widths were saved, so
					// nothing is applied.
					i = UpdateRadGridColumnWidth(grid, gridSettingsArray, i);
				}
			}
		}

		/// <summary>
		/// Applies entry i to grid.Columns[i] and returns i + 1. It returns i unchanged when the
		/// array is null.
		/// </summary>
		private static int UpdateRadGridColumnWidth(RadGridView grid, string[] gridSettingsArray, int i)
		{
			if (gridSettingsArray != null)
			{
				if (gridSettingsArray[i].ToString(CultureInfo.InvariantCulture) == "Auto")
				{
					grid.Columns[i].Width = GridViewLength.Auto;
				}
				else if (gridSettingsArray[i].Contains("*"))
				{
					var star = gridSettingsArray[i].Split('*');
					grid.Columns[i].Width = !string.IsNullOrEmpty(star[0]) ? new GridViewLength(double.Parse(star[0], CultureInfo.InvariantCulture), GridViewLengthUnitType.Star) : new GridViewLength(1, GridViewLengthUnitType.Star);
				}
				else
				{
					grid.Columns[i].Width = double.Parse(gridSettingsArray[i], CultureInfo.InvariantCulture);
				}

				i++;
			}

			return i;
		}

		/// <summary>
		/// Method used to load the width property only of the grid column.
		/// </summary>
		/// <param name="grid">Grid object.</param>
		/// <param name="gridName">Name of the grid.</param>
		[SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Using Method Overloading based on Grid and Tree Views")]
		public static void LoadUserSettingsWidthPropertyOnly(GridViewDataControl grid, string gridName)
		{
			StorageProvider = new PersistenceProvider();
			string gridSettings = string.Empty;
			
			string[] gridSettingsArray = null;
			
			gridSettings = StorageProvider.GetValue(PersistenceType.UserPreferences, gridName, gridName + "Width");
			
			gridSettingsArray = !string.IsNullOrWhiteSpace(gridSettings) ? gridSettings.Split(',') : gridSettingsArray;
			int i = 0;
			foreach (var column in grid.Columns)
			{
				// The null check sits in the loop condition here, so without saved widths every
				// column is skipped.
				if (column is Telerik.Windows.Controls.GridViewDataColumn && gridSettingsArray != null)
				{
					UpdateGridViewColumnWidth(grid, gridSettingsArray, i);
					i++;
				}
			}
		}

		/// <summary>
		/// Uses the same width forms as LoadDataFromRegistry: "Auto", a star value, or a plain
		/// invariant-culture number.
		/// </summary>
		private static void UpdateGridViewColumnWidth(GridViewDataControl grid, string[] gridSettingsArray, int i)
		{
			if (gridSettingsArray[i].ToString(CultureInfo.InvariantCulture) == "Auto")
			{
				grid.Columns[i].Width = GridViewLength.Auto;
			}
			else if (gridSettingsArray[i].Contains("*"))
			{
				var star = gridSettingsArray[i].Split('*');
				grid.Columns[i].Width = !string.IsNullOrEmpty(star[0]) ? new GridViewLength(double.Parse(star[0], CultureInfo.InvariantCulture), GridViewLengthUnitType.Star) : new GridViewLength(1, GridViewLengthUnitType.Star);
			}
			else
			{
				grid.Columns[i].Width = double.Parse(gridSettingsArray[i], CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// Method used to load the user settings.
		/// </summary>
		/// <param name="grid">GridView object.</param>
		[SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Using Method Overloading based on Grid and Tree Views")]
		public static void LoadUserSettings(GridViewDataControl grid, string gridName)
		{
			// This overload reads no "Content" key, so it rebuilds no group descriptors.
			StorageProvider = new PersistenceProvider();
			string gridSettings = string.Empty;
			string orderSettings = string.Empty;
			string visibleSettings = string.Empty;
			string[] gridSettingsArray = null;
			string[] gridOrderValueArray = null;
			string[] gridVisibilityArray = null;

			gridSettings = StorageProvider.GetValue(PersistenceType.UserPreferences, gridName, gridName + "Width");
			orderSettings = StorageProvider.GetValue(PersistenceType.UserPreferences, gridName, gridName + "Order");
			visibleSettings = StorageProvider.GetValue(PersistenceType.UserPreferences, gridName, gridName + "Visible");

			gridSettingsArray = !string.IsNullOrWhiteSpace(gridSettings) ? gridSettings.Split(',') : gridSettingsArray;
			gridOrderValueArray = !string.IsNullOrWhiteSpace(orderSettings) ? orderSettings.Split(',') : gridOrderValueArray;
			gridVisibilityArray = !string.IsNullOrWhiteSpace(visibleSettings) ? visibleSettings.Split(',') : gridVisibilityArray;
			int i = 0;
			foreach (var column in grid.Columns)
			{
				if (column is Telerik.Windows.Controls.GridViewDataColumn && gridOrderValueArray != null && gridSettingsArray != null)
				{
					// int.Parse throws on a non-numeric entry, whereas the RadGridView overload
					// skips such entries.
					grid.Columns[i].DisplayIndex = int.Parse(gridOrderValueArray[i], CultureInfo.InvariantCulture);

					UpdateColumnwidth(grid, gridSettingsArray, gridVisibilityArray, i);
					i++;
				}
			}
		}

		private static void UpdateColumnwidth(GridViewDataControl grid, string[] gridSettingsArray, string[] gridVisibilityArray, int i)
		{
			UpdateGridViewColumnWidth(grid, gridSettingsArray, i);

			if (gridVisibilityArray != null)
			{
				grid.Columns[i].IsVisible = bool.Parse(gridVisibilityArray[i].ToString(CultureInfo.InvariantCulture));
			}
		}

		/// <summary>
		/// Saves the users global settings.
		/// </summary>
		/// <param name="autoDeferredProperty">Name of the setting.</param>
		/// <param name="isAutoDeferredPropertyEnabled">to save als user settings.</param>
		[SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Using Method Overloading based on Grid and Tree Views")]
		public static void SaveUsergGlobalSettings(string autoDeferredProperty, bool isAutoDeferredPropertyEnabled)
		{
			// Stores the flag as "True" or "False" in the section named by the setting, under the
			// setting name plus "Key".
			StorageProvider = new PersistenceProvider();
			{			
				StorageProvider.SetValue(PersistenceType.UserPreferences, autoDeferredProperty, autoDeferredProperty + "Key", isAutoDeferredPropertyEnabled.ToString());
			}
		}

		/// <summary>
		/// Method to save the user setting.
		/// </summary>
		/// <param name="grid">GridView object.</param>
		[SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Using Method Overloading based on Grid and Tree Views")]
		public static void SaveUserSettings(RadGridView grid, string gridName)
		{
			StorageProvider = new PersistenceProvider();
			StringBuilder gridWidth = new StringBuilder();
			StringBuilder gridOrder = new StringBuilder();
			StringBuilder gridVisibile = new StringBuilder();
			StringBuilder gridGroupContentHeader = new StringBuilder();

			// Every non-null column is written, not only data columns, and each entry ends with a
			// comma that produces an empty last element when split.
			foreach (var column in grid.Columns)
			{
				if (column != null)
				{
					gridWidth.Append(column.Width.ToString() + ",");
					gridOrder.Append(column.DisplayIndex.ToString() + ",");

					// A column is treated as grouped when a ColumnGroupDescriptor's column Header
					// equals its Header by ==. It is saved as not visible and its header goes to
					// "Content", so loading hides it and regroups by it.
					if (grid.GroupDescriptors.OfType<ColumnGroupDescriptor>().Any(g => g.Column.Header == column.Header))
					{
						gridVisibile.Append(false.ToString() + ",");
						// A null header is written as an empty entry.
						gridGroupContentHeader.Append(column.Header?.ToString() + ",");
					}
					else
					{
						gridVisibile.Append(column.IsVisible.ToString() + ",");
					}
				}
			}

			StorageProvider.SetValue(PersistenceType.UserPreferences, gridName, gridName + "Width", gridWidth.ToString());
			StorageProvider.SetValue(PersistenceType.UserPreferences, gridName, gridName + "Order", gridOrder.ToString());
			StorageProvider.SetValue(PersistenceType.UserPreferences, gridName, gridName + "Visible", gridVisibile.ToString());
			// "Content" is written even when empty, so an ungrouped grid replaces an older group
			// list.
			StorageProvider.SetValue(PersistenceType.UserPreferences, gridName, gridName + "Content", gridGroupContentHeader.ToString());
		}

		/// <summary>
		/// Saves the widths of the grid columns.
		/// </summary>
		/// <param name="grid">The Grid View.</param>
		[SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Using Method Overloading based on Grid and Tree Views")]
		public static void SaveUserSettingsWidthPropertyOnly(RadGridView grid, string gridName)
		{
			// Only "Width" is overwritten; the stored order, visibility and content keep their
			// earlier values.
			StorageProvider = new PersistenceProvider();
		
			StringBuilder gridWidth = new StringBuilder();
	
			foreach (var column in grid.Columns)
			{
				if (column != null)
				{
					gridWidth.Append(column.Width.ToString() + ",");
				}
			}

			StorageProvider.SetValue(PersistenceType.UserPreferences, gridName, gridName + "Width", gridWidth.ToString());
		}

		/// <summary>
		/// Method to save the user setting for Tree view.
		/// </summary>
		/// <param name="tree">Tree object.</param>
		[SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Using Method Overloading based on Grid and Tree Views")]
		public static void SaveUserSettings(RadTreeListView tree, string treeName)
		{
			// Writes width, order and visibility for the tree but no "Content" list, since tree
			// grouping is not saved.
			StorageProvider = new PersistenceProvider();
			StringBuilder treeWidth = new StringBuilder();
			StringBuilder treeOrder = new StringBuilder();
			StringBuilder treeVisibile = new StringBuilder();

			for (int i = 0; i < tree.Columns.Count; i++)
			{
				var column = tree.Columns[i];
				if (column != null)
				{
					// This condition is set so as to order the columns first time when the columns are not ordered previously eg: (when the GroupFolders is set to false, the columns are displayed in default order. 
					// If the GroupFolders is set to true, the columns are displayed like Name, Description and Status). So, to set the order, index is set when it is not reordered previously.
					if (column.DisplayIndex == -1)
					{
						// This assignment writes back to the live column, not just to the saved
						// text.
						column.DisplayIndex = i;
					}

					treeWidth.Append(column.Width.ToString() + ",");
					treeOrder.Append(column.DisplayIndex.ToString() + ",");
					treeVisibile.Append(column.IsVisible.ToString() + ",");
				}
			}

			// The three keys are the ones read by the load methods, with the tree name as both
			// section and key prefix.
			StorageProvider.SetValue(PersistenceType.UserPreferences, treeName, treeName + "Width", treeWidth.ToString());
			StorageProvider.SetValue(PersistenceType.UserPreferences, treeName, treeName + "Order", treeOrder.ToString());
			StorageProvider.SetValue(PersistenceType.UserPreferences, treeName, treeName + "Visible", treeVisibile.ToString());
		}

		/// <summary>
		/// Saves the widths of the tree columns.
		/// </summary>
		/// <param name="tree">The Tree View.</param>
		[SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Using Method Overloading based on Grid and Tree Views")]
		public static void SaveUserSettingsWidthPropertyOnly(RadTreeListView tree, string treeName)
		{
			// Overwrites only the tree's "Width" list; entries for null columns are skipped, so
			// positions shift when one is null.
			StorageProvider = new PersistenceProvider();
		
			StringBuilder treeWidth = new StringBuilder();

			foreach (var column in tree.Columns)
			{
				if (column != null)
				{
					treeWidth.Append(column.Width.ToString() + ",");
				}
			}
		
			StorageProvider.SetValue(PersistenceType.UserPreferences, treeName, treeName + "Width", treeWidth.ToString());
		}
	}
}
