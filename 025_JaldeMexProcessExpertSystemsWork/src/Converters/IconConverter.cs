/*
 * Picks an explorer icon from three bound values: a folder flag, a system flag and a key that must
 * parse as a Guid. The key and a resource name go to FrameViewRegistrationService.GetResource to
 * look up the icon.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Converters
{
    /// <summary>
    /// IconConverter Converts Folder, Systems and Applications icons
    /// </summary>
    public class IconConverter : IMultiValueConverter
    {
        /// <summary>
        /// Converts the folder and system flags and the image key to an icon.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A flag counts as set only when its value is a boxed true; a non-bool or unset
            // binding value leaves it false.
            var isNdFolder = false;
            var isSystem = false;
            if (values[0] is bool && (bool)values[0])
            {
                isNdFolder = true;
            }
            if (values[1] is bool && (bool)values[1])
            {
                isSystem = true;
            }
            Guid imageKey;
            if(Guid.TryParse(values[2].ToString(), out imageKey))
            {
                // System is tested before folder, so when both flags are true the instance icon
                // wins.
                if(isSystem)
                {
                    return FrameViewRegistrationService.GetResource(imageKey, Constants.InstanceIconKey);
                }
                else if (isNdFolder)
                {
                    // If the folder resource is not a Geometry, the cast yields null.
                    return FrameViewRegistrationService.GetResource(imageKey, Constants.Folder) as Geometry;
                }
            }
            // Reached when the key does not parse as a Guid or when neither flag is set.
            return null;
        }

        /// <summary>
        /// Converting back is not supported.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

    }
}
