/*
 * Supports the connection-type step of the templatization wizard: SupportedConnectionTypes lists
 * the attribute labels belonging to each connection type label, and the selector picks the cell
 * template for each attribute row. Both key on localized Strings values, so labels compared here
 * must come from the same resources as those held by the row view models.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Wizard
{
    public class SupportedConnectionTypes
    {
        /// <summary>
        /// This is a public mutable field whose keys use the default case-sensitive comparer, so
        /// lookups must match the resource text exactly.
        /// </summary>
        public IDictionary<string, List<string>> SupportedConnectionTypeAttributes;

        public SupportedConnectionTypes()
        {
            // The initializer calls Add, so if two connection type resources had the same text the
            // constructor would throw ArgumentException; the not-connected type maps to an empty
            // list.
            SupportedConnectionTypeAttributes = new Dictionary<string, List<string>>
                          {
                              {
                                  Strings.ConnectionTypeParameter,
                                  new List<string>
                                      {
                                          Strings.Category,
                                          Strings.Identifier,
                                          Strings.Description,
                                          Strings.Type,
                                          Strings.DefaultValue
                                      }
                                  },
                              {
                                  Strings.ConnectionTypeInputValue,
                                  new List<string>
                                      {
                                          Strings.Value,
                                          Strings.Description
                                      }
                                  },
                              {
                                  Strings.ConnectionTypeInterface,
                                  new List<string>
                                      {
                                          Strings.Identifier,
                                          Strings.Interface,
                                          Strings.Role, 
                                          Strings.Description,
                                          Strings.Element
                                      }
                                  },
                              {
                                  Strings.ConnectionTypeBinding,
                                  new List<string>
                                      {
                                          Strings.SourcePath
                                      }
                                  },
                              {
                                  Strings.ConnectionTypeNotConnected,
                                  new List<string>()
                              }
                          };
        }
    }

    /// <summary>
    /// Chooses a cell template from the row's view model type and attribute name.
    /// </summary>
    public class WizardConnectionTypePropertiesCellDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate EnumValue { get; set; }

        public DataTemplate StringValue { get; set; }

        public DataTemplate Browse { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // StringValue is the fallback for any row not matched below, including interface rows
            // such as Identifier or Description.
            DataTemplate selectedTemplate = StringValue;

            InterfaceConnectionTypePropertyViewModel interfaceType = item as InterfaceConnectionTypePropertyViewModel;
            if (interfaceType != null)
            {
                // Attribute names are compared ignoring case; Interface gets Browse, while Role
                // and Element get EnumValue.
                if (interfaceType.AttributeName.Equals(Strings.Interface, StringComparison.OrdinalIgnoreCase))
                {
                    selectedTemplate = Browse;
                }
                else if (interfaceType.AttributeName.Equals(Strings.Role, StringComparison.OrdinalIgnoreCase) || interfaceType.AttributeName.Equals(Strings.Element, StringComparison.OrdinalIgnoreCase))
                {
                    selectedTemplate = EnumValue;
                }
            }
            else if (item is BindingConnectionTypePropertyViewModel)
            {
                // Every binding row gets Browse whatever its attribute name; the binding type
                // lists only SourcePath.
                selectedTemplate = Browse;

            }

            return selectedTemplate;
        }
    }
}
