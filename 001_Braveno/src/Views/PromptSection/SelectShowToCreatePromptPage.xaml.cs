/*
 * Builds the lists behind a show picker from two static caches on CommonUtils, storing the results
 * in the bound view model. At construction, the shared show cache is sorted by name and copied
 * into vm.SearchData, skipping repeated names. Each text change rebuilds vm.YourWatchlistData from
 * the shared watchlist cache, narrowed to names containing the typed text. Exceptions in either
 * path are logged, not rethrown, so a list can be left partly filled.
 */
using Braveno.AppLog;
using Braveno.Helper;
using Braveno.Models;
using Braveno.Utility;
using Braveno.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Braveno.Views.PromptSection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectShowToCreatePromptPage : ContentPage
    {
        public SelectShowToCreatePromptPage()
        {
            InitializeComponent();
            // The list is replaced before the cache is read, so an empty cache leaves the page
            // with an empty list rather than stale items.
            vm.SearchData = new ObservableCollection<SearchData>();
            // This ensures the shared list exists, so the null check below always passes and an
            // empty list simply adds nothing.
            CommonUtils.LocalShowDetail = CommonUtils.LocalShowDetail ?? new System.Collections.Generic.List<SearchData>();
            try
            {
                if (CommonUtils.LocalShowDetail != null)
                {
                    vm.IsSearchLabelVisible = false;
                    // The sort runs in place on the shared static list, so every other reader of
                    // CommonUtils.LocalShowDetail also sees it reordered by ShowName.
                    CommonUtils.LocalShowDetail.Sort(delegate (SearchData x, SearchData y)
                    {
                        return string.Compare(x.ShowName, y.ShowName);
                    });
                    foreach (var item in CommonUtils.LocalShowDetail)
                    {
                        SearchData data = new SearchData();
                        // Both branches copy the same four fields, so each item ends up the same
                        // whether or not its name appears in CommonUtils.SearchedData.
                        if (CommonUtils.SearchedData.Any(x => x.ShowName.Equals(item.ShowName)))
                        {
                            data.ShowName = item.ShowName;
                            data.ShowId = item.ShowId;
                            data.PosterURL = item.PosterURL;
                            data.Platform = item.Platform;
                        }
                        else
                        {
                            data.ShowName = item.ShowName;
                            data.ShowId = item.ShowId;
                            data.Platform = item.Platform;
                            data.PosterURL = item.PosterURL;
                        }
                        // Names are compared exactly and case-sensitively, so of two cache entries
                        // named "Dark" only the first reached in sorted order is added, while
                        // "dark" would be kept as a separate item.
                        if (!vm.SearchData.Any(x => x.ShowName.Equals(data.ShowName)))
                        {
                            vm.SearchData.Add(data);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(SelectShowToCreatePromptPage), ex);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private void OnTextChange(object sender, TextChangedEventArgs e)
        {
            try
            {
                // A null or empty box takes the else branch, which restores the whole watchlist
                // and hides the search label and close button.
                if (searchText.Text != null && searchText.Text != "")
                {

                    vm.IsSearchLabelVisible = true;
                    vm.IsCloseVisible = true;
                    if (searchText.Text.Length >= 1)
                    {
                        // A fresh collection on each keystroke drops the previous matches, and it
                        // stays empty when nothing matches.
                        vm.YourWatchlistData = new ObservableCollection<SearchData>();
                        // Both sides are lowercased, giving a case-insensitive substring match, so
                        // typing "br" matches "Breaking Bad" and "Cobra".
                        var data = CommonUtils.TempWtchingListData.Where(x => x.ShowName.ToLower().Contains(searchText.Text.ToLower())).ToList();
                        if (data.Count != 0)
                        {
                            foreach (var item in data)
                            {
                                SearchData searchData = new SearchData();
                                searchData.ShowName = item.ShowName;
                                searchData.ShowId = item.ShowId;
                                searchData.PosterURL = item.PosterURL;
                                searchData.Platform = item.Platform;
                                searchData.ShowType = item.ShowType;
                                searchData.TotalSeason = item.TotalSeason;
                                searchData.TotalEpisode = item.TotalEpisode;
                                searchData.PromptCount = item.PromptCount;
                                // Matches are deduplicated by exact ShowName, keeping the first
                                // one in cache order.
                                if (!vm.YourWatchlistData.Any(x => x.ShowName.Equals(searchData.ShowName)))
                                {
                                    vm.YourWatchlistData.Add(searchData);
                                }
                            }
                        }
                    }
                    else
                    {
                        vm.SearchData = new ObservableCollection<SearchData>();
                    }
                }
                else
                {
                    vm.IsSearchLabelVisible = false;
                    vm.IsCloseVisible = false;
                    vm.YourWatchlistData = new ObservableCollection<SearchData>();
                    // Every watchlist entry is copied with all eight fields, the same mapping used
                    // for filtered matches.
                    foreach (var item in CommonUtils.TempWtchingListData)
                    {
                        SearchData searchData = new SearchData();
                        searchData.ShowName = item.ShowName;
                        searchData.ShowId = item.ShowId;
                        searchData.PosterURL = item.PosterURL;
                        searchData.Platform = item.Platform;
                        searchData.ShowType = item.ShowType;
                        searchData.TotalSeason = item.TotalSeason;
                        searchData.TotalEpisode = item.TotalEpisode;
                        searchData.PromptCount = item.PromptCount;
                        if (!vm.YourWatchlistData.Any(x => x.ShowName.Equals(searchData.ShowName)))
                        {
                            vm.YourWatchlistData.Add(searchData);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // The handler's name is used as the log source, which separates these errors from
                // constructor failures.
                LogManager.Savelog(nameof(OnTextChange), ex);
            }
        }
    }
}
