/*
 * Picks the display template for a parameter cell by its canonical type: enums and booleans get
 * their own templates, strings get StringValue only when their format is "Content Repository" or
 * "Url", and every other parameter falls to the base selector; items that are not parameter view
 * models get no template.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.ApplicationWorkArea.InstanceEditor;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Selectors
{
	#region Using Directives

	#endregion

	/// <summary>
	/// This class is used to Select Template
	/// </summary>
	public class CellTemplate : DataTemplateSelector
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
		/// StringValue
		/// </summary>
		public DataTemplate StringValue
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
			var parameterItem = item as ParameterViewModel;
			if (parameterItem == null)
			{
				return null;
			}

			switch (parameterItem.ParameterType)
			{
				case CanonicalType.Enum:
					return EnumValue;
				case CanonicalType.String:
					// Case is ignored, so "url" or "URL" also match; a null Format matches neither
					// and falls through.
					if (string.Equals(parameterItem.Format, "Content Repository", StringComparison.OrdinalIgnoreCase) ||
						string.Equals(parameterItem.Format, "Url", StringComparison.OrdinalIgnoreCase))
					{
						return StringValue;
					}
					// Breaking instead of returning sends strings of any other format on to the
					// base selector below.
					break;
				case CanonicalType.Bool:
					return BooleanValue;
			}

			return base.SelectTemplate(item, container);
		}
	}
}
