// Stands in for FFImageLoading.Transformations, a namespace that the app imports and uses nothing from.
namespace FFImageLoading.Transformations
{
    static class NamespaceMarker { }
}
