// Namespaces of the shared base library that the work areas name in using directives without using
// any of their types; each holds a marker so that the using directives resolve.

namespace JaldeMex.ProcessExpert.BaseLib.Entities
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.BaseLib.Contract
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.BaseLib.Data
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.BaseLib.Contract.BusinessRepository
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.BaseLib.Client
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.BaseLib.ServiceLocation
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.BaseLib.Model.Visitor
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.BaseLib.Model
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.BaseLib.Meta
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.BaseLib.Library
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.BaseLib.Enums
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.BaseLib.Context
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.BaseLib.Commands
{
    internal static class NamespaceMarker
    {
    }
}
