// Stand-in for the unserved Blend SDK System.Windows.Interactivity: only the members this project calls;
// behaviours attached through Interaction.Behaviors. Freezables, so bindings on their properties see the element's DataContext.
using System.Collections.Generic;
using System.Collections.Specialized;

namespace System.Windows.Interactivity
{
    public abstract class Behavior : Freezable
    {
        protected DependencyObject AssociatedObject { get; private set; }

        internal void Attach(DependencyObject associatedObject)
        {
            AssociatedObject = associatedObject;
            OnAttached();
        }

        public void Detach()
        {
            if (AssociatedObject == null) return;
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached() { }
        protected virtual void OnDetaching() { }

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected new T AssociatedObject => (T)base.AssociatedObject;
    }

    /// <summary>Attaches each behaviour added to the element and detaches each one removed.</summary>
    public sealed class BehaviorCollection : FreezableCollection<Behavior>
    {
        private readonly DependencyObject owner;
        private readonly List<Behavior> attached = new List<Behavior>();

        internal BehaviorCollection(DependencyObject owner)
        {
            this.owner = owner;
            ((INotifyCollectionChanged)this).CollectionChanged += (s, e) =>
            {
                foreach (Behavior b in attached.ToArray())
                    if (!Contains(b)) { attached.Remove(b); b.Detach(); }
                foreach (Behavior b in this)
                    if (!attached.Contains(b)) { attached.Add(b); b.Attach(this.owner); }
            };
        }

        protected override Freezable CreateInstanceCore() => new BehaviorCollection(owner);
    }

    public static class Interaction
    {
        // Registered under another name so XAML goes through GetBehaviors and adds to its collection.
        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction));

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection(obj);
                obj.SetValue(BehaviorsProperty, behaviors);
            }
            return behaviors;
        }
    }
}
