/*
 * Declares two synchronous getters that return the version number and the build number as strings.
 */
namespace Braveno.Interfaces
{
    public interface IAppVersionAndBuild
    {
        string GetVersionNumber();
        string GetBuildNumber();
    }
}
