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
            foreach (string bindingName in AttributeValue.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // The backslash test runs on the whole value, not on the single binding, and each
                // trimmed result replaces the whole value, so with several ';'-separated bindings
                // only the last one that is trimmed remains.
                if (AttributeValue.Contains("\\"))
                {
                    string[] words = bindingName.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
                    var count = words.Length;
                    if (count > 2)
                    {
                        // The Split array was taken before this assignment, so the loop goes on
                        // over the original bindings.
                        AttributeValue = words[count - 2] + "\\" + words[count - 1];
                    }
                }
            }
        }
    }
}
