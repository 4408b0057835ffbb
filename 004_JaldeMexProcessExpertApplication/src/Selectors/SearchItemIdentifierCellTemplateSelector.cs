using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Search;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Selectors
{
	#region Using Directives

	#endregion

	/// <summary>
	/// This class is used to Select Template
	/// </summary>
	public class SearchItemIdentifierCellTemplateSelector : DataTemplateSelector
	{
		/// <summary>
		/// FolderTemplate
		/// </summary>
		public DataTemplate FolderTemplate
		{
			get; set;
		}

		/// <summary>
		/// InstanceTemplate
		/// </summary>
		public DataTemplate InstanceTemplate
		{
			get; set;
		}

		/// <summary>
		/// SelectTemplate
		/// </summary>
		/// <param name="item">item</param>
		/// <param name="container">container</param>
		/// <returns>DataTemplate</returns>
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			// Instances are tested before folders; anything else goes to the base selector.
			if (item is SearchApplicationInstanceViewModel)
			{
				return InstanceTemplate;
			}
			if (item is SearchApplicationFolderViewModel)
			{
				return FolderTemplate;
			}

			return base.SelectTemplate(item, container);
		}
	}
}
