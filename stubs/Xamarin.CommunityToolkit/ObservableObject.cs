// Stands in for Xamarin.CommunityToolkit.ObjectModel.ObservableObject.
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Xamarin.CommunityToolkit.ObjectModel
{
    /// <summary>
    /// Unlike the toolkit's class, offers no SetProperty helpers.
    /// </summary>
    public abstract class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = "") =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
