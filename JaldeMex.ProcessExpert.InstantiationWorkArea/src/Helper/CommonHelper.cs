namespace JaldeMex.ProcessExpert.InstantiationWorkArea.Helper
{
    using System.Collections;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.Core.Enums;
    using JaldeMex.ProcessExpert.Core.ObjectContracts;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.DataTypeUtils;
    using JaldeMex.ProcessExpert.InstantiationWorkArea.Explorer;
    using JaldeMex.ProcessExpert.InstantiationWorkArea.TemplateBrowser;
    using JaldeMex.ProcessExpert.InstantiationWorkArea.Resources;
    using JaldeMex.ProcessExpert.Systems;
    using JaldeMex.ProcessExpert.Systems.Queries;
    using JaldeMex.ProcessExpert.Templatization;

    /// <summary>
    /// Helper class of the instantiation work areas.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type CommonHelper.")]
    public static class CommonHelper
    {
        /// <summary>
        /// Search the __System__ of the specified __TView FrameContainer__.
        /// This method is a wrapper over the GetCachedResult function.
        /// </summary>
        /// <param name="frame">The View frame of the Workarea.</param>
        /// <returns>The PE__umlSystem__ entity associated to the __TView FrameContainer__.</returns>
        public static PeSystem FindSystem(IViewFrame frame)
        {
            FrameContent frameContent = frame.Content;
            string frameSystem = frame.System;
            // The query targets the frame's system, and the result is cached under the same system
            // name.
            var queryinfo = new GetSystemFromNamespace() { Target = frame.System };
            return frameContent.GetCachedResult<PeSystem>(frameSystem, queryinfo);
        }

        /// <summary>
        /// Opens the properties of a folder in a frame of the given work area, at the given index,
        /// with the folder's icon; the folder is locked for viewing while they are shown.
        /// </summary>
        /// <returns>The frame of the properties.</returns>
        public static IViewFrame OpenFolderPropertiesWorkspace(IViewModel folderViewModel, IWorkArea owner, IEnumerable parameters, int frameIndex, string iconTypeKey)
        {
            Entity model = (Entity)folderViewModel.Model;
            string key = model.Key.ToString(CultureInfo.InvariantCulture);
            var frameParameters = new FrameCreationParameters(folderViewModel.Frame.System, folderViewModel.Frame.Domain, "FolderProperties", typeof(FolderPropertiesFrameContent), key, () => new FolderPropertiesFrameContent(folderViewModel, parameters));
            IViewFrame view = owner.OpenFrame(frameParameters, false, false, frameIndex, 0);
            view.IconResourceKey = iconTypeKey;
            view.LoadData();
            view.LockForViewing(model, "Editing Properties");
            return view;
        }

        /// <summary>
        /// Builds the row of a folder or a template of a template browser; null when the item is
        /// not built for a template browser.
        /// </summary>
        public static object CreateTemplateBrowserItemViewModel(object model, object uiContext, IExtraConstructionStateInfo stateInfo)
        {
            var info = stateInfo as TemplateBrowserLazyItemConstructionInfo;
            if (info == null)
            {
                return null;
            }

            if (model is Templatization.Group)
            {
                return new LazyTemplateFolderViewModel(info);
            }

            return new LazyTemplateViewModel(info);
        }

        /// <summary>
        /// Gets the template a template browser item stands for.
        /// </summary>
        /// <param name="item">The item (its model) of the template browser.</param>
        /// <returns>The template, or null when the item is no template.</returns>
        public static Template GetTemplateFromItem(this object item)
        {
            return (item is IViewModel viewModel ? viewModel.Model : item) as Template;
        }

        /// <summary>
        /// Gets the identifier of an item of the instance browser.
        /// </summary>
        /// <param name="item">The lazy item of the instance browser.</param>
        /// <returns>The identifier of the item's model.</returns>
        public static string InstanceBrowserLazyItemIdentifier(object item)
        {
            return ((item as IViewModel)?.Model as IIdentifiable)?.Identifier;
        }

        /// <summary>
        /// Checks that a parameter value is a value of the parameter's type.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="type">The parameter's type.</param>
        /// <param name="error">The error message when the value is not valid.</param>
        /// <returns>Whether the value is valid.</returns>
        public static bool ValidateParameterValue(string value, CanonicalType type, ref string error)
        {
            string platformValue = null;
            if (UiDataConverter.ConvertFromUiToPlatformFormat(value, type, null, ref platformValue))
            {
                return true;
            }

            error = string.Format(CultureInfo.CurrentCulture, InstantiationTextResources.InvalidParameterValue, value, type);
            return false;
        }
    }
}
