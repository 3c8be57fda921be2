// Stand-in for System.Windows.Interactivity (no registry reachable here serves it): the attached
// Triggers and Behaviors collections; each trigger or behaviour added is attached to the element.
using System.Collections.Specialized;

namespace System.Windows.Interactivity
{
    public static class Interaction
    {
        private static readonly DependencyProperty TriggersProperty = DependencyProperty.RegisterAttached(
            "ShadowTriggers", typeof(FreezableCollection<EventTrigger>), typeof(Interaction));

        private static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached(
            "ShadowBehaviors", typeof(FreezableCollection<Behavior>), typeof(Interaction));

        public static FreezableCollection<EventTrigger> GetTriggers(DependencyObject element)
        {
            return GetCollection<EventTrigger>(element, TriggersProperty, trigger => trigger.Attach(element));
        }

        public static FreezableCollection<Behavior> GetBehaviors(DependencyObject element)
        {
            return GetCollection<Behavior>(element, BehaviorsProperty, behavior => behavior.Attach(element));
        }

        private static FreezableCollection<T> GetCollection<T>(DependencyObject element, DependencyProperty property,
            Action<T> attach) where T : Freezable
        {
            var collection = (FreezableCollection<T>)element.GetValue(property);
            if (collection != null)
                return collection;

            collection = new FreezableCollection<T>();
            ((INotifyCollectionChanged)collection).CollectionChanged += (sender, args) =>
            {
                // Only added items are attached in this stub, and removing or replacing one
                // detaches nothing, unlike System.Windows.Interactivity, which detaches triggers
                // and behaviours taken out of the collection.
                if (args.Action != NotifyCollectionChangedAction.Add) return;
                foreach (T item in args.NewItems)
                    attach(item);
            };
            element.SetValue(property, collection);
            return collection;
        }
    }
}
