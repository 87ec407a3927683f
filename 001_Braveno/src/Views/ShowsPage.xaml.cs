/*
 * Wires item templates for four lists when the page is built, then reloads its view-model data on
 * appearance only while the shared CommonUtils.HitAPI flag is set. The flag is cleared before any
 * await, so later appearances keep the collections already loaded. On iOS it also switches the
 * status bar to its dark style.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Braveno.AppLog;
using Braveno.Interfaces;
using Braveno.Models;
using Braveno.Utility;
using Braveno.ViewModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Braveno.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShowsPage : ContentPage
    {

        public ShowsPage()
        {
            InitializeComponent();
            // Templates are set after InitializeComponent, because the list controls declared in
            // XAML exist only once it has run.
            featuredShowList.ItemTemplate = new DataTemplate(LoadFeaturedShowTemplate);
            keepBantringList.ItemTemplate = CreateCarouselItemTemplate();
            bravenoStuffPicksList.ItemTemplate = new DataTemplate(LoadDataTemplate);
            trandingList.ItemTemplate = new DataTemplate(CreateTrendingShowView);
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {


                if (CommonUtils.HitAPI)
                {
                    // Clearing the flag before the delay means a re-entry while this handler
                    // awaits skips the reload.
                    CommonUtils.HitAPI = false;
                    vm.IsBusy = true;
                    await Task.Delay(500).ConfigureAwait(true);
                    // Fresh empty collections and zeroed carousel positions replace the previous
                    // state before GetAllData runs.
                    vm.TrendingData = new ObservableCollection<SearchData>();
                    vm.KeepBantringData = new ObservableCollection<SearchData>();
                    vm.BravenoStuffShowList = new ObservableCollection<SearchData>();
                    vm.FeaturedShowList = new ObservableCollection<SearchData>();
                    CommonUtils.TrendingShowList = new ObservableCollection<SearchData>();
                    vm.CarouselPosition = 0;
                    vm.KeepBantringPosition = 0;
                    // User details for analytics are fetched only when no location is stored.
                    if (CommonUtils.UserDetails.Location == null || string.IsNullOrEmpty(CommonUtils.UserDetails.Location))
					{
                        vm.GetUserDeatilsForAmplitude();
                    }
                    DependencyService.Get<IFirebaseAnalyticsService>().LogEvent(
                     "show_page_open", "user_name",CommonUtils.UserDetails.UserName
                    );
                    vm.GetAllData();
                    vm.IsBusy = false;
                }

                if (Device.RuntimePlatform == "iOS")
                {
                    // Runs on iOS only.
                    await Task.Run(() => {
                        DependencyService.Get<IStatusBarStyleManager>().SetDarkTheme();
                    }).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed so they never escape this async void handler.
                LogManager.Savelog(nameof(OnAppearing), e);
            }
        }
    }
}
