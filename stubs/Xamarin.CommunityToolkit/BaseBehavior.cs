// Stands in for Xamarin.CommunityToolkit.Behaviors.Internals.BaseBehavior: takes the view's BindingContext and reports the view's property changes.
using System.ComponentModel;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Behaviors.Internals
{
    public abstract class BaseBehavior<TView> : Behavior<TView> where TView : VisualElement
    {
        protected TView View { get; private set; }

        protected virtual void OnViewPropertyChanged(TView sender, PropertyChangedEventArgs e)
        {
        }

        protected override void OnAttachedTo(TView bindable)
        {
            base.OnAttachedTo(bindable);
            View = bindable;
            bindable.PropertyChanged += OnViewPropertyChanged;
            if (!IsSet(BindingContextProperty))
                SetBinding(BindingContextProperty, new Binding(BindingContextProperty.PropertyName, source: bindable));
        }

        protected override void OnDetachingFrom(TView bindable)
        {
            base.OnDetachingFrom(bindable);
            // This stub removes any BindingContext binding on detach, even one the user set; the
            // toolkit removes only its own.
            RemoveBinding(BindingContextProperty);
            bindable.PropertyChanged -= OnViewPropertyChanged;
            View = null;
        }

        void OnViewPropertyChanged(object sender, PropertyChangedEventArgs e) => OnViewPropertyChanged((TView)sender, e);
    }
}
