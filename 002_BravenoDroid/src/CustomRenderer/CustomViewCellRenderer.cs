/*
 * Highlights a CustomViewCell with its SelectedItemBackgroundColor while it is selected, and
 * restores the original background afterwards. GetCellCore remembers the native view it built most
 * recently, along with that view's background. OnCellPropertyChanged flips a selected flag on
 * every IsSelected notification and uses it to choose between the two looks.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Braveno.Droid.CustomRenderer;
using Braveno.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using System.ComponentModel;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Braveno.Controls.CustomViewCell), typeof(Braveno.Droid.CustomRenderer.CustomViewCellRenderer))]

namespace Braveno.Droid.CustomRenderer
{
    public class CustomViewCellRenderer : ViewCellRenderer
    {
        /// <summary>
        /// These fields describe only the last view that GetCellCore returned, and every later
        /// property change is applied to that view.
        /// </summary>
        global::Android.Views.View cellCore;
        Drawable unselectedBackground;
        bool selected;

        protected override global::Android.Views.View GetCellCore(Cell item, global::Android.Views.View convertView, ViewGroup parent, Context context)
        {
            cellCore = base.GetCellCore(item, convertView, parent, context);
            selected = false; //cell has just rendered, so it can't be selected
            unselectedBackground = cellCore.Background;

            return cellCore;
        }

        protected override void OnCellPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            base.OnCellPropertyChanged(sender, args);

            if (args.PropertyName == "IsSelected")
            {
                // The flag flips on each IsSelected event instead of reading the cell's value. One
                // event highlights the cell and the next restores it, whatever IsSelected holds.
                selected = !selected; //because this method is called twice

                if (selected)  //show highlight colors
                {
                    var formsCell = sender as CustomViewCell;
                    cellCore.SetBackgroundColor(formsCell.SelectedItemBackgroundColor.ToAndroid());
                }
                else  //show normal colors
                {
                    // Restores the drawable captured at render time, which is null if the base
                    // view had no background.
                    cellCore.SetBackground(unselectedBackground);
                }
            }
        }
    }
}
