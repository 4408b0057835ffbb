using System;
using System.Collections.Generic;

using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.InstantiationWorkArea.Explorer;
using JaldeMex.ProcessExpert.InstantiationWorkArea.Helper;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Topology;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{
    /// <summary>
    /// Builds explorer view models for topology models by exact runtime type, with special handling
    /// for the "Properties" UI context and template browser items.
    /// </summary>
    public class ViewModelFactoryExtension : DisposableViewModelFactoryExtension
    {
        /// <summary>
        /// Signature for one entry of the type table; stateInfo carries the owning tree item the
        /// new view model attaches to.
        /// </summary>
        public delegate object GetViewModel(object model, IViewFrame view, IExtraConstructionStateInfo stateInfo);

        /// <summary>
        /// Lookup is by exact type, so a subclass of a listed type is not found here; HasKnownBase
        /// returns false, so inherited types are not resolved through this table.
        /// </summary>
        readonly Dictionary<Type, GetViewModel> knownTypes = new Dictionary<Type, GetViewModel>
        {
            { typeof(DomainRoot), (model, view, stateInfo) => new RootViewModel((DomainRoot)model, view) },
            { typeof(TopologyFolder), (model, view, stateInfo) => new FolderViewModel((TopologyFolder)model, ((ViewModelExtraConstructionStateInfo)stateInfo).Owner as IExplorerTreeItemViewModel, view) },
            { typeof(Equipment),(model,view,stateInfo) => new EquipmentViewModel((Equipment)model, ((ViewModelExtraConstructionStateInfo)stateInfo).Owner as IExplorerTreeItemViewModel, view) },
            { typeof(Bus),(model,view,stateInfo) => new BusViewModel((Equipment)model, ((stateInfo as ViewModelExtraConstructionStateInfo).Owner) as IExplorerTreeItemViewModel, view) },
            { typeof(FolderParameter), (model, view, stateInfo) => new FolderParameterViewModel(model, (IInnerContentContainerTreeItemViewModel)((ViewModelExtraConstructionStateInfo)stateInfo).Owner, view) },

            { typeof(LogicalEthernetNetwork), (model, view, stateInfo) => new LogicalEthernetNetworkViewModel((LogicalEthernetNetwork)model, ((ViewModelExtraConstructionStateInfo)stateInfo).Owner as IInnerContentContainerTreeItemViewModel, view) },
            { typeof(ModbusRootEntity), (model, view, stateInfo) => new ModbusRootEntityViewModel((ModbusRootEntity)model, ((stateInfo as ViewModelExtraConstructionStateInfo).Owner) as IInnerContentContainerTreeItemViewModel, view) },
            { typeof(EthernetIpDeviceRootEntity), (model, view, stateInfo) => new EthernetIpRootDeviceViewModel((EthernetIpDeviceRootEntity)model, ((ViewModelExtraConstructionStateInfo)stateInfo).Owner as IInnerContentContainerTreeItemViewModel, view) },

            { typeof(StationNode), (model, view, stateInfo) => new StationNodeViewModel((StationNode)model, ((ViewModelExtraConstructionStateInfo)stateInfo).Owner as IInnerContentContainerTreeItemViewModel, view) },
            { typeof(NetworkInterfaceCard), (model, view, stateInfo) => new NicViewModel((NetworkInterfaceCard)model, ((ViewModelExtraConstructionStateInfo)stateInfo).Owner as IInnerContentContainerTreeItemViewModel, view) },
            { typeof(OfsService), (model, view, stateInfo) => new OfsServiceViewModel((ServiceHandler)model, ((ViewModelExtraConstructionStateInfo)stateInfo).Owner as IInnerContentContainerTreeItemViewModel, view) }
        };

        /// <summary>
        /// Creates a ViewModel instance for the given model
        /// </summary>
        /// <param name="model">The source model</param>
        /// <param name="view">The ViewFrame in which the returned view model will be displayed</param>
        /// <param name="uicontext">The UI context in which the returned viewmodel will be displayed</param>
        /// <param name="stateInfo">Context for creating the view model eg. to create a view model just for indexing / for also building correct UI relationship </param>
        public override object CreateViewModel(object model, IViewFrame view, object uicontext, IExtraConstructionStateInfo stateInfo)
        {
            // Only the concrete state info exposes Owner; with any other type the property paths
            // are skipped and null is passed to the table entry.
            ViewModelExtraConstructionStateInfo info = stateInfo as ViewModelExtraConstructionStateInfo;
            if (info != null)
            {
                // A folder in the "Properties" context gets a property workspace; if none can be
                // opened, the call falls through to the normal lookup below.
                if ((model is TopologyFolder) && (uicontext != null) && (uicontext.ToString() == "Properties"))
                {
                    object obj = CreateFolderPropertiesViewModel(info);
                    if (obj != null)
                    {
                        return obj;
                    }
                }
                else if ((model is StationNode) && (uicontext != null) && (uicontext.ToString() == "Properties"))
                {
                    return new StationNodePropertiesViewModel(info.Owner);
                }
            }
            // Template browser items take priority over the type table, so template types listed
            // in IsSupported are served here.
            object templateBrowser = CommonHelper.CreateTemplateBrowserItemViewModel(model, uicontext, stateInfo);
            if (templateBrowser != null)
                return templateBrowser;

            // Throws KeyNotFoundException for a type that is neither in the table nor a template
            // browser item.
            return knownTypes[model.GetType()](model, view, info);
        }

      

        /// <summary>
        /// Check if a known concrete type or any of its known bases exists in the list of viewmodels defined in the ViewModelFactoryExtension implementation. This is used for ViewModel resolution strategy with respect to inheritance.
        /// </summary>
        /// <param name="modelObjType"></param>
        /// <returns>True if contains a known type or bases supported in this factory</returns>
        public override bool HasKnownBase(Type modelObjType)
        {
            return false;
        }

        /// <summary>
        /// Check if a known concrete type exists in the list of viewmodels defined in the ViewModelFactoryExtension implementation.
        /// </summary>
        /// <param name="modelObjType"></param>
        /// <returns>True if contains the known type</returns>
        public override bool IsSupported(Type modelObjType)
        {
            // Must agree with CreateViewModel: anything reported here must resolve either from the
            // table or from the template browser helper.
            return knownTypes.ContainsKey(modelObjType) || modelObjType == typeof(Templatization.Root) || modelObjType == typeof(Templatization.Folder) || modelObjType == typeof(Templatization.Reference) || modelObjType.IsSubclassOf(typeof(BaseTemplate));
        }

        #region Create View Model
        /// <summary>
        /// Returns null unless the owner is a FolderViewModel, which lets the caller fall back to
        /// the ordinary folder view model.
        /// </summary>
        private static object CreateFolderPropertiesViewModel(IExtraConstructionStateInfo stateInfo)
        {
            ViewModelExtraConstructionStateInfo info = stateInfo as ViewModelExtraConstructionStateInfo;
            if (info != null)
            {
                FolderViewModel owner = info.Owner as FolderViewModel;
                if (owner != null)
                {
                    return Helper.CommonHelper.OpenTopologyFolderPropertiesWorkspace(owner);
                }
            }
            return null;
        }
        #endregion
    }
}
