using System.Windows.Input;
using UmlDiagramDesigner.ViewModels.Commands;

namespace UmlDiagramDesigner.ViewModels.InputForms
{
    /// <summary>
    /// Base of the forms shown in the input-form window. OK closes the window with true once the
    /// input is valid; Cancel closes it with false when the form allows cancelling.
    /// </summary>
    public abstract class InputFormViewModelBase : ViewModelBase
    {
        #region Fields

        private bool? _result;

        #endregion

        #region Properties - Bindings

        /// <summary>
        /// Null while the form is open; the window closes on true or false.
        /// </summary>
        public bool? Result
        {
            get { return _result; }
            private set
            {
                _result = value;
                OnPropertyChanged(nameof(Result));
            }
        }

        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    if (ValidateInputData())
                        Result = true;
                }, true);
            }
        }

        public ICommand CancelCommand
        {
            get { return new RelayCommand(parameter => Result = false, parameter => CanCancel()); }
        }

        #endregion

        #region Methods

        protected abstract bool ValidateInputData();

        protected virtual bool CanCancel()
        {
            return true;
        }

        #endregion
    }
}
