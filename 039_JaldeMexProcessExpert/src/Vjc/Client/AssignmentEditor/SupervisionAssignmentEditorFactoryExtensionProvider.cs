/*
 * Declares two extension providers for the assignment editor. One exposes the view-model factory
 * defined below, and the other supplies a XAML resource dictionary from this assembly. The factory
 * maps each supported model type to the constructor of the view model that shows it. A VjcProject
 * shown in the assignment containers grid is a special case: it gets the pane view model itself.
 * TagParentContext is the context object that passes a Cluster to tag container view models.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
using JaldeMex.ProcessExpert.Vjc.Project;
using JaldeMex.ProcessExpert.ClientEssentials.Utilities;
using JaldeMex.ProcessExpert.ProjectWorkArea.Model;
using ProjectFacet = JaldeMex.ProcessExpert.Project.ProjectFacet;

namespace JaldeMex.ProcessExpert.Vjc.Client.AssignmentEditor
{
    /// <summary>
    /// Passed as the construction context; the TagContainer entry below casts the context to this
    /// type, and EventsViewModel reads its Cluster.
    /// </summary>
    public class TagParentContext
    {
        public Cluster Cluster
        {
            get; set;
        }
    }

    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "file will be initialized using MEF")]
    [ClientExtensionProvider("SupervisionAssignmentEditorFactoryExtensionProvider", "Projects", typeof(AssignmentEditorViewModel))]
    internal class AssignmentEditorFactoryExtensionProvider : ViewModelExtensionProvider<AssignmentEditorViewModelFactoryExtension>
    {
    }

    [ClientExtensionProvider("SupervisionAssignmentEditorResourceProvider", "Projects", typeof(AssignmentEditorViewModel))]
    public class AssignmentEditorResourceProvider : IExtensionProvider
    {
        public IClientExtension GetExtensionInstance()
        {
           // The path is relative to this assembly, so the dictionary has to be built into the
           // same assembly as this provider.
           return new DefaultResourceProvider(this.GetType().Assembly
              , new string[] { @"Source\Themes\Geometry.xaml" });
        }
    }

    public class AssignmentEditorViewModelFactoryExtension : DisposableViewModelFactoryExtension
    {
        /// <summary>
        /// Each entry casts the model to its key type and info.Owner to the owner type its view
        /// model needs. Only the TagContainer entry uses the context. DataProjectFacet and
        /// GenieProjectFacet share VjcProjectFacetViewModel, both cast to ProjectFacet.
        /// </summary>
        private readonly Dictionary<Type, GetViewModel> knownTypes = new Dictionary<Type, GetViewModel>
                    {
                        {
                            typeof (Page), (model, view, context, info) => new PageContainerViewModel((Page)model, (SupervisionContainersPaneViewModel)info.Owner,  view)
                        },
                        {
                            typeof (TagContainer), (model, view, context, info) => new TagContainerViewModel((TagContainer)model, (SupervisionContainersPaneViewModel)info.Owner, (TagParentContext)context, view)
                        },
                        {
                            typeof (VjcProject), (model, view, context, info) => new ProjectContainerViewModel((VjcProject)model, (SupervisionContainersPaneViewModel)info.Owner, view)
                        },
                        {
                            typeof (IoServer), (model, view, context, info) => new IoServerViewModel((IoServer)model, (ITreeListViewItemViewModel)info.Owner, view)
                        },
                        {
                            typeof (DataProjectFacet), (model, view, context, info) => new VjcProjectFacetViewModel((ProjectFacet)model, view, info.Owner)
                        },
                        {
                            typeof (GenieProjectFacet), (model, view, context, info) => new VjcProjectFacetViewModel((ProjectFacet)model, view, info.Owner)
                        },
                        {
                            typeof (CommunicationBoard), (model, view, context, info) => new BoardViewModel((CommunicationBoard)model, (ITreeListViewItemViewModel)info.Owner, view)
                        }
                    };

        public override object CreateViewModel(object model, IViewFrame view, object uicontext, IExtraConstructionStateInfo stateInfo)
        {
            VjcProject projectModel = model as VjcProject;
            ContainerGridContext context = uicontext as ContainerGridContext;
            // A direct cast, so a state info of any other type throws here and not later.
            var stateInfoVms = (ViewModelExtraConstructionStateInfo) stateInfo;

            // Checked before the table lookup, so a VjcProject yields the pane view model inside
            // the "AssignmentContainersGrid" context and ProjectContainerViewModel anywhere else.
            if(context != null && projectModel!=null && context.UIContext=="AssignmentContainersGrid")
            {
                return new SupervisionContainersPaneViewModel(projectModel, view);
            }
            // The lookup uses the exact runtime type, so a subclass of a listed type is not found
            // and the dictionary indexer throws KeyNotFoundException; IsSupported reports exactly
            // the listed keys.
            return
                knownTypes[model.GetType()].Invoke(model, view, uicontext, stateInfoVms);
        }

        /// <summary>
        /// Returning false means base-type matching is never offered, which fits the exact-type
        /// lookup in CreateViewModel.
        /// </summary>
        public override bool HasKnownBase(Type modelObjType)
        {
            return false;
        }

        public override bool IsSupported(Type modelObjType)
        {
            return this.knownTypes.ContainsKey(modelObjType);
        }
    }
}
