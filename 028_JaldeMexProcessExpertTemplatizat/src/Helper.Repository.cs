using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.RepositoryWorkArea.View;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    public static partial class Helper
    {
        /// <summary>The repository work area's content browser, as the editors reach it by this class's name.</summary>
        public static string OpenBrowerContentDialog(IViewModel viewModel, UserContentView view, Scope scope, string path, IViewFrame parentFrame = null)
        {
            return RepositoryWorkArea.Source.Helper.OpenBrowerContentDialog(viewModel, view, scope, path, parentFrame);
        }
    }
}
