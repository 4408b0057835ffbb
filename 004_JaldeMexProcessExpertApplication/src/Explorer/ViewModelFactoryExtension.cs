/*
 * Creates view models for Application and instantiation model objects by trying special cases in a
 * fixed order. These are folder properties for an ApplicationFolder under a "Properties" UI
 * context, lazy tree items, instance browser lazy items, user settings, and template browser items
 * through CommonHelper. Only then does it fall back to the knownTypes table, keyed by exact
 * runtime type. IsSupported reports a broader set of types than the table holds, and those extra
 * types depend on the earlier branches.
 */
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Browser;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Settings;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Templatization;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using JaldeMex.ProcessExpert.InstantiationWorkArea.InstanceBrowser;
using CommonHelper = JaldeMex.ProcessExpert.InstantiationWorkArea.Helper.CommonHelper;
using UserSettings = JaldeMex.ProcessExpert.Application.UserSettings;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer
{
    /// <summary>
    /// This type contains the creation for a view model.
    /// </summary>
    public class ViewModelFactoryExtension : DisposableViewModelFactoryExtension
    {
        /// <summary>
        /// Signature shared by every factory entry in knownTypes: it receives the model, the frame
        /// and the extra construction info.
        /// </summary>
        private delegate object GetViewModel(object model, IViewFrame view, IExtraConstructionStateInfo stateInfo);

        /// <summary>
        /// Each entry casts the model and the state info to specific types, so passing a different
        /// kind of construction info throws InvalidCastException.
        /// </summary>
        private readonly Dictionary<Type, GetViewModel> knownTypes = new Dictionary<Type, GetViewModel>()
        {
            { typeof(ApplicationRoot), (model, view, info) => new RootViewModel(view, (ApplicationRoot)model, (FolderViewModelConstructionInfo)info) },
            { typeof(ApplicationFolder), (model, view, info) => new FolderViewModel((Instantiation.Folder)model, (FolderViewModelConstructionInfo)info, view) },
            { typeof(ApplicationInstance), (model, view, info) => new InstanceViewModel((Instance)model, (IInnerContentContainerTreeItemViewModel)((ViewModelExtraConstructionStateInfo)info).Owner, view) },
            { typeof(FolderParameter), (model, view, info) => new InstantiationWorkArea.Explorer.FolderParameterViewModel(model, (IInnerContentContainerTreeItemViewModel)((ViewModelExtraConstructionStateInfo)info).Owner, view) { Stage = "Application" } },
            { typeof(PhysicalLevel), (model, view, info) => new LevelSettingViewModel((PhysicalLevel)model, view) }
        };

        /// <inheritdoc />
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "OK")]
        public override object CreateViewModel(object model, IViewFrame view, object uiContext, IExtraConstructionStateInfo stateInfo)
        {
            // The properties branch falls through to the general path when
            // CreateFolderPropertiesViewModel returns null.
            if (model is ApplicationFolder)
            {
                // The UI context is matched by its ToString text, so any object whose string form
                // is "Properties" selects this branch.
                if (uiContext != null && uiContext.ToString() == "Properties")
                {
                    object viewModelTemp = CreateFolderPropertiesViewModel(stateInfo);
                    if (viewModelTemp != null)
                    {
                        return viewModelTemp;
                    }
                }
            }

            // Lazy tree contexts handle only Instance and instantiation Folder models here; other
            // models continue to the later checks.
            var lazyItemTypedUiContext = uiContext as LazyItemWithSystemViewModelContext;
            if (lazyItemTypedUiContext != null)
            {
                if (model is Instance || model is Instantiation.Folder)
                {
                    if (model is Instantiation.Folder)
                    {
                        // Without lazy folder info, folderInfo stays null and the FolderViewModel
                        // is built with no construction info.
                        var lazyStateInfo = stateInfo as LazyFolderViewModelConstructionInfo;
                        FolderViewModelConstructionInfo folderInfo = null;
                        if (lazyStateInfo != null)
                        {
                            folderInfo = new FolderViewModelConstructionInfo(lazyStateInfo.UserLevelSettings)
                            {
                                HierarchyLevel = lazyStateInfo.HierarchyLevel,
                                Owner = lazyStateInfo.Owner
                            };
                        }

                        return new FolderViewModel((Instantiation.Folder)model, folderInfo, view);
                    }

                    // An instance's owner is the view model of the lazy item's parent, which must
                    // implement IInnerContentContainerTreeItemViewModel.
                    return new InstanceViewModel((Instance)model, (IInnerContentContainerTreeItemViewModel)lazyItemTypedUiContext.Parent.ViewModel, view);
                }
            }

            if (stateInfo is InstanceBrowserLazyItemConstructionInfo instanceBrowserLazyItemConstructionInfo)
            {
                return ApplicationTreeViewBrowser.CreateLazyViewModel(model, instanceBrowserLazyItemConstructionInfo);
            }

            // "FolderSettings" as the UI context selects the folder settings view; any other
            // context gives the general user settings view.
            if (model is UserSettings usModel)
            {
                if (uiContext != null && uiContext.ToString() == "FolderSettings")
                {
                    return new FolderSettingViewModel(usModel, view);
                }

                return new UserSettingsViewModel(usModel, view);
            }

            // A null result means CommonHelper did not handle the model, and the code falls
            // through to the knownTypes lookup.
            object item = CommonHelper.CreateTemplateBrowserItemViewModel(model, uiContext, stateInfo);
            if (item != null)
            {
                return item;
            }

            // The lookup uses the exact runtime type, so subclasses of a listed type are not
            // matched, and an unlisted type throws KeyNotFoundException.
            return knownTypes[model.GetType()](model, view, stateInfo);
        }

        /// <inheritdoc />
        public override bool HasKnownBase(Type modelObjType)
        {
            return false;
        }

        /// <inheritdoc />
        public override bool IsSupported(Type modelObjType)
        {
            // Root, the template Folder, Reference and BaseTemplate subclasses are not in
            // knownTypes, so CreateViewModel must resolve them before the final lookup.
            return knownTypes.ContainsKey(modelObjType)
              || modelObjType == typeof(UserSettings)
              || modelObjType == typeof(Root)
              || modelObjType == typeof(Templatization.Folder)
              || modelObjType == typeof(Reference)
              || modelObjType.IsSubclassOf(typeof(BaseTemplate));
        }

        /// <summary>
        /// Returns null unless the state info's owner is a FolderViewModel whose frame content is a
        /// FrameViewModel; otherwise it opens the folder properties workspace and returns its
        /// result.
        /// </summary>
        private static object CreateFolderPropertiesViewModel(IExtraConstructionStateInfo stateInfo)
        {
            var stateInfoToCast = stateInfo as ViewModelExtraConstructionStateInfo;
            if (stateInfoToCast != null)
            {
                if (stateInfoToCast.Owner is FolderViewModel folderViewModel)
                {
                    var frameViewModel = folderViewModel.Frame.Content as FrameViewModel;
                    if (frameViewModel != null)
                    {
                        var openingFrame = frameViewModel.InnerWorkspace.AllFrames.FirstOrDefault(x => x.IsActive);
                        IWorkArea owner = frameViewModel.InnerWorkspace.FirstOrDefaultWorkArea;
                        var iconTypeKey = folderViewModel.GetIconKey();
                        // A right-click open takes the owner of the active frame, falling back to
                        // the first work area if no frame is active; otherwise the folder's own
                        // work area is used.
                        if (folderViewModel.IsOpenedByRightClick)
                        {
                            if (openingFrame != null)
                            {
                                owner = openingFrame.Owner;
                            }
                        }
                        else
                        {
                            owner = folderViewModel.WorkArea;
                        }

                        // The folder's model is cast to an instantiation Folder, and its
                        // parameters are wrapped as FolderParameterViewModels owned by the folder
                        // view model.
                        return CommonHelper.OpenFolderPropertiesWorkspace(folderViewModel, owner, ((Instantiation.Folder)folderViewModel.Model).Parameters.AsViewModelCollection<FolderParameter, InstantiationWorkArea.Explorer.FolderParameterViewModel>(folderViewModel, null, null), folderViewModel.FrameIndex, iconTypeKey);
                    }
                }
            }

            return null;
        }
    }
}
