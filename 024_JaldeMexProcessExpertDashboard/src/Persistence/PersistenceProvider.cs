using Microsoft.Win32;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System;
using JaldeMex.ProcessExpert.CommonResources;
using System.Globalization;
using Telerik.Windows.Controls;
using System.Text;
using Telerik.Windows.Controls.GridView;

namespace JaldeMex.ProcessExpert.Dashboard.Persistence
{
    /// <summary>
    /// Defines the persistence provider for storing user preferences.
    /// </summary>
    public class PersistenceProvider
    {
        #region Private member variables
        /// <summary>
        /// Holds the root key of the Registry in which the User Preferences are to be Stored
        /// </summary> 
        private string userPreferencesKeyName = string.Empty;

        #endregion

        /// <summary>
        /// Default PersistenceProvider Constructor
        /// Sets the root key of the registry in which User Preferences is to be Stored
        /// Default implementation defines Client SubKey in the default Software Key of the Registry
        /// </summary>
        public PersistenceProvider()
        {
            // The preferences path is fixed for the provider's lifetime; the constructor creates
            // the parent and the UserPreferences subkey in the current user hive if they are
            // missing.
            this.userPreferencesKeyName = Constants.RegistryKey + "\\UserPreferences";
            RegistryKey subKey = Registry.CurrentUser.OpenSubKey(Constants.RegistryKey, true);
            if (subKey == null)
            {
                subKey = Registry.CurrentUser.CreateSubKey(Constants.RegistryKey);
            }

            RegistryKey clientKey = null;

            if (subKey != null)
            {
                clientKey = subKey.OpenSubKey("UserPreferences");
                if (clientKey == null)
                {
                    // The key returned by CreateSubKey is not kept; only its existence matters,
                    // since each call reopens the path by name.
                    subKey.CreateSubKey("UserPreferences");
                }
                else
                {
                    clientKey.Close();
                }
            }

            if (subKey != null)
            {
                subKey.Close();
            }
        }

        /// <summary>
        /// Sets the value for the specified Key Name providing the Context, Key (Unique Identifier), Context and Value 
        /// </summary>
        /// <param name="persistenceType">Specify the Persistence Type(User Preferences.</param>
        /// <param name="context">Context of the User Preference Setting.</param>
        /// <param name="key">Unique Identifier for the setting being saved.</param>
        /// <param name="value">Actual setting being saved.</param>
        public void SetValue(PersistenceType persistenceType, string context, string key, string value)
        {
            // A null value is ignored, while an empty string is still written, which stores an
            // empty setting.
            if (value == null)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(context) || string.IsNullOrWhiteSpace(key))
            {
                return;
            }

            RegistryKey userPreferencesProperty = null;
            if (persistenceType == PersistenceType.UserPreferences)
            {
                userPreferencesProperty = Registry.CurrentUser.OpenSubKey(this.userPreferencesKeyName, true);
            }

            RegistryKey registryKey = null;
            if (userPreferencesProperty != null)
            {
                registryKey = userPreferencesProperty.OpenSubKey(context, true);
                if (registryKey == null)
                {
                    registryKey = userPreferencesProperty.CreateSubKey(context);
                }
            }

            // Each comma-separated entry counts toward the limit, including the empty entry left
            // by a trailing comma.
            var values = value.Split(',').ToList<string>();
            // Over 200 entries the first 50 are dropped before writing. For example 201 entries
            // become 151. The remaining positions then no longer line up with the grid's columns.
            if (values.Count > 200)      // This is a defensive value based on the maximum number of columns that can be grouped - ideal value has to be < 155
            {
                values.RemoveRange(0, 50);          // Remove the first 50 entries from the settings.
                value = string.Join(",", values);
            }

            // When the preferences key could not be opened the value is silently not stored.
            if (registryKey != null)
            {
                registryKey.SetValue(key, value);
                registryKey.Close();
                userPreferencesProperty.Close();
            }
        }

