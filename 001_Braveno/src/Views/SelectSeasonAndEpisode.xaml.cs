/*
 * Code-behind for a season and episode picker page: it builds the season list template in code,
 * binds a new view model, and on iOS shows a light status bar each time the page appears.
 */
using Braveno.Interfaces;
using Braveno.ViewModel;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Braveno.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectSeasonAndEpisode : ContentPage
    {
        /// <summary>
        /// Write-only; assigning a list replaces the episode list's items directly, not through the
        /// view model.
        /// </summary>
        private List<SelectItems> episodes { set { epiosdeList.ItemsSource = value; } }

        public SelectSeasonAndEpisode()
        {
            InitializeComponent();
            seasonList.ItemTemplate = CreateSeasonItemTemplate();
            BindingContext = new SelectSeasonAndEpisodeViewModel();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                if (Xamarin.Forms.Device.RuntimePlatform == "iOS")
                {
                    // The status bar calls run on a background task, so OnAppearing returns
                    // without waiting for them.
                    Task.Run(() =>
                    {
                        IStatusBarStyleManager statusBarStyleManager = DependencyService.Get<IStatusBarStyleManager>();
                        DependencyService.Get<IStatusBarStyleManager>().ShowStatusBar();
                        statusBarStyleManager.SetLightTheme();
                    });
                }
            }
            catch (Exception ex)
            {
                // Failures are logged under the method name instead of being rethrown.
                AppLog.LogManager.Savelog(nameof(OnAppearing), ex);
            }
        }
    }
}
