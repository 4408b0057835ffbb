/*
 * Turns a physical model level value into localized tooltip text by parsing its string form as a
 * PhysicalModelLevel and mapping each named level to its TextResources entry.
 */
using JaldeMex.ProcessExpert.Core.Enums;
using System;
using System.Globalization;
using System.Windows.Data;
using JaldeMex.ProcessExpert.CommonResources.Resources;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Converters
{
    public class PhysicalModelLevelToToolTipConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            PhysicalModelLevel physicalModelLevelFlag;
            // Parsing accepts a level name or a numeric string and is case-sensitive, and a string
            // that is neither makes the converter return null.
            var convert = Enum.TryParse<PhysicalModelLevel>(value.ToString(), out physicalModelLevelFlag);
            if (convert)
            {
                switch (physicalModelLevelFlag)
                {
                    case PhysicalModelLevel.Default:
                        return TextResources.Default;
                    case PhysicalModelLevel.SWSite:
                        return TextResources.SWSite;
                    case PhysicalModelLevel.SWArea:
                        return TextResources.SWArea;
                    case PhysicalModelLevel.ProcessCell:
                        return TextResources.ProcessCell;
                    case PhysicalModelLevel.SWUnit:
                        return TextResources.SWUnit;
                    case PhysicalModelLevel.EquipmentModule:
                        return TextResources.EquipmentModule;
                    // A numeric string outside the named levels still parses: "99" becomes
                    // (PhysicalModelLevel)99 and lands here with the Default text.
                    default:
                        return TextResources.Default;
                }
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