        /// <summary>
        /// Reads user preference setting specified by the key unique identifier under the specified for the matching context.
        /// </summary>
        /// <param name="persistenceType">Specify the Persistence Type(User Preferences.</param>
        /// <param name="context">Context of the User Preference Setting.</param>
        /// <param name="key">Unique Identifier for the setting being saved.</param>
        /// <returns>Returns the value of the setting</returns>
        public string GetValue(PersistenceType persistenceType, string context, string key)
        {
            string userSettingsValue = null;

            if (string.IsNullOrWhiteSpace(context) || string.IsNullOrWhiteSpace(key))
            {
                return userSettingsValue;
            }

            RegistryKey userPreferencesProperty = null;
            if (persistenceType == PersistenceType.UserPreferences)
            {
                userPreferencesProperty = Registry.CurrentUser.OpenSubKey(this.userPreferencesKeyName, true);
            }

            RegistryKey registryKey = null;

            if (userPreferencesProperty != null)
            {
                // The context key is opened read-only since only a value is read; a missing
                // context or value returns null.
                registryKey = userPreferencesProperty.OpenSubKey(context);

                if (registryKey != null)
                {
                    object value = registryKey.GetValue(key);
                    if (value != null)
                    {
                        userSettingsValue = value.ToString();
                    }

                    registryKey.Close();
                    userPreferencesProperty.Close();
                }
            }

            return userSettingsValue;
        }

