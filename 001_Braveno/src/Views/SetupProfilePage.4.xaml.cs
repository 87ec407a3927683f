/*
 * Builds one list cell for a country picker: a tappable row with the item's country name and a
 * radio image, above a thin separator line. LoadDataTemplate creates the cell and its bindings,
 * while FindResource and FindByName look values up by walking parentValues, so that array must be
 * set before LoadDataTemplate runs.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Braveno.Controls;

namespace Braveno.Views
{
	public partial class SetupProfilePage : ContentPage
	{
		sealed partial class at
		{
			/// <summary>
			/// Ancestor objects searched in array order, with the first match winning, for both
			/// resources and named elements.
			/// </summary>
			internal object[] parentValues;

			internal object LoadDataTemplate ()
			{
				var cell = new CustomViewCell ();
				// Each cell gets its own name scope, so names inside one cell do not clash with
				// names in other cells.
				NameScope.SetNameScope (cell, new NameScope ());
				cell.SelectedItemBackgroundColor = (Color)FindResource ("WhiteColor");

				var itemLayout = new StackLayout {
					Orientation = StackOrientation.Vertical,
					VerticalOptions = LayoutOptions.FillAndExpand
				};

				var rowLayout = new StackLayout {
					Orientation = StackOrientation.Horizontal,
					Margin = new Thickness (10, 0, 16, 0)
				};

				var tapGesture = new TapGestureRecognizer ();
				// Tapping the row runs SelectedCountryCommand from the BindingContext of the
				// element named countryList, passing the row's own item as the parameter.
				tapGesture.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.SelectedCountryCommand", source: FindByName ("countryList")));
				tapGesture.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding ("."));
				rowLayout.GestureRecognizers.Add (tapGesture);

				var countryLabel = new Label {
					Margin = new Thickness (0, 10, 0, 5),
					VerticalOptions = LayoutOptions.CenterAndExpand,
					VerticalTextAlignment = TextAlignment.Center,
					FontFamily = "WorkSansRegular400",
					FontSize = 16d
				};
				countryLabel.SetBinding (Label.TextProperty, new Binding ("CountryName"));
				countryLabel.SetBinding (Label.TextColorProperty, new Binding ("SelectedGenderTextColor"));
				rowLayout.Children.Add (countryLabel);

				var radioImage = new Image {
					HorizontalOptions = LayoutOptions.EndAndExpand,
					HeightRequest = 16d
				};
				radioImage.SetBinding (Image.SourceProperty, new Binding ("RadioImage"));
				rowLayout.Children.Add (radioImage);

				itemLayout.Children.Add (rowLayout);

				var separator = new BoxView {
					HeightRequest = 1d,
					BackgroundColor = new Color (0.9137254953384399, 0.9137254953384399, 0.9137254953384399, 1),
					Margin = new Thickness (8, 0, 8, 0)
				};
				itemLayout.Children.Add (separator);

				cell.View = itemLayout;
				return cell;
			}

			object FindResource (string key)
			{
				// Only VisualElement ancestors are checked; when none holds the key, the lookup
				// falls back to application resources, whose indexer throws for a missing key.
				foreach (var parent in parentValues.OfType<VisualElement> ())
					if (parent.Resources != null && parent.Resources.TryGetValue (key, out var value))
						return value;
				return Application.Current.Resources [key];
			}

			object FindByName (string name)
			{
				foreach (var parent in parentValues.OfType<BindableObject> ()) {
					// Ancestors without a name scope are skipped, and null is returned when no
					// ancestor knows the name.
					var found = NameScope.GetNameScope (parent)?.FindByName (name);
					if (found != null)
						return found;
				}
				return null;
			}
		}
	}
}
