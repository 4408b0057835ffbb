using System.Globalization;
using System.Windows;
using TextResources = JaldeMex.ProcessExpert.CommonResources.Resources.TextResources;
using JaldeMex.ProcessExpert.Instantiation;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Tells the user, over the given frame, that an instance is not valid: its structure no longer
    /// matches its template.
    /// </summary>
    public static class InvalidInstanceDialog
    {
        public static void OpenDialogWithData(Instance instance, IViewFrame frame)
        {
            if (instance == null)
            {
                return;
            }

            ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                frame,
                string.Format(CultureInfo.CurrentCulture, "{0}: {1}", instance.Identifier, TextResources.InvalidLabel),
                TextResources.InvalidLabel,
                null,
                MessageBoxButton.OK,
                MessageBoxImage.Warning);
        }
    }
}
