using System;
using System.Linq;

namespace Braveno.Views {
    [global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class AddFriendPage : global::Xamarin.Forms.ContentPage {
        
        public AddFriendPage() {
            this.InitializeComponent();
        }
        private void OnTextChange(object sender, Xamarin.Forms.TextChangedEventArgs e) {
            try {
                if (this.searchText.Text != null && this.searchText.Text != "") {
                    this.vm.IsSearchLabelVisible = true;
                    this.vm.IsCloseVisible = true;
                    if (this.searchText.Text.Length >= 1) {
                        this.vm.AddFriendlistData = new System.Collections.ObjectModel.ObservableCollection<Braveno.Models.AddFriendData>();
                        var searchData = this.vm.AddFriendlistDataTemp.Where(x => x.UserName.ToLower().StartsWith(this.searchText.Text.ToLower())).ToList();
                        if (searchData.Count != 0) {
                            foreach (var item in searchData) {
                                Braveno.Models.AddFriendData model = new Braveno.Models.AddFriendData();
                                model.UserName = item.UserName;
                                model.FriendInitailName = item.UserName.FirstOrDefault();
                                model.Id = item.Id;
                                if (!this.vm.AddFriendlistData.Any(x => x.UserName.Equals(model.UserName))) {
                                    this.vm.AddFriendlistData.Add(model);
                                }
                            }
                        }
                        this.vm.IsAddFriendListVisible = true;
                    }
                    else {
                        this.vm.IsSearchLabelVisible = false;
                        this.vm.IsCloseVisible = false;
                        this.vm.IsAddFriendListVisible = false;
                        this.vm.AddFriendlistData = new System.Collections.ObjectModel.ObservableCollection<Braveno.Models.AddFriendData>();
                    }
                }
                else {
                    this.vm.IsSearchLabelVisible = false;
                    this.vm.IsCloseVisible = false;
                    this.vm.IsAddFriendListVisible = false;
                    this.vm.AddFriendlistData = new System.Collections.ObjectModel.ObservableCollection<Braveno.Models.AddFriendData>();
                }
            }
            catch (Exception ex) {
                this.vm.AddFriendlistData = new System.Collections.ObjectModel.ObservableCollection<Braveno.Models.AddFriendData>();
                Braveno.AppLog.LogManager.Savelog(nameof(OnTextChange), ex);
            }
        }
    }
}
