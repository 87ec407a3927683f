// Stands in for Xamarin.CommunityToolkit.Helpers.XCT, whose Init only makes sure the toolkit's assembly is loaded.
namespace Xamarin.CommunityToolkit.Helpers
{
    public static class XCT
    {
        public static void Init()
        {
        }
    }
}
