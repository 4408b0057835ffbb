// Namespaces of this work area that its files import without using a type of them; each holds a
// marker so that the using directives resolve.

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Command
{
    /// <summary>
    /// Needs no members: a using directive only requires that its namespace hold at least one type
    /// the compiler can see, and without this class every file importing Command fails to compile.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TopologyWorkArea.IServices.PredefinedClasses
{
    /// <summary>
    /// Static, so it can't be instantiated, inherited or used as the type of a variable; importing
    /// PredefinedClasses adds only the name NamespaceMarker to a file.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TopologyWorkArea.InstanceEditor.EthernetIPDevice
{
    /// <summary>
    /// Internal, so other assemblies don't see it, and an internal marker of the same full name in
    /// another assembly does not clash with this one.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TopologyWorkArea.InstanceEditor.Modbus
{
    /// <summary>
    /// Many imported namespaces each hold a NamespaceMarker, so a file importing two of them can't
    /// use that simple name: the compiler reports it as ambiguous.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TopologyWorkArea.InstanceEditor.TopologyComExtGateway
{
    /// <summary>
    /// Nothing of it runs: it has no static constructor, fields or methods.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Pe
{
    /// <summary>
    /// A second type named NamespaceMarker declared in Pe within this assembly is a duplicate
    /// definition and stops the build.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Repository
{
    /// <summary>
    /// Code declared inside Repository that writes NamespaceMarker gets this class before any
    /// imported one, because the enclosing namespace's own types are looked up first.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TopologyWorkArea.UIFramework.Configuration
{
    /// <summary>
    /// Once another type in Configuration is visible to every file that imports it, this marker
    /// adds nothing and can go; until then, removing it breaks those files.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TopologyWorkArea.UIFramework.Controls
{
    /// <summary>
    /// A static class can't be a type argument or a base class, so no code can come to depend on
    /// this one beyond its name.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TopologyWorkArea.UIFramework.ObjectChangeObserver
{
    /// <summary>
    /// It is still a real type in this assembly's metadata, so reflection over the assembly's types
    /// lists it with the others.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TopologyWorkArea.ViewModels
{
    /// <summary>
    /// A using for ViewModels brings in only the types placed directly in that namespace, not those
    /// of namespaces nested below it.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.Building
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.BaseLib.SysML
{
    /// <summary>
    /// The marker sits in BaseLib.SysML itself; a type in a parent namespace such as BaseLib would
    /// not make a using for SysML resolve.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.CommonDragDropServices
{
    /// <summary>
    /// Each marker has its own namespace block, so deleting one block leaves the other namespaces
    /// and their imports untouched.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.Contract
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.Converters
{
    /// <summary>
    /// Being internal, it stays out of reflection limited to public types, such as
    /// Assembly.GetExportedTypes.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.DataFramework
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.Notification
{
    /// <summary>
    /// Without it, every file importing Notification stops compiling unless some other type of that
    /// namespace is visible to it.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.BaseWindow
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Commands
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.DataContextNavigation
{
    /// <summary>
    /// With no members there is no behaviour to keep; only its name and namespace matter.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Events
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.ExceptionService
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Exceptions
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Interfaces
{
    /// <summary>
    /// Explorer.Interfaces is a namespace of its own below Explorer and needs its own type for a
    /// using of it to resolve.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Queries
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Export
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.InstantiatedNotification
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.LayoutManagement
{
    /// <summary>
    /// Since static classes can't be type arguments, no generic code can take the marker in.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBoxDialog
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Notifications.SessionEvents
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.ObjectBuilding
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Query
{
    /// <summary>
    /// Query and QueryHelpers are unrelated namespaces despite the shared start of their names, so
    /// each needs its own marker.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.QueryHelpers
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.ReferenceGridFramework
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.ResourceAccessor
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.SchedulingExtension
{
    /// <summary>
    /// A file importing SchedulingExtension alongside any other marked namespace can't write
    /// NamespaceMarker unqualified; the fully qualified name still works.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.SnapshotHelpers
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Tooltips
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.TypeFiltering
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.UIContainer
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Validation
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.CommandJournal
{
    /// <summary>
    /// Assembly.GetTypes on this assembly returns this marker along with all the others.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Communication
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Core.Commands.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Csv
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Data.Business
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Data.DataBroker
{
    /// <summary>
    /// Removing this block breaks only files that import DataBroker, and only while no other type
    /// of that namespace is visible to them.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Data.Locama
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Data.ServiceFramework
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.DataType
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.DataTypeClientUtils
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Design
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.BaseData
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.Operators
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.TemplateTypes
{
    /// <summary>
    /// Declared static, the class has no instance constructor and can't be a base class, so its
    /// empty body is all there is.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationUtils.Extensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationUtils.TransactionManagement
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Globalization
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Hardware
{
    /// <summary>
    /// With no static constructor or fields there is no type initializer, so nothing here ever
    /// executes.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ModelConverters
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.PeSystems
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Presentation
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Proxy
{
    /// <summary>
    /// Code inside Proxy that writes NamespaceMarker gets this class, ahead of the markers of
    /// imported namespaces.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ReferencedServices
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Repository.BL
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.RepositoryWorkArea
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Helper
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Interfaces
{
    /// <summary>
    /// Not the same namespace as the UIFramework Explorer.Interfaces above; each full namespace
    /// name needs a marker of its own.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Templatization.Contract
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Topology.Customizing
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Topology.DataContracts
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Topology.Locama
{
    /// <summary>
    /// Data.Locama above is another namespace; this marker serves only usings of Topology.Locama.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Topology.Proxies
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Topology.Transient.Topology
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Topology.UIContracts
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Command.Command
{
    /// <summary>
    /// Command.Command is separate from the outer Command namespace: the outer marker does not make
    /// a using for this inner one resolve, so it needs its own.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Utilities.Cloning
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Utilities.Collections
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Utilities.Directory
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Utilities.ExtensionMethods
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Utilities.FaultHandling
{
    /// <summary>
    /// An ordinary type in FaultHandling, here or in a referenced assembly, would make this marker
    /// unneeded; a second NamespaceMarker in it within this assembly would stop the build.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Utilities.Import
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Utilities.Logging
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Utilities.RandomEntityId
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Utilities.Reflection
{
    /// <summary>
    /// Being internal, it is left out of Assembly.GetExportedTypes, which lists public types only.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Utilities.Serialization
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.WorkAreaBundles
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.Building.Common.Contract.DM
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.Contract.Authentication
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.DataFramework.Entity
{
    /// <summary>
    /// DataFramework has its own marker, but Entity below it still needs one, since a parent's type
    /// does not make a child namespace exist.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.UIContainer.Client
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Validation.ValidationProperty
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Communication.Contract.BL
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Communication.Contract.Business.OFS
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Communication.Modbus
{
    /// <summary>
    /// Separate from the Modbus namespace of the instance editors; a using for either resolves only
    /// through its own marker.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Data.Business.AddressManagement
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Data.Business.DomainSpecificApplications
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Data.ServiceFramework.Templatization
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.DataType.BL.Repositories
{
    /// <summary>
    /// Static, internal and empty, the shape every marker here keeps: it serves its namespace
    /// without adding anything callable.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Design.Bindings.DataStructures
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Design.Bindings.Exceptions
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Design.Bindings.Services
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.BaseData.Queries
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.PeSystems.Contract.BL.Repositories
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.PeSystems.Contract.Business.Models
{
    /// <summary>
    /// Whether or not a file imports Models, this type adds nothing to the compiled program but its
    /// metadata entry.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Presentation.PropertyBroker
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ReferencedServices.Topology.Contract.Entities
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Resources
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Templatization.Contract.WorkArea
{
    /// <summary>
    /// Templatization.Contract has its own marker; this nested WorkArea namespace needs a separate
    /// one for its using directives.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Topology.UIContracts.Explorer
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.WorkAreaBundles.InstantiationWorkArea.InstantiationProject.Explorer
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.WorkAreaBundles.SystemsWorkArea.SystemsProject.Explorer
{
    /// <summary>
    /// Last marker of this work area; a namespace newly imported without a type of its own gets a
    /// block like this one, with the class internal, static and empty.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
