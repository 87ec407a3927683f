using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Braveno.Services;
using Braveno.Models;

namespace Braveno.Views
{
    public partial class ShowsPage : ContentPage
    {
    }
}
