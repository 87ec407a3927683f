/*
 * Declares showing a progress indicator with a message and hiding it again.
 */
namespace Braveno.Interfaces
{
    public interface IProgress
    {
        void Show(string message);
        void Hide();
    }
}
