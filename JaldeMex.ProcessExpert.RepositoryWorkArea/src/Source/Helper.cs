using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.RepositoryWorkArea.View;

namespace JaldeMex.ProcessExpert.RepositoryWorkArea.Source
{
    public static class Helper
    {
        /// <summary>
        /// Opens the content browser modal over the view model's frame (or the given frame) at the given path;
        /// returns the path the user picked, or an empty string when the dialog was cancelled.
        /// </summary>
        public static string OpenBrowerContentDialog(IViewModel viewModel, UserContentView view, Scope scope, string path, IViewFrame parentFrame = null)
        {
            view.SelectedPath = path;
            var result = parentFrame != null
                ? ClientContext.Instance.Host.MessageService.ShowDialogBlockingAll(parentFrame, view)
                : viewModel.ShowDialogBlockingAll(view);
            return result == MessageBoxResult.OK ? view.SelectedPath : string.Empty;
        }
    }
}
