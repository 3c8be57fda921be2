/*
 * Connects the main view model to WPF. The constructor hands it delegates that open the
 * input-form, saved-diagrams, save-file and settings dialogs, each owned by this window. The
 * canvas handlers turn a press, the moves after it and a release into a relationship drag. From
 * press to release the drag's TemporaryRelationship sits in _draggedRelationship, and the canvas
 * holds mouse capture so that it still gets the moves and the release. Toolbox drags carry the
 * ToolboxItemViewModel itself as drag data, and the canvas drop reads it back to create an item.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using Microsoft.Win32;
using UmlDiagramDesigner.Helpers.Adorners;
using UmlDiagramDesigner.ViewModels;
using UmlDiagramDesigner.ViewModels.DiagramItems;
using UmlDiagramDesigner.ViewModels.DiagramRelationships;

namespace UmlDiagramDesigner.Views
{
    /// <summary>
    /// Passes the canvas's mouse and drag-and-drop events to the view models, and shows the
    /// dialogs the main view model asks for.
    /// </summary>
    public partial class MainWindow : Window
    {
        private readonly MainViewModel _viewModel = new MainViewModel();
        private TemporaryRelationship _draggedRelationship;

        public MainWindow()
        {
            InitializeComponent();
            // ShowDialog returns bool?, so only an explicit true counts as OK. Null or false, as
            // from the close box, is a cancel.
            _viewModel.ShowInputForm = form => new InputFormWindow { Owner = this, DataContext = form }.ShowDialog() == true;
            _viewModel.ShowSavedDiagrams = ShowSavedDiagrams;
            _viewModel.AskSaveFilePath = AskSaveFilePath;
            _viewModel.ShowSettings = () => new SettingsWindow { Owner = this }.ShowDialog();
            DataContext = _viewModel;
        }

        private void ShowSavedDiagrams(CanvasViewModel diagramToSave)
        {
            var savedDiagrams = diagramToSave == null
                ? new SavedDiagramsViewModel()
                : new SavedDiagramsViewModel(diagramToSave);
            var window = new SavedDiagramsWindow { Owner = this, DataContext = savedDiagrams };
            savedDiagrams.SavedDiagramsWindow = window;
            // The handlers are attached before ShowDialog, which blocks until the window closes,
            // so loads and saves made in the window reach the main view model while it is still
            // open.
            savedDiagrams.DiagramLoaded += (sender, diagram) => _viewModel.ReplaceCanvas(diagram);
            savedDiagrams.DiagramSaved += (sender, diagram) => _viewModel.OnDiagramSaved(diagram);
            window.ShowDialog();
        }

        private string AskSaveFilePath(string fileName, string extension)
        {
            // The filter lists only files with the extension. For example, fileName Diagram and
            // extension .sql give Diagram.sql and the filter *.sql|*.sql.
            var dialog = new SaveFileDialog { FileName = fileName + extension, DefaultExt = extension, Filter = $"*{extension}|*{extension}" };
            // Returns null when the user cancels, and GenerateCode then writes no file.
            return dialog.ShowDialog(this) == true ? dialog.FileName : null;
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            // Cancelling the close keeps the window open when the user declines to drop unsaved
            // changes.
            e.Cancel = !_viewModel.ConfirmDiscardChanges();
        }

        private void OnToolboxPreviewMouseMove(object sender, MouseEventArgs e)
        {
            var tool = _viewModel.SelectedTool;
            // Only item tools start a drag-and-drop. Relationship tools are handled by the canvas
            // press instead.
            if (e.LeftButton == MouseButtonState.Pressed && tool != null &&
                typeof(DiagramItemViewModelBase).IsAssignableFrom(tool.DiagramItemType))
            {
                // DoDragDrop blocks until the drop or the cancel has finished.
                DragDrop.DoDragDrop(Toolbox, tool, DragDropEffects.Copy);
            }
        }

        private void OnCanvasDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetData(typeof(ToolboxItemViewModel)) is ToolboxItemViewModel tool)
                _viewModel.DropToolboxItem(tool, e.GetPosition(DiagramCanvas));
        }

        /// <summary>
        /// With a relationship chosen a press starts dragging one; otherwise a press on empty canvas
        /// starts a selection box.
        /// </summary>
        private void OnCanvasPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var point = e.GetPosition(DiagramCanvas);
            if (_viewModel.SelectedRelationshipType != null)
            {
                // StartRelationship may return null. Then no capture is taken, yet the press is
                // still marked handled, so no selection box starts either.
                _draggedRelationship = _viewModel.Canvas.StartRelationship(_viewModel.SelectedRelationshipType, point);
                if (_draggedRelationship != null)
                    DiagramCanvas.CaptureMouse();
                e.Handled = true;
            }
            else if (e.OriginalSource is System.Windows.Controls.Canvas)
            {
                var adorner = new SelectionBoxAdorner(DiagramCanvas, point, _viewModel.Canvas);
                AdornerLayer.GetAdornerLayer(DiagramCanvas).Add(adorner);
                // The adorner takes mouse capture so it receives the mouse moves that follow, even
                // over items.
                adorner.CaptureMouse();
                e.Handled = true;
            }
        }

        private void OnCanvasMouseMove(object sender, MouseEventArgs e)
        {
            // Only the loose end follows the pointer. The source point stays where
            // TemporaryRelationship put it.
            if (_draggedRelationship != null)
                _draggedRelationship.TargetPoint = e.GetPosition(DiagramCanvas);
        }

        private void OnCanvasMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_draggedRelationship == null)
                return;

            // Capture is released and the field cleared before completing, because
            // CompleteRelationship can open a modal relationship dialog and the drag must already
            // be over by then.
            DiagramCanvas.ReleaseMouseCapture();
            var relationship = _draggedRelationship;
            _draggedRelationship = null;
            _viewModel.CompleteRelationship(relationship, e.GetPosition(DiagramCanvas));
            // The tool is cleared after every finished drag, whatever CompleteRelationship
            // returned, so SelectedRelationshipType becomes null and the next press selects
            // instead of drawing.
            _viewModel.SelectedTool = null;
        }
    }
}
