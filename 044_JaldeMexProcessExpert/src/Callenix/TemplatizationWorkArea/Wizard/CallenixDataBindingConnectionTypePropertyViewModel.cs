using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using System;
using JaldeMex.ProcessExpert.TemplatizationWorkArea;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Wizard
{
    /// <summary>
    /// Class to handle the display of DataBinding connection types in the Property Panel
    /// </summary>
    public class VjcDataBindingConnectionTypePropertyViewModel : BindingConnectionTypePropertyViewModel
    {
        public VjcDataBindingConnectionTypePropertyViewModel(IViewFrame frame)
            : base(frame)
        {
        }

        /// <summary>
        /// Keeps only the last two backslash-separated segments of a binding path. Example:
        /// "A\B\C\D" becomes "C\D"; "B\C" and a value with no backslash are left as they are.
        /// </summary>
        public override void CheckAttributeValueForCorrection()
        {
            string[] bindings = AttributeValue.Split(new[] { ';' }, StringSplitOptions.None);
            for (int i = 0; i < bindings.Length; i++)
            {
                string bindingName = bindings[i];
                // Each ';'-separated binding is trimmed on its own; the others are kept.
                if (bindingName.Contains("\\"))
                {
                    string[] words = bindingName.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
                    var count = words.Length;
                    if (count > 2)
                    {
                        // Only this binding's entry is replaced.
                        bindings[i] = words[count - 2] + "\\" + words[count - 1];
                    }
                }
            }
            string corrected = string.Join(";", bindings);
            if (corrected != AttributeValue)
            {
                AttributeValue = corrected;
            }
        }
    }
}
