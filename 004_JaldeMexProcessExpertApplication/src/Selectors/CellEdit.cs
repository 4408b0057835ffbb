using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.ApplicationWorkArea.InstanceEditor;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Selectors
{
	#region Using Directives

	#endregion

	/// <summary>
	/// This class is used to Select Template To Edit Cell
	/// </summary>
	public class CellEdit : DataTemplateSelector
	{
		/// <summary>
		/// BooleanValue
		/// </summary>
		public DataTemplate BooleanValue
		{
			get; set;
		}

		/// <summary>
		/// EnumValue
		/// </summary>
		public DataTemplate EnumValue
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
			// Items that are not parameters get no template.
			var parameterItem = item as ParameterViewModel;
			if (parameterItem == null)
			{
				return null;
			}

		  // Only enum and bool parameters have a dedicated editor; other types fall to the base
		  // selector.
		  switch(parameterItem.ParameterType)
		  {
			case CanonicalType.Enum:
					return EnumValue;
			case CanonicalType.Bool:
					return BooleanValue;
			default:
					return base.SelectTemplate(item, container);
			}
		}
	}
}
