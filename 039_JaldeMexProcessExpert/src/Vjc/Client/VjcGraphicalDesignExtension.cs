/*
 * Supplies graphic designs for the project tree's model types and registers the client extension
 * providers that expose them and the file-management view models. Each model type maps to a design
 * whose resource key and name are the same string, and several types share one key.
 * CanProvideGraphicDesign should be checked before GetGraphicDesign, because lookup is by exact
 * type and GetGraphicDesign has no fallback. Resources loads the Geometry.xaml theme dictionary
 * for this assembly.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Vjc.Project;

namespace JaldeMex.ProcessExpert.Vjc.Client
{
    public class VjcGraphicalDesignExtension : IGraphicDesignFactoryExtension, IResourceProvider, IClientExtension
    {
        /// <summary>
        /// Filled once in the constructor and only read afterwards; the keys are exact model types.
        /// </summary>
        private readonly Dictionary<Type , GraphicDesign> graphicDesigns;

        /// <summary>
        /// Builds a design with T as both type arguments and the given resource key. Name is set
        /// separately and, in this class, always equals the key.
        /// </summary>
        private static GraphicDesign GetDesign<T>(string key, string name) where T : class
        {
            return new GraphicDesign(typeof(T), typeof(T), key)
            {
                Name = name
            };
        }

        public VjcGraphicalDesignExtension()
        {
            // Shared keys are as follows. ProjectDomainRoot and VjcProject use the project design,
            // and Pages and Page use the pages design. Tags, TagContainer, ClientEvents and
            // ServerEvents use the tags design, and ReportServer and Project.Client use the report
            // design. IoDevice, IoDevices, CicodeIoDevice and DiskIoDevice use the IO device
            // design. A new type needs its own entry here, because derived types are not matched.
            graphicDesigns = new Dictionary<Type , GraphicDesign>
            {
                {typeof(ProjectDomainRoot) , GetDesign<ProjectDomainRoot>("VwsVjcProjectDesign" , "VwsVjcProjectDesign")},
                {typeof(VjcProject) , GetDesign<VjcProject>("VwsVjcProjectDesign" , "VwsVjcProjectDesign")},
                {typeof (Pages), GetDesign<Pages>("VwsVjcPagesDesign", "VwsVjcPagesDesign")},
                {typeof (Page), GetDesign<Page>("VwsVjcPagesDesign", "VwsVjcPagesDesign")},
                {typeof (Cluster), GetDesign<Cluster>("VwsVjcClusterDesign", "VwsVjcClusterDesign")},
                {typeof (Tags), GetDesign<Tags>("VwsVjcTagsDesign", "VwsVjcTagsDesign")},
                {typeof (TagContainer), GetDesign<TagContainer>("VwsVjcTagsDesign", "VwsVjcTagsDesign")},
                {typeof (VjcServices), GetDesign<VjcServices>("VwsVjcServicesDesign", "VwsVjcServicesDesign")},
                {typeof (VjcService), GetDesign<VjcService>("VwsVjcServicesDesign", "VwsVjcServicesDesign")},
                {typeof (AlarmServer), GetDesign<AlarmServer>("VwsVjcAlarmDesign", "VwsVjcAlarmDesign")},
                {typeof (CommunicationBoard), GetDesign<CommunicationBoard>("VwsVjcCommunicationBoardDesign", "VwsVjcCommunicationBoardDesign")},
                {typeof (Container), GetDesign<Container>("VwsVjcContainerDesign", "VwsVjcContainerDesign")},
                {typeof (CommunicationPort), GetDesign<CommunicationPort>("VwsVjcPortDesign", "VwsVjcPortDesign")},
                {typeof (TrendServer), GetDesign<TrendServer>("VwsVjcTrendDesign", "VwsVjcTrendDesign")},
                {typeof (ReportServer), GetDesign<ReportServer>("VwsVjcReportDesign", "VwsVjcReportDesign")},
                {typeof (Project.Client), GetDesign<Project.Client>("VwsVjcReportDesign", "VwsVjcReportDesign")},
                {typeof (IoServer), GetDesign<IoServer>("VwsVjcIOServerDesign", "VwsVjcIOServerDesign")},
                {typeof (IoDevice), GetDesign<IoDevice>("VwsVjcIODeviceDesign", "VwsVjcIODeviceDesign")},
                {typeof (IoDevices), GetDesign<IoDevices>("VwsVjcIODeviceDesign", "VwsVjcIODeviceDesign")},
                {typeof (ClientEvents), GetDesign<ClientEvents>("VwsVjcTagsDesign", "VwsVjcTagsDesign")},
                {typeof (ServerEvents), GetDesign<ServerEvents>("VwsVjcTagsDesign", "VwsVjcTagsDesign")},
                {typeof (CicodeIoDevice), GetDesign<CicodeIoDevice>("VwsVjcIODeviceDesign", "VwsVjcIODeviceDesign")},
                {typeof (DiskIoDevice), GetDesign<DiskIoDevice>("VwsVjcIODeviceDesign", "VwsVjcIODeviceDesign")}
            };
        }

        public bool CanProvideGraphicDesign(Type type , Object sender , params object[] args)
        {
            // This is an exact-type test, so a subclass of a listed type returns false.
            return graphicDesigns.ContainsKey(type);
        }

        public GraphicDesign GetGraphicDesign(Type type , Object sender , params object[] args)
        {
            // The indexer throws KeyNotFoundException for types that CanProvideGraphicDesign
            // rejects.
            return graphicDesigns[type];
        }

        public ResourceDictionary Resources()
        {
            // A new provider is created on every call, for this extension's assembly and the
            // Geometry.xaml theme path.
            var resource = new DefaultResourceProvider(GetType().Assembly , "Source\\Themes\\Geometry.xaml");
            return resource.Resources();
        }

        #region IClientExtension Implementation

        /// <summary>
        ///     Gets or sets the IMetaExtension Metadata.
        /// </summary>
        public IMetaExtension Metadata { get; set; }

        #endregion IClientExtension Implementation
    }

    /// <summary>
    ///     The extension provider for graphical design extensions
    /// </summary>
    [ClientExtensionProvider("VjcGraphicalDesignExtensionProvider" , "Projects" , typeof(GraphicDesign))]
    public class VjcGraphicalDesignExtensionProvider : GraphicDesignExtensionProvider<VjcGraphicalDesignExtension>
    {
    }

    /// <summary>
    /// Both view-model providers share one registration name and the
    /// FileManagementFactoryExtension. They differ only in the frame view model type they serve:
    /// include content here, user files below.
    /// </summary>
    [ClientExtensionProvider("VjcViewModelFactoryExtensionProvider", "Projects", typeof(IncludeContentFrameViewModel))]
    public class IncludeContentExtensionProvider : ViewModelExtensionProvider<FileManagementFactoryExtension>
    {
    }

    [ClientExtensionProvider("VjcViewModelFactoryExtensionProvider", "Projects", typeof(UserFilesFrameViewModel))]
    public class UserFilesFileManagementExtensionProvider : ViewModelExtensionProvider<FileManagementFactoryExtension>
    {
    }
}
