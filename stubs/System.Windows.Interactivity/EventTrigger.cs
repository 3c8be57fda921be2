// Stand-in for System.Windows.Interactivity (no registry reachable here serves it): runs its actions
// when the named event of the element it is attached to is raised.
using System.Reflection;
using System.Windows.Markup;

namespace System.Windows.Interactivity
{
    [ContentProperty("Actions")]
    public class EventTrigger : Freezable
    {
        public static readonly DependencyProperty ActionsProperty =
            DependencyProperty.Register("Actions", typeof(FreezableCollection<TriggerAction>), typeof(EventTrigger));

        public EventTrigger()
        {
            SetValue(ActionsProperty, new FreezableCollection<TriggerAction>());
        }

        public string EventName { get; set; }

        public FreezableCollection<TriggerAction> Actions
        {
            get { return (FreezableCollection<TriggerAction>)GetValue(ActionsProperty); }
        }

        /// <summary>
        /// Subscribes to the event named by EventName on the element.
        /// </summary>
        internal void Attach(DependencyObject element)
        {
            var eventInfo = element.GetType().GetEvent(EventName);
            if (eventInfo == null)
                throw new ArgumentException($"{element.GetType().Name} has no event named {EventName}.");

            var handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, this,
                typeof(EventTrigger).GetMethod(nameof(OnSourceEvent), BindingFlags.Instance | BindingFlags.NonPublic));
            eventInfo.AddEventHandler(element, handler);
        }

        private void OnSourceEvent(object sender, EventArgs eventArgs)
        {
            OnEvent(eventArgs);
        }

        /// <summary>
        /// Runs every action with the event's arguments.
        /// </summary>
        protected virtual void OnEvent(EventArgs eventArgs)
        {
            foreach (var action in Actions)
                action.CallInvoke(eventArgs);
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }
}
