using System.Windows;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Settings;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Selectors
{
	#region Using Directives
	
	#endregion

	/// <summary>
	/// This class is used to Select Template
	/// </summary>
	public class ApplicationSettingsItemTemplateSelector : SettingsItemTemplateSelector
	{
		/// <summary>
		/// LevelSettingTemplate
		/// </summary>
		public DataTemplate LevelSettingTemplate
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
			// Level settings take this template; all other settings keep the base selection.
			if (item is LevelSettingViewModel)
			{
				return LevelSettingTemplate;
			}
			return base.SelectTemplate(item, container);
		}
	}
}
