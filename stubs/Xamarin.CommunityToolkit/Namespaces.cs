// Stands in for Xamarin.CommunityToolkit namespaces that the app imports and uses nothing from.
namespace Xamarin.CommunityToolkit.Extensions
{
    static class NamespaceMarker { }
}

namespace Xamarin.CommunityToolkit.UI.Views
{
    static class NamespaceMarker { }
}

namespace Xamarin.CommunityToolkit.UI.Views.Options
{
    static class NamespaceMarker { }
}
