/*
 * Pairs a fixed key with an observable collection. The constructor copies the items in order into
 * the inner Items list, which raises no CollectionChanged events.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Braveno.Models
{
    public class PostSummaryGroupingModel<K, T> : ObservableCollection<T>
    {
        public K Key { get; private set; }
        public PostSummaryGroupingModel(K key, IEnumerable<T> items)
        {
            Key = key;
            foreach (var item in items)
            {
                this.Items.Add(item);
            }
        }
    }
}
