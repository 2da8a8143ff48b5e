// Stand-in (see the project file): namespaces of the vendor library that app files import while using none of
// their types here. Each holds one internal marker so that the using directives resolve; no API is added.

namespace Microsoft.Xaml.Behaviors.Core
{
    internal static class NamespaceMarker
    {
    }
}
