using System.Windows;

namespace UmlDiagramDesigner.Views
{
    /// <summary>
    /// Edits the path finding settings; they are kept when the program exits.
    /// </summary>
    public partial class SettingsWindow : Window
    {
        public SettingsWindow()
        {
            InitializeComponent();
        }
    }
}
