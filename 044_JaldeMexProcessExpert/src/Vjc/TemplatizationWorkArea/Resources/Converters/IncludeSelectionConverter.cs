namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Resources.Converters
{
    using System;
    using System.Windows;
    using System.Windows.Data;
    using JaldeMex.ProcessExpert.Vjc.Templatization;

    /// <summary>
    /// Converts to radio button selections
    /// </summary>
    public class IncludeSelectionConverter : IValueConverter
    {
        /// <summary>
        /// Converts the value.  
        /// </summary>
        ///
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value.</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool userHasSelection = false;
            // A null value or parameter leaves the button unchecked.
            if ((value != null) && (parameter != null))
            {
                // Enum.Parse throws when the value's text is not a member name, so only enum
                // values or their exact names are accepted.
                var selection = (GenieIncludeSelectionOptions)Enum.Parse(typeof(GenieIncludeSelectionOptions), value.ToString());
                
                // Each branch needs both the enum value and the parameter string to match, so a
                // radio button is checked only for its own option.
                if (selection == GenieIncludeSelectionOptions.NewGenieExistingProject &&
                    parameter.ToString() == "NewGenieExistingProject")
                {
                    userHasSelection = true;
                }
                else if (selection == GenieIncludeSelectionOptions.ExistingGenieExistingProject &&
                    parameter.ToString() == "ExistingGenieExistingProject")
                {
                    userHasSelection = true;
                }
                else if (selection == GenieIncludeSelectionOptions.NewGenieNewProject &&
                    parameter.ToString() == "NewGenieNewProject")
                {
                    userHasSelection = true;
                }
                else if (selection == GenieIncludeSelectionOptions.ExistingGenieExternalProject &&
                    parameter.ToString() == "ExistingGenieExternalProject")
                {
                    userHasSelection = true;
                }
            }

            // Any unlisted parameter string falls through here and gives false.
            return userHasSelection; // whether the user has selected this option or not
        }

        /// <summary>
        /// Converts the value back.  
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // An unchecked button writes nothing back, so it cannot overwrite the option of the
            // newly checked one; a non-bool value or a null parameter returns
            // NewGenieExistingProject.
            if (value is bool && !(bool)value)
            {
                return Binding.DoNothing;
            }

            var returnValue = GenieIncludeSelectionOptions.NewGenieExistingProject;
            if (value is bool && parameter != null && (bool)value)
            {
                switch (parameter.ToString())
                {
                    case "NewGenieExistingProject":
                        returnValue = GenieIncludeSelectionOptions.NewGenieExistingProject;
                        break;
                    case "ExistingGenieExistingProject":
                        returnValue = GenieIncludeSelectionOptions.ExistingGenieExistingProject;
                        break;
                    case "ExistingGenieExternalProject":
                        returnValue = GenieIncludeSelectionOptions.ExistingGenieExternalProject;
                        break;
                    // Any parameter not named above, including a misspelt one, maps to
                    // NewGenieNewProject.
                    default:
                        returnValue = GenieIncludeSelectionOptions.NewGenieNewProject;
                        break;
                }
            }

            return returnValue;
        }
    }
}
