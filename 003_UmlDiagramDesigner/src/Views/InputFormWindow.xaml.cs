using System.ComponentModel;
using System.Windows;
using UmlDiagramDesigner.ViewModels.InputForms;

namespace UmlDiagramDesigner.Views
{
    /// <summary>
    /// Shows an InputFormViewModelBase and closes on its result.
    /// </summary>
    public partial class InputFormWindow : Window
    {
        public InputFormWindow()
        {
            InitializeComponent();
            DataContextChanged += (sender, args) =>
            {
                if (args.NewValue is InputFormViewModelBase form)
                    form.PropertyChanged += OnFormPropertyChanged;
            };
        }

        private void OnFormPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var form = (InputFormViewModelBase)sender;
            if (e.PropertyName == nameof(InputFormViewModelBase.Result) && form.Result != null)
                DialogResult = form.Result;
        }

        /// <summary>
        /// Closing the window without OK counts as Cancel, and is refused where the form refuses it.
        /// </summary>
        private void OnClosing(object sender, CancelEventArgs e)
        {
            if (DataContext is InputFormViewModelBase form && form.Result == null)
                e.Cancel = !form.CancelCommand.CanExecute(null);
        }
    }
}
