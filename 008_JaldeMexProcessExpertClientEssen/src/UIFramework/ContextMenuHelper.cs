/*
 * Builds context-menu command lists and decides, from the logged-in user's roles, whether a menu
 * may be used on an explorer item. SetSeparatorForContextMenuCommands sorts commands and flags the
 * last command of each category so that a separator follows it. EnableContextMenuOption checks
 * folder paths and "System" items against role names and returns true for any other target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.ComponentModel;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.HelperClass;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.Instantiation;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
	/// <summary>
	/// Helper class for Context Menu
	/// </summary>
	public static class ContextMenuHelper
	{
		/// <summary>
		/// Sets the separator for context menu commands.
		/// </summary>
		/// <param name="result">The result.</param>
		/// <returns></returns>
		public static IEnumerable<IContextMenuCommand> SetSeparatorForContextMenuCommands(IList<IContextMenuCommand> result)
		{
			// Sorts by category and then by Order within the category. For example, A(Order 2),
			// A(1), B(1) becomes A1, A2, B1.
			var sortedCommands = result.OrderBy(item => item.DisplayCategory).ThenBy(item => item.Order);
			// GroupBy keeps the sorted order, so each group is one contiguous category run.
			var sortedItems = sortedCommands.GroupBy(item => item.DisplayCategory).ToList();

			// The last group is skipped, so no separator follows the final command. An empty or
			// single-category list sets no flags.
			for (int i = 0; i < sortedItems.Count - 1; i++)
			{
				// This only ever sets the flag to true; in the example, A2 gets it and B1 does
				// not.
				sortedItems[i].Last().HasSeparator = true;
			}

			// The query is returned unevaluated. Enumerating it sorts the same command objects
			// again, so the flags set above are visible.
			return sortedCommands;
		}

		/// <summary>
		/// Enable context menu option based on the roles.
		/// </summary>
		/// <param name="target">target object.</param>
		///<returns>The context menu option</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "OK")]
		public static bool EnableContextMenuOption(object target)
		{
			// Only folder models are checked by path; every other target falls through to the icon
			// check below.
			var folderType = target as ExplorerTreeItemViewModel;

			if (folderType != null && folderType.Model is Folder)
			{
				var user = ClientContext.Instance.Host.LogonService.LoggedInUser;
				string path = (folderType.Model as Folder).FullPath;

				// Path rules use substring matches, so any path containing the text qualifies. A
				// path that matches neither rule passes.
				if (path.Contains("Systems") && !user.Roles.Contains("ESX HDCS Engineer"))
				{
					return false;
				}
				else if (path.Contains("Global Root") && !user.Roles.Contains("ESX HDCS Template Designer"))
				{
					return false;
				}
			}

			var system = target as ExplorerTreeItemViewModel;

			// Tree items shown with the "System" icon need the engineer role whatever their model
			// is.
			if (system != null && system.IconResourceKey == "System" && !ClientContext.Instance.Host.LogonService.LoggedInUser.Roles.Contains("ESX HDCS Engineer"))
			{
				return false;
			}

			return true;
		}
	}
}
