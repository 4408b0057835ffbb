using System;
using System.Linq;
using System.Windows.Data;
using System.Globalization;

#if CODE_ANALYSIS
using System.Diagnostics.CodeAnalysis;
#endif

#if CODE_ANALYSIS
[module: SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Scope = "member", Target = "JaldeMex.ProcessExpert.Branding.MultiValueStringFormatConvertor.#Convert(System.Object[],System.Type,System.Object,System.Globalization.CultureInfo)")]
#endif

namespace JaldeMex.ProcessExpert.Branding
{
    public class MultiValueStringFormatConvertor : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var parameters = values.Select((a, i) => new { Value = a, Index = i })
                   .Where(b => b.Index > 0)
                   .Select(c => c.Value).ToArray();
                return string.Format(values[0].ToString(), parameters);
            }
            catch (Exception)
            {
                return Binding.DoNothing;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
