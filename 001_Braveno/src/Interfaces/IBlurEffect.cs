/*
 * Declares one asynchronous call that captures the screen and returns the capture as a byte array.
 */
using System.Threading.Tasks;

namespace Braveno.Interfaces
{
    public interface IBlurEffect
    {
        Task<byte[]> CaptureScreen();
    }
}
