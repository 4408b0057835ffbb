/*
 * Turns a templatization model object into the list of text lines shown as its details. Convert
 * tests the value against each supported model type in turn and appends that type's lines,
 * formatted with invariant culture from the Strings resource patterns. The tests are independent
 * rather than else-chained, so an object matching several types gets all their lines in this
 * order. A null or unmatched value gives an empty list. The editor context is used only to compute
 * the relative path of deferred items.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Templatization;
using Function = JaldeMex.ProcessExpert.Templatization.Function;
using Parameter = JaldeMex.ProcessExpert.Templatization.Parameter;
using System.Diagnostics.CodeAnalysis;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Converters
{
    public class ModelToDetailConverter : IValueConverter
    {
        #region Singleton

        public static readonly ModelToDetailConverter Instance = new ModelToDetailConverter();

        /// <summary>
        /// Editor context handed to the deferred-path lookup; it stays null when the object is
        /// built through the parameterless constructor, as the shared Instance is.
        /// </summary>
        private readonly BaseTemplateEditorContext context;

        #endregion //Singleton

        #region Constructors

        /// <summary>
        /// Use this constructor where deferred items must show a path resolved against a specific
        /// editor.
        /// </summary>
        public ModelToDetailConverter(BaseTemplateEditorContext editorContext)
        {
            this.context = editorContext;
        }

        public ModelToDetailConverter()
        {
        }
        #endregion //Constructors

        #region IValueConverter Members

        [SuppressMessage("PESRules.PESStyleRules", "SE1000:MaxMethodLines", Justification = "Reviewed. Suppression is OK here.")]
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This list is returned in every case, so the binding always receives a list, possibly
            // empty.
            List<string> informations = new List<string>();

            BaseTemplate baseTemplate = value as BaseTemplate;
            if (baseTemplate != null)
            {
                // Template kind comes from Interface.Type, otherwise from Template.Type; a
                // BaseTemplate that is neither an Interface nor a Template makes the cast throw
                // InvalidCastException.
                var iface = baseTemplate as Interface;
                string type = iface != null ? iface.Type.ToString() : ((Template)baseTemplate).Type.ToString();
                // The first line combines identifier and version through the VersionInformation
                // pattern; the following lines use the DetailInformation label and value pattern.
                informations.Add(string.Format(CultureInfo.InvariantCulture, Strings.VersionInformation, baseTemplate.Identifier, baseTemplate.Version));
                informations.Add(string.Format(CultureInfo.InvariantCulture, Strings.DetailInformation, Strings.Type, type));
                informations.Add(string.Format(CultureInfo.InvariantCulture, Strings.DetailInformation, Strings.DateCreated, baseTemplate.DateTime));
                informations.Add(string.Format(CultureInfo.InvariantCulture, Strings.DetailInformation, Strings.Author, baseTemplate.Author));
            }

            GraphGroup graphGroup = value as GraphGroup;
            if (graphGroup != null)
            {
                informations.Add(graphGroup.Identifier);
                // The location is obtained by passing the group itself to its own GetLocation.
                informations.Add(string.Format(CultureInfo.InvariantCulture, Strings.DetailInformation, Strings.Location, graphGroup.GetLocation(graphGroup)));
            }

            var transform = value as Transform;
            if (transform != null)
            {
                // The binding parameter, when supplied, replaces the transform's runtime type name
                // as the heading line; the second line is always the Transformations label.
                informations.Add(parameter != null ? parameter.ToString() : transform.GetType().Name);
                informations.Add(Strings.Transformations);
            }
            
            Elementary elementary = value as Elementary;
            if (elementary != null)
            {
                informations.Add(elementary.Identifier);
                informations.Add(string.Format(CultureInfo.InvariantCulture, Strings.DetailInformation, Strings.Type, elementary.Type));
            }
           
            // A nested block shows the identifier and version of its Interface under the Template
            // label.
            Nested nested = value as Nested;
            if (nested != null)
            {
                informations.Add(nested.Identifier);
                informations.Add(string.Format(CultureInfo.InvariantCulture, Strings.DetailInformation, Strings.Template, string.Format(CultureInfo.InvariantCulture, Strings.VersionInformation, nested.Interface.Identifier, nested.Interface.Version)));
            }

            var parameterValue = value as Parameter;
            if (parameterValue != null)
            {
                // Parameters add identifier, type, description and locked flag; IsLocked prints as
                // True or False.
                informations.Add(parameterValue.Identifier);
                informations.Add(string.Format(CultureInfo.InvariantCulture, Strings.DetailInformation, Strings.Type, parameterValue.Type));
                informations.Add(string.Format(CultureInfo.InvariantCulture, Strings.DetailInformation, Strings.Description, parameterValue.Description));
                informations.Add(string.Format(CultureInfo.InvariantCulture, Strings.DetailInformation, Strings.Locked, parameterValue.IsLocked));
            }

            var functionValue = value as Function;
            if (functionValue != null)
            {
                // Functions contribute only their identifier.
                informations.Add(functionValue.Identifier);
            }

            var portValue = value as IncludedPort;
            if (portValue != null)
            {
                informations.Add(portValue.Identifier);
                
                // Interface identifier, version and port role are first combined into one string,
                // which then becomes the value of the InterfaceModel detail line.
                string interfaceVersionRole = string.Format(CultureInfo.InvariantCulture, 
																Strings.InterfaceVersionRole,
                                                                portValue.Interface.Identifier, 
																portValue.Interface.Version, 
																portValue.Role);
                informations.Add(string.Format(CultureInfo.InvariantCulture, 
												Strings.DetailInformation, 
												Strings.InterfaceModel,
												interfaceVersionRole));

                informations.Add(string.Format(CultureInfo.InvariantCulture, 
													Strings.DetailInformation, 
													Strings.Description, 
													portValue.Description));
            }

            var constituentValue = value as Constituent;
            if (constituentValue != null)
            {
                informations.Add(constituentValue.Identifier);
                informations.Add(string.Format(CultureInfo.InvariantCulture, Strings.DetailInformation, Strings.Type, constituentValue.Type));
                informations.Add(string.Format(CultureInfo.InvariantCulture, Strings.DetailInformation, Strings.Description, constituentValue.Description));                    
            }

            var templatization = value as Include;
            if (templatization != null)
            {
                informations.Add(templatization.Identifier);
                // For an Include, the Type line shows its target's identifier and version rather
                // than a type value.
                string t = string.Format(CultureInfo.InvariantCulture, Strings.VersionInformation, templatization.Target.Identifier, templatization.Target.Version);
                informations.Add(string.Format(CultureInfo.InvariantCulture, Strings.DetailInformation, Strings.Type, t));
                informations.Add(string.Format(CultureInfo.InvariantCulture, Strings.DetailInformation, Strings.Description, templatization.Description));
            }

            var deferredSelection = value as DeferredSelection;
            if (deferredSelection != null)
            {
                // The three deferred kinds share one layout: alias, then a path relative to the
                // block resolved through the context field, which is null for Instance.
                informations.Add(string.Format(CultureInfo.InvariantCulture, Strings.DetailInformation, Strings.Alias, deferredSelection.Alias));
                informations.Add(string.Format(CultureInfo.InvariantCulture, Strings.DetailInformation, Strings.DeferredPath, AutoBoundedExtension.GetRelativePathWithBlockIdentifier(deferredSelection, context)));
            }
            var deferredParam = value as DeferredParameter;
            if (deferredParam != null)
            {
                informations.Add(string.Format(CultureInfo.InvariantCulture, Strings.DetailInformation, Strings.Alias, deferredParam.Alias));
                informations.Add(string.Format(CultureInfo.InvariantCulture, Strings.DetailInformation, Strings.DeferredPath, AutoBoundedExtension.GetRelativePathWithBlockIdentifier(deferredParam, context)));
            }
            var deferredPort = value as DeferredPort;
            if (deferredPort != null)
            {
                informations.Add(string.Format(CultureInfo.InvariantCulture, Strings.DetailInformation, Strings.Alias, deferredPort.Alias));
                informations.Add(string.Format(CultureInfo.InvariantCulture, Strings.DetailInformation, Strings.DeferredPath, AutoBoundedExtension.GetRelativePathWithBlockIdentifier(deferredPort, context)));
            }

            var inputValue = value as InputValue;
            if (inputValue != null)
            {
                // Input values show only their value; a null Value formats as empty text.
                informations.Add(string.Format(CultureInfo.InvariantCulture, Strings.DetailInformation, Strings.Value, inputValue.Value));
            }
            
            return informations;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Conversion runs only from model to text; binding a value back through this converter
            // throws.
            throw new NotImplementedException();
        }

        #endregion
    }
}
