/*
 * Holds two fixed English label strings as constants, embedded into callers at build time.
 */
namespace Braveno.Helper
{
    public static class ResourceStrings
    {
        public const string SeasonAndEpisodeString = "Season and episode";
        public const string EpisodesString = "Episodes";
    }
}
