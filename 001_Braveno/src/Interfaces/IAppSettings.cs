/*
 * Declares one awaitable operation that opens the app's settings, with the behavior left to
 * implementers.
 */
using System.Threading.Tasks;

namespace Braveno.Interfaces
{
    public interface IAppSettings
    {
        Task OpenAppSettingsAsync();
    }
}
