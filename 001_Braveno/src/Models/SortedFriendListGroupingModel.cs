/*
 * Keyed observable collection that also carries a poster path, two frame background colors and a
 * show id, each with its own generic type.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Braveno.Models
{
    public class SortedFriendListGroupingModel<K, PosterPathValue,FrameBgColor1Value,FrameBgColor2Value,ShowIdValue, T> : ObservableCollection<T>
    {
        public K Key { get; private set; }
        public PosterPathValue PosterPath { get; private set; }
        public FrameBgColor1Value FrameBgColor1 { get; private set; }
        public FrameBgColor2Value FrameBgColor2 { get; private set; }
        public ShowIdValue ShowId { get; private set; }
        /// <summary>
        /// These values are fixed here because the setters are private. Items are copied in order
        /// into Items, which raises no CollectionChanged event during construction.
        /// </summary>
        public SortedFriendListGroupingModel(K key, PosterPathValue posterPath, FrameBgColor1Value frameBgColor1, FrameBgColor2Value frameBgColor2, ShowIdValue showId, IEnumerable<T> items)
        {
            Key = key;
            PosterPath = posterPath;
            FrameBgColor1 = frameBgColor1;
            FrameBgColor2 = frameBgColor2;
            ShowId = showId;
            foreach (var item in items)
            {
                this.Items.Add(item);
            }
        }
    }
}
