/*
 * Holds one compile-time string constant; callers embed its value when they are built.
 */
namespace Braveno.Helper
{
    public static class Icons
    {
        public const string CloseIcon = "\u2715";
    }
}
