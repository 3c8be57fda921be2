using System.Windows;

namespace UmlDiagramDesigner.Views
{
    /// <summary>
    /// Lists, saves, loads and deletes the diagrams of the local database (SavedDiagramsViewModel).
    /// </summary>
    public partial class SavedDiagramsWindow : Window
    {
        public SavedDiagramsWindow()
        {
            InitializeComponent();
        }
    }
}
