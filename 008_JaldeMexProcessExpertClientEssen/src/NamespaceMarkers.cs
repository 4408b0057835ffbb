// Namespaces the client code names in using directives without using any of their types yet;
// each holds a marker so that the using directives resolve.

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Navigation
{
    /// <summary>
    /// Static and empty, the class cannot be instantiated and carries nothing. The using directives
    /// need only that some type sits in this namespace, so when a real type is later added here the
    /// marker becomes redundant and can be removed.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.PresentationElements
{
    /// <summary>
    /// Every marker has the same simple name. A file that imports two of these namespaces and
    /// writes NamespaceMarker unqualified gets an ambiguity error, so if a marker is ever named,
    /// name it by its full namespace.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Projects
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Services
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.ToolSlots
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.ViewModelInterfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.ViewModels
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.HelperClass
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.Services
{
    /// <summary>
    /// Using directives match namespace names exactly and case-sensitively, so a spelling
    /// difference between a directive and the namespace here makes the directive fail to compile
    /// rather than resolve to this marker.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.EnvTasks
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.EnvTasks.ViewModels
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.ClientNotification
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.CommandAPI
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.ExtensibilityFramework
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels.ViewContext
{
    /// <summary>
    /// Only the deepest namespace a directive names needs a type. The markers are placed at the
    /// exact paths the directives spell out, however long those paths are.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Browser.VirtualCollection
{
    internal static class NamespaceMarker
    {
    }
}


namespace JaldeMex.ProcessExpert.Core.Services
{
    /// <summary>
    /// From here on the markers sit outside the ClientEssentials tree, in Core and other areas that
    /// the client code also imports.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Core.FileManagement
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Core.CoreModelService
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationUtils.Binding
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Projects.ViewModels
{
    /// <summary>
    /// Projects above and Projects.ViewModels here each get their own marker, because importing a
    /// namespace does not import the namespaces nested under it.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.PresentationElements.Shell
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Core.CoreModelService.Model
{
    /// <summary>
    /// The same rule applies here: Core.CoreModelService and this Model namespace under it are
    /// separate namespaces for a using directive, so each needs a type of its own.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.CommonControls.Notifications
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationUtils.Binding.ObjectBinder
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.CommandAPI.ManageOfflineSecurityPassword.Command
{
    /// <summary>
    /// Parent namespaces such as CommandAPI carry their own marker; this one covers only the
    /// deepest command namespace that a directive names.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.DataContract.Library
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.UtilitiesEssentials.Collections
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.DomainObject
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.Workbench.Tooling
{
    /// <summary>
    /// This namespace lies outside the ProcessExpert tree but is handled the same way. Its
    /// directive compiles only while some type declares the namespace.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Data.LibraryModel
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Data.Runtime.ContainerRoot
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.GraphExplorerControl
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.GraphExplorerControl.Core.DefaultVVMBinder
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.Foundation.Diagnostics
{
    /// <summary>
    /// Because the marker is internal, it is invisible to other assemblies and adds nothing to this
    /// assembly's public surface.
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

namespace JaldeMex.ProcessExpert.ClientEssentials.DataFramework.Entity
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

namespace JaldeMex.ProcessExpert.ClientEssentials.Configuration
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Queries
{
    internal static class NamespaceMarker
    {
    }
}
