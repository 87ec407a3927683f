/*
 * Entry subclass with no added members, giving a distinct type.
 */
using Xamarin.Forms;

namespace Braveno.Controls
{
    public class CustomEntry : Entry
    {
    }
}
