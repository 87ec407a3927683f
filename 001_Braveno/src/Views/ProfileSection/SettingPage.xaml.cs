/*
 * Code-behind for a compiled-XAML page that only loads its markup.
 */
using Braveno.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Braveno.Views.ProfileSection
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SettingPage : ContentPage
	{
		public SettingPage()
		{
			// Without this call, the page's XAML content is never built.
			InitializeComponent();
		}
	}
}
