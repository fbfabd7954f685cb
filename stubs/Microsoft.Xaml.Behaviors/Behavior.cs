// Stand-in for Microsoft.Xaml.Behaviors.Wpf (not served here): a behaviour attached to an element,
// and the attached collection that attaches it.
using System;
using System.Collections.ObjectModel;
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
            AssociatedObject = element;
            OnAttachedCore();
        }

        public void Detach()
        {
            OnDetachingCore();
            AssociatedObject = null;
        }

        internal abstract void OnAttachedCore();

        internal abstract void OnDetachingCore();
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        public new T AssociatedObject => (T)base.AssociatedObject;

        protected virtual void OnAttached() { }

        protected virtual void OnDetaching() { }

        internal override void OnAttachedCore() => OnAttached();

        internal override void OnDetachingCore() => OnDetaching();
    }

    public class BehaviorCollection : ObservableCollection<Behavior>
    {
        internal DependencyObject Owner { get; set; }

        protected override void InsertItem(int index, Behavior item)
        {
            base.InsertItem(index, item);
            if (Owner != null)
                item.Attach(Owner);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Detach();
            base.RemoveItem(index);
        }
    }

    public static class Interaction
    {
        private static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached(
            "ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null));

        public static BehaviorCollection GetBehaviors(DependencyObject element)
        {
            if (element == null)
                throw new ArgumentNullException(nameof(element));
            if (!(element.GetValue(BehaviorsProperty) is BehaviorCollection behaviors))
            {
                behaviors = new BehaviorCollection { Owner = element };
                element.SetValue(BehaviorsProperty, behaviors);
            }
            return behaviors;
        }
    }
}