        /// <summary>
        /// Deletes the named key provided under the specified context for user level persistence.
        /// </summary>
        /// <param name="persistenceType">Specify the Persistence Type(User Preferences.</param>
        /// <param name="context">Context of the User Preference Setting.</param>
        /// <param name="key">Unique Identifier for the setting being saved.</param>
        public void DeleteKey(PersistenceType persistenceType, string context, string key)
        {
            if (string.IsNullOrWhiteSpace(context) || string.IsNullOrWhiteSpace(key))
            {
                return;
            }

            RegistryKey userPreferencesProperty = null;
            if (persistenceType == PersistenceType.UserPreferences)
            {
                userPreferencesProperty = Registry.CurrentUser.OpenSubKey(this.userPreferencesKeyName, true);
            }

            RegistryKey registryKey = null;

            if (userPreferencesProperty != null)
            {
                registryKey = userPreferencesProperty.OpenSubKey(context, true);

                if (registryKey != null)
                {
                    // The value is deleted only when it exists, because DeleteValue throws for a
                    // missing name.
                    if (registryKey.GetValue(key) != null)
                    {
                        registryKey.DeleteValue(key);
                    }

                    registryKey.Close();
                    userPreferencesProperty.Close();
                }
            }
        }
    }

    /// <summary>
    /// Defines the static class for saving and loading the user preferences for clients.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "Need the static constructor to initialize other fields")]
    public static class UserPreferences
    {
        /// <summary>
        /// The storage provider instance.
        /// </summary>
        public static PersistenceProvider StorageProvider { get; private set; }

        /// <summary>
        /// This simply loads the standard settings that apply to all grids. 
        /// It calls an internal method that handles the navigation configuration - this is only available to trees and not grids.
        /// </summary>
        /// <param name="grid">Grid View Object instance where the user preferences are to be set from the registry.</param>        
        /// <param name="gridName">'Grid withNameStem Preferences' used throughout SDK and in User Profile to Identify a grid</param>
        [SuppressMessage("StyleCop.CSharp.CsParser", "SE2003:MaxNestedLevel", Justification = "Reviewed. Suppression is OK here.")]
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Using Method Overloading based on Grid and Tree Views")]
        public static void LoadUserSettings(RadGridView grid, string gridName)
        {
            if (grid == null)
            {
                return;
            }
                        
            bool groupingDone = false;
            // A new provider is created on each load and save, so the registry keys are checked or
            // created every time.
            StorageProvider = new PersistenceProvider();

            string tempColumnWidths = string.Empty;
            string tempColumnOrders = string.Empty;
            string tempColumnDisplay = string.Empty;
            string tempGroupHeaders = string.Empty;

            string[] columnWidths = null;
            string[] columnOrders = null;
            string[] columnDisplay = null;
            string[] groupHeaders = null;

            tempColumnWidths = StorageProvider.GetValue(PersistenceType.UserPreferences, gridName, gridName + "Width");
            tempColumnOrders = StorageProvider.GetValue(PersistenceType.UserPreferences, gridName, gridName + "Order");
            tempColumnDisplay = StorageProvider.GetValue(PersistenceType.UserPreferences, gridName, gridName + "Visible"); ////# for 51348
            tempGroupHeaders = StorageProvider.GetValue(PersistenceType.UserPreferences, gridName, gridName + "Content"); // For 51352

            // Missing or blank settings leave the arrays null, and the column loop then changes
            // nothing, including current grouping.
            columnWidths = (string.IsNullOrWhiteSpace(tempColumnWidths) == false) ? tempColumnWidths.Split(',') : columnWidths;
            columnOrders = (string.IsNullOrWhiteSpace(tempColumnOrders) == false) ? tempColumnOrders.Split(',') : columnOrders;
            columnDisplay = (string.IsNullOrWhiteSpace(tempColumnDisplay) == false) ? tempColumnDisplay.Split(',') : columnDisplay; ////# for 51348
            groupHeaders = (string.IsNullOrWhiteSpace(tempGroupHeaders) == false) ? tempGroupHeaders.Split(',') : groupHeaders; // For 51352

            int j = 0;

            // j counts only data columns but also indexes grid.Columns and the stored arrays, so
            // the two only line up while every earlier column is a data column.
            foreach (GridViewColumn column in grid.Columns)
            {
                    if (column is GridViewDataColumn) 
                    {
                        if (columnOrders != null && columnWidths != null && j < columnOrders.Length && j < columnWidths.Length && !string.IsNullOrEmpty(columnOrders[j]) && !string.IsNullOrEmpty(columnWidths[j]))
                        {
                            // Clear current grouping
                            if (groupingDone == false)
                            {
                                // Existing grouping is cleared once, and only when stored widths
                                // and orders exist, so grouping is rebuilt from the stored headers
                                // alone.
                                grid.GroupDescriptors.Clear();
                                groupingDone = true;
                            }
                            
                            // Stored values are parsed with the invariant culture, so a malformed
                            // list throws here and stops the load part way.
                            grid.Columns[j].DisplayIndex = int.Parse(columnOrders[j], CultureInfo.InvariantCulture);

                            if (columnWidths[j].ToString() == "Auto")
                            {
                                grid.Columns[j].Width = GridViewLength.Auto;
                            }
                            else if (columnWidths[j].Contains("*"))
                            {
                                // A star width is stored as a number followed by an asterisk. For
                                // example "2*" gives a star factor of 2, and a bare "*" gives 1.
                                string[] tempStar = columnWidths[j].Split('*');
                                grid.Columns[j].Width = !string.IsNullOrEmpty(tempStar[0]) ? new GridViewLength(double.Parse(tempStar[0], CultureInfo.InvariantCulture), GridViewLengthUnitType.Star) : new GridViewLength(1.0, GridViewLengthUnitType.Star);
                            }
                            else
                            {
                                grid.Columns[j].Width = double.Parse(columnWidths[j], CultureInfo.InvariantCulture);
                            }
                            
                            if (columnDisplay != null && j < columnDisplay.Length && !string.IsNullOrEmpty(columnDisplay[j]))
                            {
                                // Visibility is applied before grouping, so a grouped column ends
                                // up hidden even when it was stored as visible.
                                grid.Columns[j].IsVisible = bool.Parse(columnDisplay[j].ToString());
                            }

                            // Grouped columns are matched by header value, so two columns with the
                            // same header are both grouped and hidden.
                            if (groupHeaders != null && groupHeaders.Contains(grid.Columns[j].Header))
                            {
                                grid.Columns[j].IsVisible = false;
                                ColumnGroupDescriptor cgd = new ColumnGroupDescriptor
                                {
                                    Column = grid.Columns[j],
                                    DisplayContent = grid.Columns[j].Header,
                                    SortDirection = null
                                };
                                grid.GroupDescriptors.Add(cgd);
                            }
                        
                            j++;
                        }
                    }
            }
        }

        /// <summary>
        /// This simply loads the standard settings that apply to all grids. 
        /// It calls an internal method that handles the navigation configuration - this is only available to trees and not grids.
        /// </summary>
        /// <param name="grid">Grid View Object instance where the user preferences are to be set from the registry.</param>        
        /// <param name="gridName">'Grid withNameStem Preferences' used throughout SDK and in User Profile to Identify a grid</param>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Using Method Overloading based on Grid and Tree Views")]
        public static void LoadUserSettings(GridViewDataControl grid, string gridName)
        {
            if (grid == null)
            {
                return;
            }

            StorageProvider = new PersistenceProvider();

            string tempColumnWidths = string.Empty;
            string tempColumnOrders = string.Empty;
            string tempColumnDisplay = string.Empty; 

            string[] columnWidths = null;
            string[] columnOrders = null;
            string[] columnDisplay = null;

            tempColumnWidths = StorageProvider.GetValue(PersistenceType.UserPreferences, gridName, gridName + "Width");
            tempColumnOrders = StorageProvider.GetValue(PersistenceType.UserPreferences, gridName, gridName + "Order");
            tempColumnDisplay = StorageProvider.GetValue(PersistenceType.UserPreferences, gridName, gridName + "Visible");

            columnWidths = (string.IsNullOrWhiteSpace(tempColumnWidths) == false) ? tempColumnWidths.Split(',') : columnWidths;
            columnOrders = (string.IsNullOrWhiteSpace(tempColumnOrders) == false) ? tempColumnOrders.Split(',') : columnOrders;
            columnDisplay = (string.IsNullOrWhiteSpace(tempColumnDisplay) == false) ? tempColumnDisplay.Split(',') : columnDisplay; 

            int j = 0;

            foreach (GridViewColumn column in grid.Columns)
            {
                if (column is GridViewDataColumn)
                {
                    // Unlike the RadGridView overload, this one restores no grouping and leaves
                    // existing group descriptors alone.
                    if (columnOrders != null && columnWidths != null)
                    {
                        grid.Columns[j].DisplayIndex = int.Parse(columnOrders[j], CultureInfo.InvariantCulture);

                        if (columnWidths[j].ToString() == "Auto")
                        {
                            grid.Columns[j].Width = GridViewLength.Auto;
                        }
                        else if (columnWidths[j].Contains("*"))
                        {
                            string[] tempStar = columnWidths[j].Split('*');
                            grid.Columns[j].Width = !string.IsNullOrEmpty(tempStar[0]) ? new GridViewLength(double.Parse(tempStar[0], CultureInfo.InvariantCulture), GridViewLengthUnitType.Star) : new GridViewLength(1.0, GridViewLengthUnitType.Star);
                        }
                        else
                        {
                            grid.Columns[j].Width = double.Parse(columnWidths[j], CultureInfo.InvariantCulture);
                        }

                        if (columnDisplay != null)
                        {
                            grid.Columns[j].IsVisible = bool.Parse(columnDisplay[j].ToString());
                        }

                        j++;
                    }
                }
            }
        }

        /// <summary>
        /// This method will retrieve the current grid's settings and store them to the registry. It will retrieve the Column Size, Column Order and Column Visible
        /// </summary>
        /// <param name="grid"> Grid applicable for the method </param>
        /// <param name="gridName">'Grid withNameStem Preferences' used throughout SDK and in User Profile to Identify a grid</param>        
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Using Method Overloading based on Grid and Tree Views")]
        public static void SaveUserSettings(RadGridView grid, string gridName)
        {
            if (grid == null)
            {
                return;
            }
            // The lists are written in grid.Columns order with a trailing comma after each item,
            // so the load side reads by position and the empty last entry is never reached.
            StorageProvider = new PersistenceProvider();

            StringBuilder columnWidthBuilder = new StringBuilder();
            StringBuilder columnDisplayIndexBuilder = new StringBuilder();
            StringBuilder columnVisibleBuilder = new StringBuilder();
            StringBuilder headerBuilder = new StringBuilder();

            foreach (var column in grid.Columns)
            {
                if (column != null)
                {
                    // Widths use the default ToString, so the load side must recognise these
                    // forms: "Auto", a number with an asterisk, or a plain number.
                    columnWidthBuilder.Append(column.Width.ToString() + ",");
                    columnDisplayIndexBuilder.Append(column.DisplayIndex.ToString() + ",");

                    // A grouped column is saved as hidden and its header is saved as the group
                    // content, which marks it to be regrouped on the next load.
                    if (grid.GroupDescriptors.OfType<ColumnGroupDescriptor>().Any(g => g.Column.Header == column.Header))
                    {
                        columnVisibleBuilder.Append(false.ToString() + ",");
                        headerBuilder.Append(column.Header?.ToString() + ",");
                    }
                    else
                    {
                        columnVisibleBuilder.Append(column.IsVisible.ToString() + ",");
                    }
                }
            }

            StorageProvider.SetValue(PersistenceType.UserPreferences, gridName, gridName + "Width", columnWidthBuilder.ToString());
            StorageProvider.SetValue(PersistenceType.UserPreferences, gridName, gridName + "Order", columnDisplayIndexBuilder.ToString());
            StorageProvider.SetValue(PersistenceType.UserPreferences, gridName, gridName + "Visible", columnVisibleBuilder.ToString()); ////# for 51348
            // When nothing is grouped an empty string is still written, which clears any earlier
            // grouping for this grid.
            StorageProvider.SetValue(PersistenceType.UserPreferences, gridName, gridName + "Content", headerBuilder.ToString()); ////# for 51352
        }
    }
}
