using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Braveno.ViewModels;
using Braveno.Services;
using Braveno.Models;

namespace Braveno.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShowsPage : ContentPage
    {
    }
}
