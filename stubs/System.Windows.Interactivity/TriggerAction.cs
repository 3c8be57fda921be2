// Stand-in for System.Windows.Interactivity (no registry reachable here serves it): an action that a
// trigger runs. Actions are Freezables so that bindings in them find the element's DataContext.
using System;

namespace System.Windows.Interactivity
{
    public abstract class TriggerAction : Freezable
    {
        protected abstract void Invoke(object parameter);

        internal void CallInvoke(object parameter)
        {
            Invoke(parameter);
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }
}
