using System.Windows.Data;
using UmlDiagramDesigner.Properties;

namespace UmlDiagramDesigner.Models
{
    /// <summary>
    /// Binds to a setting by a given path
    /// </summary>
    public class BindableSettings : Binding
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BindableSettings"/> class.
        /// </summary>
        public BindableSettings()
        {
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BindableSettings" /> class.
        /// </summary>
        /// <param name="path">The path.</param>
        public BindableSettings(string path)
            : base(path)
        {
            Initialize();
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // Every instance binds to the shared Settings.Default, so the path names a settings
            // property. TwoWay writes edits made in the control back into that object.
            Source = Settings.Default;
            Mode = BindingMode.TwoWay;
        }
    }
}
