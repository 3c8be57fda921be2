using System.Windows;
using UmlDiagramDesigner.Helpers;
using UmlDiagramDesigner.Properties;

namespace UmlDiagramDesigner
{
    /// <summary>
    /// Starts the local database while the main window opens, and keeps the settings on exit.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            DatabaseHelper.Instance.InitializeDbAsync();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            Settings.Default.Save();
            base.OnExit(e);
        }
    }
}
