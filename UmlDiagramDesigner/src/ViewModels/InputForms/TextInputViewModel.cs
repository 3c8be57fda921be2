/*
 * Holds a single text value entered in a form and accepts the input only when that text is neither
 * null nor empty.
 */
namespace UmlDiagramDesigner.ViewModels.InputForms
{
    public class TextInputViewModel : InputFormViewModelBase
    {
        #region Fields

        private string _text;

        #endregion

        #region Constructors

        public TextInputViewModel()
        {

        }

        public string InputValueName { get; set; }


        public TextInputViewModel(string text)
        {
            Text = text;
        }

        #endregion

        #region Properties - Bindings

        public string Text
        {
            get { return _text; }
            set
            {
                // Setting the same value again returns early, so no change notification is raised.
                if (value == _text)
                    return;
                _text = value;
                OnPropertyChanged(nameof(Text));
            }
        }

        #endregion

        #region Methods

        protected override bool ValidateInputData()
        {
            // Both null and "" count as missing input.
            if (string.IsNullOrEmpty(Text)) return false;

            return true;
        }

        #endregion
    }
}
