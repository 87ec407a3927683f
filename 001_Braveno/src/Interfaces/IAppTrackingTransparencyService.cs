/*
 * Declares a status check that returns a Xamarin.Essentials PermissionStatus, and a request whose
 * result arrives through a callback rather than through the task.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Braveno.Interfaces
{
    public interface IAppTrackingTransparencyService
    {
        Task<PermissionStatus> CheckStatusAsync();
        Task RequestAsync(Action<PermissionStatus> completion);
    }
}
