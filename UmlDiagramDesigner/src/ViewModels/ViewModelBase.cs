using System.ComponentModel;

namespace UmlDiagramDesigner.ViewModels
{
    /// <summary>
    /// Base of every view model: raises PropertyChanged for the bindings.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
