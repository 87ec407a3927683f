using Braveno.Helper;

namespace Braveno.Constants
{
    /// <summary>
    /// Preference keys. notificationPage and FriendPageActiveChat name the tab the rebuilt tab bar
    /// shows (1 home, 3 friends), the same key the tab bar reads.
    /// </summary>
    public static class bravenoKeys
    {
        public static string notificationPage => AppResource.FromPageText;
    }

    public static class ApiConstants
    {
        public static string FriendPageActiveChat => AppResource.FromPageText;
    }
}
