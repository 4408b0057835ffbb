/*
 * Lists why an instance is invalid and shows the list in a blocking warning over the given frame.
 * Each of the instance's three validity flags that is false adds one sentence. The sentences are
 * joined one per line, and the caption is the instance's identifier with "Invalid instance".
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using JaldeMex.ProcessExpert.Instantiation;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Tells the user what makes an instance invalid: its own data, its interfaces' link rules or the
    /// elements mapped through its interfaces.
    /// </summary>
    public static class InvalidInstanceDialog
    {
        public static void OpenDialogWithData(Instance instance, IViewFrame frame)
        {
            // The checks are independent, so an instance failing two of them gets two lines.
            var reasons = new List<string>();
            if (!instance.IsValid)
            {
                reasons.Add("The instance's data is not valid.");
            }

            if (!instance.IsInterfaceRuleValid)
            {
                reasons.Add("The instance's interfaces break their link rules.");
            }

            if (!instance.IsInterfaceElementRuleValid)
            {
                reasons.Add("The elements mapped through the instance's interfaces conflict.");
            }

            // E.g. identifier "P1" gives the caption "P1: Invalid instance".
            string caption = string.Format(CultureInfo.CurrentCulture, "{0}: {1}", instance.Identifier, "Invalid instance");
            ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(frame, string.Join("\n", reasons), caption, null, MessageBoxButton.OK, MessageBoxImage.Warning);
        }
    }
}
