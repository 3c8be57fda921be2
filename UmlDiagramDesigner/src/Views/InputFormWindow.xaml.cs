using System.ComponentModel;
using System.Windows;
using UmlDiagramDesigner.ViewModels.InputForms;

namespace UmlDiagramDesigner.Views
{
    /// <summary>
    /// Shows an InputFormViewModelBase and closes on its result; the close box closes it as Cancel.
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
    }
}
