using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Import;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Selectors
{
	#region Using Directives

	#endregion

	/// <summary>
	/// This class is used to Select Template
	/// </summary>
	public class ApplicationImportExportTemplateSelector : DataTemplateSelector
	{
		/// <summary>
		/// Gets or Sets FolderItemTemplate
		/// </summary>
		public DataTemplate FolderTemplate
		{
			get; set;
		}

		/// <summary>
		/// Gets or Sets InstanceTemplate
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
			// Anything that is not an instance node, including null, is shown as a folder.
			var instanceItem = item as NodeItemViewModel;
			if (instanceItem == null || !instanceItem.IsInstance)
			{
				return FolderTemplate;
			}
			return InstanceTemplate;
		}
	}
}
