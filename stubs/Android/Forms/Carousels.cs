// Stands in for the CarouselView renderer's part of the phone: it keeps a carousel's current item and position in step (as scrolling does) and plays ScrollTo requests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms.Platform.Android
{
    static class Carousels
    {
        sealed class Seen
        {
            public object Item;
        }

        static readonly ConditionalWeakTable<CarouselView, Seen> seen = new ConditionalWeakTable<CarouselView, Seen>();
        static bool following;

        /// <summary>Brings every carousel of the page shown in step: the item the app chose, else the item at the position.</summary>
        internal static void Follow(Element root)
        {
            if (root == null || following)
                return;
            following = true;
            try
            {
                Walk(root);
            }
            finally
            {
                following = false;
            }
        }

        static void Walk(Element element)
        {
            if (element is CarouselView carousel)
                Sync(carousel);
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                Walk(child);
        }

        internal static List<object> Items(CarouselView carousel) => carousel.ItemsSource?.Cast<object>().ToList() ?? new List<object>();

        static void Sync(CarouselView carousel)
        {
            if (!seen.TryGetValue(carousel, out var state))
            {
                state = new Seen();
                seen.Add(carousel, state);
                carousel.ScrollToRequested += (sender, e) =>
                {
                    var list = Items(carousel);
                    Show(carousel, e.Mode == ScrollToMode.Element ? list.IndexOf(e.Item) : e.Index);
                };
            }
            var items = Items(carousel);
            if (items.Count == 0)
                return;
            var current = carousel.CurrentItem;
            var position = current != null && !Equals(current, state.Item) && items.Contains(current)
                ? items.IndexOf(current)
                : Math.Max(0, Math.Min(carousel.Position, items.Count - 1));
            Show(carousel, position);
        }

        /// <summary>Scrolls the carousel to item <paramref name="index"/>, as a finger or the renderer would.</summary>
        internal static void Show(CarouselView carousel, int index)
        {
            var items = Items(carousel);
            if (index < 0 || index >= items.Count)
                return;
            seen.GetOrCreateValue(carousel).Item = items[index];
            if (carousel.Position != index)
                carousel.SetValueFromRenderer(CarouselView.PositionProperty, index);
            if (!Equals(carousel.CurrentItem, items[index]))
                carousel.SetValueFromRenderer(CarouselView.CurrentItemProperty, items[index]);
        }
    }
}
