/*
 * Maps VJC project model objects to the view models that display them, keyed by each model's exact
 * runtime type. CreateViewModel first checks two UI contexts. A ContainersGrid context turns a
 * VjcProject or Cluster into a details view model chosen by the owner's type, and a Properties
 * context returns a property view model built from the owner. Anything else is built by the
 * knownTypes entry for the model's type, with the owner from the construction state info passed as
 * parent. IsSupported answers from the same key set, and HasKnownBase reports no base-type
 * matches.
 */
using System;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
using JaldeMex.ProcessExpert.ProjectWorkArea.Model;
using JaldeMex.ProcessExpert.Vjc.Project;
using JaldeMex.ProcessExpert.Vjc.Client.Resources;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.FileManagement.ViewModels;
using JaldeMex.ProcessExpert.ProjectWorkArea.Interfaces;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Vjc.Client.Source.Helpers;

namespace JaldeMex.ProcessExpert.Vjc.Client
{
    /// <summary>
    /// <see cref="ViewModelFactory{TModel}" /> extension for VJC Client.
    /// </summary>
    public class VjcViewModelFactoryExtension : DisposableViewModelFactoryExtension
    {
        #region Fields (1)

        /// <summary>
        /// Each entry casts model and info.Owner to the types its view model needs, so a mismatched
        /// owner throws InvalidCastException when the entry runs. Keys are exact types: IoDevice,
        /// CicodeIoDevice and DiskIoDevice are listed one by one even though all three build an
        /// IoDeviceViewModel. Icon keys are set in object initializers after construction.
        /// </summary>
        private readonly Dictionary<Type, GetViewModel> knownTypes =
            new Dictionary<Type, GetViewModel>
        {
            {
                typeof(VjcProject),
                (model, view, context, info) =>
                    new VjcProjectViewModel((VjcProject) model, (ITreeListViewItemViewModel) info.Owner, view)
            },
            {
                typeof(Cluster),
                (model, view, context, info) =>
                    new ClusterViewModel((Cluster) model, (ITreeListViewItemViewModel) info.Owner, view)
            },
            {
                typeof(ReportServer),
                (model, view, context, info) =>
                    new ReportServerViewModel((ReportServer) model, (ProjectTreeItemViewModel) info.Owner, view)
                    {
                        IconBrushKey = "BR_SE_Honeysuckle_orange",
                        IconResourceKey = "Vjc_Report"
                    }
            },
            {
                typeof(TrendServer),
                (model, view, context, info) =>
                    new TrendServerViewModel((TrendServer) model, (ProjectTreeItemViewModel) info.Owner, view)
                    {
                        IconBrushKey = "BR_SE_Honeysuckle_orange",
                        IconResourceKey = "Vjc_Trend"
                    }
            },
            {
                typeof(AlarmServer),
                (model, view, context, info) =>
                    new AlarmServerViewModel((AlarmServer) model, (ProjectTreeItemViewModel) info.Owner, view)
                    {
                        IconBrushKey = "BR_SE_Honeysuckle_orange",
                        IconResourceKey = "Vjc_Alarm"
                    }
            },
            {
                typeof(Project.Client),
                (model, view, context, info) =>
                    new ClientViewModel((Project.Client) model, (ProjectTreeItemViewModel) info.Owner, view)
                    {
                        IconBrushKey = "BR_SE_Honeysuckle_orange",
                        IconResourceKey = "Vjc_Report"
                    }
            },
            {
                typeof(IoServer),
                (model, view, context, info) =>
                    new IoServerViewModel((IoServer) model, (ITreeListViewItemViewModel) info.Owner, view)
            },
            {
                typeof(CommunicationBoard),
                (model, view, context, info) =>
                    new BoardViewModel((CommunicationBoard) model, (ITreeListViewItemViewModel) info.Owner, view)
            },
            {
                typeof(CommunicationPort),
                (model, view, context, info) =>
                    new PortViewModel((CommunicationPort) model, (ProjectTreeItemViewModel) info.Owner, view)
                    {
                        IconBrushKey = "BR_SE_Honeysuckle_orange",
                        IconResourceKey = "Vjc_Port"
                    }
            },
            {
                typeof(IoDevice),
                (model, view, context, info) =>
                    new IoDeviceViewModel((IoDevice) model, (ProjectTreeItemViewModel) info.Owner, view)
                    {
                        IconBrushKey = "BR_SE_Honeysuckle_orange",
                        IconResourceKey = "Vjc_IODevice"
                    }
            },
            {
                typeof(CicodeIoDevice),
                (model, view, context, info) =>
                    new IoDeviceViewModel((IoDevice) model, (ProjectTreeItemViewModel) info.Owner, view)
                    {
                        IconBrushKey = "BR_SE_Honeysuckle_orange",
                        IconResourceKey = "Vjc_IODevice"
                    }
            },
            {
                typeof(DiskIoDevice),
                (model, view, context, info) =>
                    new IoDeviceViewModel((IoDevice) model, (ProjectTreeItemViewModel) info.Owner, view)
                    {
                        IconBrushKey = "BR_SE_Honeysuckle_orange",
                        IconResourceKey = "Vjc_IODevice"
                    }
            },
            {
                typeof(TagContainer),
                (model, view, context, info) =>
                    new TagContainerViewModel((TagContainer) model, (ProjectTreeItemViewModel) info.Owner, view)
            },
            {
                typeof(Page),
                (model, view, context, info) =>
                    new PageViewModel((Page) model, (ProjectTreeItemViewModel) info.Owner, view)
            },
			{
				typeof(DataProjectFacet),
				(model, view, context, info) =>
					new VjcProjectFacetViewModel((ProjectFacet) model, view, info.Owner)
			},
            {
				typeof(GenieProjectFacet),
				(model, view, context, info) =>
					new VjcProjectFacetViewModel((ProjectFacet) model, view, info.Owner)
			}
        };
        #endregion Fields

