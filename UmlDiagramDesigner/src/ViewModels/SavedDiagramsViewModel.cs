/*
 * Backs the saved-diagrams window: it lists stored diagrams from DiagramPersistanceFacade, loads
 * or deletes the selected entry, and, when given a canvas, saves it under a typed name. Listing
 * waits for the database singleton to finish initializing, using its InitializationCompleted event
 * when needed. Save mode exists only while _diagramToSave is non-null and ends after a successful
 * save. Results leave through DiagramSaved and DiagramLoaded; a successful load also closes
 * SavedDiagramsWindow.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using UmlDiagramDesigner.Core;
using UmlDiagramDesigner.DAL.Database;
using UmlDiagramDesigner.DTO;
using UmlDiagramDesigner.Helpers;
using UmlDiagramDesigner.Services;
using UmlDiagramDesigner.ViewModels.Commands;

namespace UmlDiagramDesigner.ViewModels
{
    public class SavedDiagramsViewModel : ViewModelBase
    {
        #region Fields

        private string _diagramName;
        /// <summary>
        /// Canvas waiting to be saved; null means the window only loads and deletes, and
        /// IsSaveEnabled reflects this.
        /// </summary>
        private CanvasViewModel _diagramToSave;
        private bool _isDbInitialized;
        private DiagramNameAndItemCountDTO _selectedDiagram;
        private ObservableCollection<DiagramNameAndItemCountDTO> _savedDiagrams;
        private readonly DiagramPersistanceFacade _diagramPersistance = new DiagramPersistanceFacade();
        private readonly IDialogService _dialog = new WpfDialogService();

        #endregion

        #region Events

        /// <summary>
        /// Raised with the loaded canvas, before the window is closed.
        /// </summary>
        public event EventHandler<CanvasViewModel> DiagramLoaded;
        /// <summary>
        /// Raised with the saved canvas, before it is dropped from this view model.
        /// </summary>
        public event EventHandler<CanvasViewModel> DiagramSaved;

        #endregion

        #region Constructors

        /// <summary>
        /// If the database is still initializing, the list stays empty until
        /// InitializationCompleted fires; the handler is subscribed only then and removes itself
        /// when it runs.
        /// </summary>
        public SavedDiagramsViewModel()
        {
            if (!DatabaseHelper.Instance.IsInitialized)
            {
                IsDbInitialized = false;
                DatabaseHelper.Instance.InitializationCompleted += OnDbInitializationCompleted;
            }
            else
            {
                IsDbInitialized = true;
                FetchDiagramsFromDatabase();
            }
        }

        /// <summary>
        /// Same database handling as the parameterless constructor, plus the canvas to save.
        /// </summary>
        public SavedDiagramsViewModel(CanvasViewModel diagram)
        {
            if (!DatabaseHelper.Instance.IsInitialized)
            {
                IsDbInitialized = false;
                DatabaseHelper.Instance.InitializationCompleted += OnDbInitializationCompleted;
            }
            else
            {
                IsDbInitialized = true;
                FetchDiagramsFromDatabase();
            }

            _diagramToSave = diagram;
        }

        #endregion

        #region Properties - Bindings

        public Window SavedDiagramsWindow { get; set; }

        public bool IsDbInitialized
        {
            get { return _isDbInitialized; }
            set
            {
                _isDbInitialized = value;
                OnPropertyChanged(nameof(IsDbInitialized));
            }
        }

        public string DiagramName
        {
            get { return _diagramName; }
            set
            {
                _diagramName = value;
                OnPropertyChanged(nameof(DiagramName));
            }
        }

        public ObservableCollection<DiagramNameAndItemCountDTO> SavedDiagrams
        {
            get { return _savedDiagrams; }
            set
            {
                _savedDiagrams = value;
                OnPropertyChanged(nameof(SavedDiagrams));
            }
        }

        public DiagramNameAndItemCountDTO SelectedDiagram
        {
            get { return _selectedDiagram; }
            set
            {
                _selectedDiagram = value;
                OnPropertyChanged(nameof(SelectedDiagram));
                OnPropertyChanged(nameof(IsDeleteEnabled));
                OnPropertyChanged(nameof(IsLoadEnabled));

                // In save mode, choosing an entry copies its name into DiagramName, e.g. selecting
                // "Orders" fills the name box with "Orders".
                if (SelectedDiagram != null && !string.IsNullOrEmpty(SelectedDiagram.Name) && IsSaveEnabled)
                {
                    DiagramName = SelectedDiagram.Name;
                }
            }
        }

        public bool IsSaveEnabled
        {
            get { return _diagramToSave != null; }
        }

        /// <summary>
        /// Delete and load both need a selection; the SelectedDiagram setter raises their change
        /// notifications.
        /// </summary>
        public bool IsDeleteEnabled
        {
            get { return SelectedDiagram != null; }
        }

        public bool IsLoadEnabled
        {
            get { return SelectedDiagram != null; }
        }

        public ICommand SaveDiagramCommand
        {
            // A new RelayCommand is created on each read; the target methods check their own
            // preconditions.
            get { return new RelayCommand(SaveDiagram, true); }
        }

        public ICommand LoadDiagramCommand
        {
            get { return new RelayCommand(LoadDiagram, true); }
        }

        public ICommand DeleteDiagramCommand
        {
            get { return new RelayCommand(DeleteDiagram, true); }
        }

        public ICommand RefreshDataCommand
        {
            get { return new RelayCommand(RefreshData, true); }
        }

        #endregion

        #region Methods

        private void SaveDiagram()
        {
            // Saving needs both a canvas and a non-empty name; otherwise the user is prompted and
            // nothing changes.
            if (_diagramToSave == null ||
                string.IsNullOrEmpty(_diagramName))
            {
                _dialog.Display("Set the diagram name you want to save.");
                return;
            }

            // The typed name is written onto the canvas before it is persisted.
            _diagramToSave.Name = DiagramName;

            // When Save returns false, the canvas and name are kept so the save can be retried.
            if (_diagramPersistance.Save(_diagramToSave))
            {
                RaiseDiagramSavedEvent(_diagramToSave);
                // After the event, save mode ends: the canvas is released, the save button is
                // disabled and the name is cleared.
                _diagramToSave = null;
                OnPropertyChanged(nameof(IsSaveEnabled));
                DiagramName = string.Empty;
                FetchDiagramsFromDatabase();
            }
        }

        private void LoadDiagram()
        {
            if (SelectedDiagram == null) return;

            // Loading is by the selected entry's Id; a null result leaves the window open and
            // raises nothing.
            var diagram = _diagramPersistance.Load(SelectedDiagram.Id);
            if (diagram == null)
                return;

            RaiseDiagramLoadedEvent(diagram);

            SavedDiagramsWindow?.Close();
        }

        private void DeleteDiagram()
        {
            if (SelectedDiagram == null) return;

            if (_diagramPersistance.Delete(SelectedDiagram.Id))
            {
                // Clearing the selection also disables delete and load through the setter's
                // notifications.
                SelectedDiagram = null;
                FetchDiagramsFromDatabase();
            }

        }

        private void FetchDiagramsFromDatabase()
        {
            var diagrams = _diagramPersistance.GetAllAvailable();
            // A null result keeps the current list unchanged.
            if (diagrams == null) return;

            SavedDiagrams = new ObservableCollection<DiagramNameAndItemCountDTO>(diagrams);
        }

        private void OnDbInitializationCompleted(object sender, EventArgs args)
        {
            // Unsubscribing first means the handler runs at most once per subscription.
            DatabaseHelper.Instance.InitializationCompleted -= OnDbInitializationCompleted;
            IsDbInitialized = true;
            FetchDiagramsFromDatabase();
        }

        private void RaiseDiagramLoadedEvent(CanvasViewModel diagram)
        {
            DiagramLoaded?.Invoke(this, diagram);
        }

        private void RaiseDiagramSavedEvent(CanvasViewModel diagram)
        {
            DiagramSaved?.Invoke(this, diagram);
        }


        private void RefreshData()
        {
            // Initialization is started without waiting for it; the list refreshes through
            // OnDbInitializationCompleted only if that handler was subscribed when this view model
            // was constructed.
            if (!DatabaseHelper.Instance.IsInitialized)
                DatabaseHelper.Instance.InitializeDbAsync();
            else
                FetchDiagramsFromDatabase();
        }
        #endregion
    }
}
