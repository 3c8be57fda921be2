// Stand-in for System.Windows.Interactivity (no registry reachable here serves it): a piece of
// behaviour attached to one element of type T.
namespace System.Windows.Interactivity
{
    public abstract class Behavior : Freezable
    {
        internal abstract void Attach(DependencyObject element);

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        internal override void Attach(DependencyObject element)
        {
            AssociatedObject = (T)element;
            OnAttached();
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }
}