        #region Methods (3)

        // Public Methods (3) 

        /// <summary>
        /// Creates the view model.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="view">The view.</param>
        /// <param name="uicontext">The UI context.</param>
        /// <param name="stateInfo">The state information.</param>
        /// <returns>
        /// A view model for <paramref name="model"/>.
        /// </returns>
        public override object CreateViewModel(object model, IViewFrame view, object uicontext,
                                               IExtraConstructionStateInfo stateInfo)
        {
            // The as operator gives null for any other context type, and a null context skips the
            // grid branch.
            var explorerUIContext = uicontext as ContainerGridContext;

            // This is a direct cast, so a state info of another type throws here, before any
            // branch runs.
            var vmStateInfo = (ViewModelExtraConstructionStateInfo) stateInfo;

            // Both conditions must hold. A ContainersGrid context whose model or owner matches no
            // case below falls through to the later checks.
            if (explorerUIContext != null && explorerUIContext.UIContext == "ContainersGrid")
            {
                // A VjcProject under a VjcContainersViewModel becomes a pages details view. Under
                // any other owner it reaches knownTypes and becomes a VjcProjectViewModel.
                if (model is VjcProject && vmStateInfo.Owner is VjcContainersViewModel)
                {
                    return new PagesDetailsViewModel((VjcProject) model, explorerUIContext.Parent, view);
                }
                else if (model is Cluster cluster)
                {
                    // Example: a Cluster in the grid with a TagsViewModel owner gives
                    // TagsContainerDetailsViewModel, and with an EventsViewModel owner it gives
                    // EventContainerDetailsViewModel. With neither owner it falls through to a
                    // ClusterViewModel from knownTypes.
                    if (vmStateInfo.Owner is TagsViewModel)
                    {
                        // The owner is cast to ProjectItemViewModel here but to
                        // ProjectTreeItemViewModel in the events case.
                        return new TagsContainerDetailsViewModel(cluster, (ProjectItemViewModel) vmStateInfo.Owner, view);
                    }
                    else if (vmStateInfo.Owner is EventsViewModel)
                    {
                        return new EventContainerDetailsViewModel(cluster, (ProjectTreeItemViewModel) vmStateInfo.Owner, view);
                    }
                }
            }

            // The comparison goes through ToString, so the context may be the string Properties or
            // any object whose ToString returns it. This check runs for every model type,
            // including types absent from knownTypes.
            if (uicontext != null && uicontext.ToString() == "Properties")
            {
                if (model is CommunicationBoard)
                {
                    // The model only selects the class; these properties view models are built
                    // from the owner alone.
                    return new BoardPropertiesViewModel(vmStateInfo.Owner);
                }
                else if (model is IoServer)
                {
                    return new IoServerPropertiesViewModel(vmStateInfo.Owner);
                }

                // Every other model under the Properties context gets the generic
                // PropertiesViewModel, created with true as its second argument.
                return new PropertiesViewModel(vmStateInfo.Owner, true);
            }
				
            // The Dictionary indexer throws KeyNotFoundException when the exact type is not a key,
            // so a subclass of a listed type is not matched.
            var getExtender = knownTypes[model.GetType()];

            // The state info is passed on as ViewModelExtraConstructionStateInfo because the
            // entries read its Owner.
            return getExtender(model, view, uicontext, vmStateInfo);
        }

        /// <summary>
        /// Determines whether the specified model object type has known base.
        /// </summary>
        /// <param name="modelObjType">Type of the model object.</param>
        /// <returns>
        /// Boolean value indicates whether known base type found or not.
        /// </returns>
        public override bool HasKnownBase(Type modelObjType)
        {
            // Answers false for every type, so support rests only on the exact types listed in
            // knownTypes.
            return false;
        }

        /// <summary>
        /// Determines whether the specified model object type is supported.
        /// </summary>
        /// <param name="modelObjType">Type of the model object.</param>
        /// <returns>
        /// Boolean value indicates whether type supported or not.
        /// </returns>
        public override bool IsSupported(Type modelObjType)
        {
            // Uses the same exact-type keys as the lookup in CreateViewModel, so a type accepted
            // here has a builder there. The Properties branch can still answer for types not
            // listed.
            return knownTypes.ContainsKey(modelObjType);
        }
        #endregion Methods
    }
}
