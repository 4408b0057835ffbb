/*
 * Maps a model's exact runtime type to a lambda that builds its editor view model.
 * LogicalEthernetNetwork, NetworkInterfaceCard and OfsService become InstanceViewModel,
 * ModbusTcpDevice and EthernetIpDevice become FrameViewModel, and InstanceParameter and
 * InterfaceLink get parameter and link view models. IsSupported and CreateViewModel read the same
 * table, and HasKnownBase returns false, so derived types are not matched.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.TopologyWorkArea.Explorer;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.InstanceEditor
{
    public class ViewModelFactoryExtension : DisposableViewModelFactoryExtension
    {
        public override object CreateViewModel(object model, IViewFrame view, object uicontext, IExtraConstructionStateInfo stateInfo)
        {
            // The dictionary indexer throws KeyNotFoundException for an unregistered type, and
            // IsSupported reports whether this lookup will succeed. The lambdas cast stateInfo, so
            // parameter and instance entries need a ViewModelExtraConstructionStateInfo and link
            // entries a LinkViewModelExtraStateInfo.
            return this.knownTypes[model.GetType()].Invoke(model, view, stateInfo);
        }

        public override bool HasKnownBase(Type modelObjType)
        {
            return false;
        }

        public override bool IsSupported(Type modelObjType)
        {
            return this.knownTypes.ContainsKey(modelObjType);
        }

        /// <summary>
        /// Owner is cast with as, so a missing owner or one that is not a BaseItemViewModel yields
        /// a null parent rather than an error. The device entries ignore both view and state info.
        /// </summary>
        private readonly Dictionary<Type, Explorer.ViewModelFactoryExtension.GetViewModel> knownTypes = new Dictionary<Type, Explorer.ViewModelFactoryExtension.GetViewModel>{
            {
                typeof (LogicalEthernetNetwork),
                (model, view, info) =>
                new InstanceViewModel((LogicalEthernetNetwork) model, ((ViewModelExtraConstructionStateInfo) info).Owner as BaseItemViewModel, view)
            },
            {typeof (ModbusTcpDevice), (model, view, info) => new FrameViewModel( (ModbusTcpDevice) model )},
            {typeof(EthernetIpDevice), (model, view, info) => new FrameViewModel( (EthernetIpDevice) model ) },
            {
                typeof (Instantiation.InstanceParameter),
                (model, view, info) =>
                new ParameterViewModel((Instantiation.InstanceParameter) model, ((ViewModelExtraConstructionStateInfo) info).Owner as BaseItemViewModel, view)
            },
            {
                typeof (Instantiation.InterfaceLink),
                (model, view, info) =>
                new LinkViewModel((Instantiation.InterfaceLink) model, ((LinkViewModelExtraStateInfo) info).SourceInstance, view)
            },
            {
                typeof (NetworkInterfaceCard),
                (model, view, info) =>
                new InstanceViewModel((NetworkInterfaceCard) model, ((ViewModelExtraConstructionStateInfo) info).Owner as BaseItemViewModel, view)
            },
            {
                typeof (OfsService),
                (model, view, info) =>
                new InstanceViewModel((OfsService) model, ((ViewModelExtraConstructionStateInfo) info).Owner as BaseItemViewModel, view)
            }
        };

        public delegate object GetViewModel(object model, IViewFrame view, ViewModelExtraConstructionStateInfo stateInfo);
    }
}
