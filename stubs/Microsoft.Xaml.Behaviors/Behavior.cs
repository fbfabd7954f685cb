// Stand-in for Microsoft.Xaml.Behaviors.Wpf (not served here): a behaviour attached to an element.
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    public abstract class Behavior : DependencyObject
    {
        public DependencyObject AssociatedObject { get; private set; }

        public void Attach(DependencyObject element)
        {
            if (AssociatedObject == element)
                return;
            // Replaces any earlier element; the library throws when already attached elsewhere.
            AssociatedObject = element;
            OnAttachedCore();
        }

        internal abstract void OnAttachedCore();
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        public new T AssociatedObject => (T)base.AssociatedObject;

        protected virtual void OnAttached() { }

        protected virtual void OnDetaching() { }

        internal override void OnAttachedCore() => OnAttached();
    }
}
