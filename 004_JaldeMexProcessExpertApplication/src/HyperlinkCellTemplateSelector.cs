using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea
{
	#region Using Directives

	using System.Windows;
	using System.Windows.Controls;

	#endregion

	/// <summary>
	/// This class is used to set a template for a cell
	/// </summary>
	public class HyperlinkCellTemplateSelector : DataTemplateSelector
	{
		#region Properties

		/// <summary>
		/// Gets or sets NormalTemplate
		/// </summary>
		/// <value>The normal template.</value>
		public DataTemplate NormalTemplate { get; set; }

		/// <summary>
		/// Gets or sets HyperlinkTemplate
		/// </summary>
		/// <value>The hyperlink template.</value>
		public DataTemplate HyperlinkTemplate { get; set; }

		/// <summary>
		///  Gets or sets IsDataValidation
		/// </summary>
		public bool IsDataValidation { get; set; }

		#endregion Properties

		/// <summary>
		/// This methos is Overriding SelectTemplate(object, DependencyObject) 
		/// </summary>
		/// <param name="item"></param>
		/// <param name="container"></param>
		/// <returns></returns>
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			// A null item gets no template, so the cell stays empty.
			if (item == null)
			{
				return null;
			}

			// Lazy rows wrap the real view model; unwrap first, then fall back to a plain
			// InstanceViewModel.
			var explorerViewModel = (item as InstantiationWorkArea.InstanceBrowser.LazyInstanceViewModel)?.ViewModel as InstanceViewModel;
			if (explorerViewModel == null)
			{
				explorerViewModel = item as InstanceViewModel;
			}

			if (explorerViewModel == null)
			{
				return null;
			}

			// Outside data validation, a failed link validation shows the hyperlink, falling back
			// to the normal template if no hyperlink template is set.
			if (!IsDataValidation)
			{
				if (!explorerViewModel.LinkValidation)
				{
					return HyperlinkTemplate ?? NormalTemplate;
				}
				return NormalTemplate;
			}

			// In data validation mode a passing item shows plain text and a failing one the
			// hyperlink, which may be null if not set.
			return explorerViewModel.DataValidation ? NormalTemplate : HyperlinkTemplate;
		}
	}
}
