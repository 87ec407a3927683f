// Stands in for SkiaSharp.Views.Forms, a namespace that the app imports and uses nothing from.
namespace SkiaSharp.Views.Forms
{
    static class NamespaceMarker { }
}
