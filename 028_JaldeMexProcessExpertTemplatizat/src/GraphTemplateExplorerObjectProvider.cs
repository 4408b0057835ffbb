/*
 * Builds template explorer tree items: Root and Folder models become GraphRoot and GraphFolder
 * when the UI context is a PackageContext, and a UserSettings model becomes FolderSettingViewModel
 * when the context's text is "FolderSettings"; anything else gives null.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Templatization;
using System;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    public class GraphTemplateExplorerObjectProvider : DisposableViewModelFactoryExtension
    {
        /// <inheritdoc />
        public override object CreateViewModel(object model, IViewFrame view, object uicontext, IExtraConstructionStateInfo stateInfo)
        {
            var packageContext = uicontext as PackageContext;
            // Runs before any model check, so on every call stateInfo must be a
            // ViewModelExtraConstructionStateInfo whose Owner is an IExplorerTreeItemViewModel.
            var owner = (IExplorerTreeItemViewModel)((stateInfo as ClientEssentials.UIFramework.ViewModelExtraConstructionStateInfo).Owner);

            if (packageContext != null)
            {
                var root = model as Root;
                if (root != null)
                    return new GraphRoot(root, owner, packageContext);
                var folder = model as Folder;
                if (folder != null)
                    return new GraphFolder(folder, owner, packageContext) { IsExplorerRoot = packageContext.LocalContext.Parent is TemplateExplorer };
            }
            if (model is UserSettings && uicontext != null && uicontext.ToString() == "FolderSettings")
            {
                return new FolderSettingViewModel(model, view);
            }
            return null;
        }

        /// <inheritdoc />
        public override bool HasKnownBase(Type modelObjType)
        {
            return false;
        }

        /// <inheritdoc />
        public override bool IsSupported(Type modelObjType)
        {
            // Exact type comparisons, so subclasses of these three types are not accepted.
            return modelObjType == typeof(Folder) || modelObjType == typeof(Root) || modelObjType == typeof(UserSettings);
        }
    }
}
