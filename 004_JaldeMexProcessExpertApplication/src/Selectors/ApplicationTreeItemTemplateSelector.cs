using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Selectors
{
	#region Using Directives
	
	#endregion

	/// <summary>
	/// This class is used to Select Template
	/// </summary>
	public class ApplicationTreeItemTemplateSelector : DataTemplateSelector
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
		/// EditInstanceTemplate
		/// </summary>
		public DataTemplate EditInstanceTemplate
		{
			get; set;
		}

		/// <summary>
		/// EditFolderTemplate
		/// </summary>
		public DataTemplate EditFolderTemplate
		{
			get; set;
		}
		
		/// <summary>
		/// SelectTemplate
		/// </summary>
		/// <param name="item">item</param>
		/// <param name="container">container</param>
		/// <returns>DataTemplate </returns>
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			// Only lazy instance rows count as instances; every other item, null included, is
			// treated as a folder.
			var instanceItem = item as InstantiationWorkArea.InstanceBrowser.LazyInstanceViewModel;
			// The container must be a GridViewCell; any other container throws here.
			var checkIsInEditMode = ((GridViewCell)container).IsInEditMode;
			// Edit mode is checked first so an editing cell always gets an edit template.
			if (checkIsInEditMode)
			{
				if (instanceItem == null)
				{
					return EditFolderTemplate;
				}
				return EditInstanceTemplate;
			}
			if (instanceItem == null)
			{
				return FolderTemplate;
			}
			return InstanceTemplate;
		}
	}
}
