// Namespaces the client code names in using directives without using any of their types yet;
// each holds a marker so that the using directives resolve.
namespace JaldeMex.ProcessExpert.Utilities.CodeContract
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Utilities.Comparers
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Utilities.ExceptionHandling
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Utilities.Extensions.CollectionExtensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Utilities.Internal
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Utilities.PropertyNotificationCommon
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Utilities.WPF.UIControlHelpers.UIContext
{
    internal static class NamespaceMarker
    {
    }
}


namespace JaldeMex.ProcessExpert.Utilities.AsyncJobProcessor
{
    internal static class NamespaceMarker
    {
    }
}
