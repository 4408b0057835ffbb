// Namespaces of this work area that its files import without using a type of them; each holds a
// marker so that the using directives resolve.

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Command
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TopologyWorkArea.IServices.PredefinedClasses
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TopologyWorkArea.InstanceEditor.EthernetIPDevice
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TopologyWorkArea.InstanceEditor.Modbus
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TopologyWorkArea.InstanceEditor.TopologyComExtGateway
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Pe
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Repository
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TopologyWorkArea.UIFramework.Configuration
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TopologyWorkArea.UIFramework.Controls
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TopologyWorkArea.UIFramework.ObjectChangeObserver
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TopologyWorkArea.ViewModels
{
    internal static class NamespaceMarker
    {
    }
}
