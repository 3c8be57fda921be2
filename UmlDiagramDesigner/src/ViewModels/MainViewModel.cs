using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using UmlDiagramDesigner.CodeGeneration;
using UmlDiagramDesigner.CodeGeneration.ConcreteGenerators;
using UmlDiagramDesigner.CodeGeneration.Enums;
using UmlDiagramDesigner.Core;
using Messenger = UmlDiagramDesigner.Core.Messenger;
using UmlDiagramDesigner.Models;
using UmlDiagramDesigner.Models.DiagramValidation;
using UmlDiagramDesigner.Services;
using UmlDiagramDesigner.ViewModels.Commands;
using UmlDiagramDesigner.ViewModels.DiagramItems;
using UmlDiagramDesigner.ViewModels.DiagramRelationships;
using UmlDiagramDesigner.ViewModels.InputForms;

namespace UmlDiagramDesigner.ViewModels
{
    /// <summary>
    /// The main window's state: the open diagram, the toolbox and the window's commands. The window
    /// sets the delegates that show its dialogs.
    /// </summary>
    public class MainViewModel : ViewModelBase
    {
        #region Fields

        private readonly IDialogService _dialogService;
        private CanvasViewModel _canvas;
        private ToolboxItemViewModel _selectedTool;

        #endregion

        #region Constructors

        public MainViewModel() : this(new WpfDialogService())
        {
        }

        public MainViewModel(IDialogService dialogService)
        {
            _dialogService = dialogService;
            Toolbox = new[]
            {
                new ToolboxItemViewModel { Name = "Entity", DiagramItemType = typeof(EntityDiagramItemViewModel), DefaultWidth = 220, DefaultHeight = 160 },
                new ToolboxItemViewModel { Name = "View", DiagramItemType = typeof(ViewDiagramItemViewModel), DefaultWidth = 180, DefaultHeight = 120 },
                new ToolboxItemViewModel { Name = "Association", DiagramItemType = typeof(AssociationViewModel) },
                new ToolboxItemViewModel { Name = "Aggregation", DiagramItemType = typeof(AggregationViewModel) },
                new ToolboxItemViewModel { Name = "Composition", DiagramItemType = typeof(CompositionViewModel) },
                new ToolboxItemViewModel { Name = "Inheritance", DiagramItemType = typeof(InheritanceViewModel) },
                new ToolboxItemViewModel { Name = "Dependency", DiagramItemType = typeof(DependencyViewModel) }
            };
            ReplaceCanvas(new CanvasViewModel());
            Messenger.Register<ForeignKeyRelationshipViewModelBase>(this, relationship =>
            {
                if (Canvas.Items.Contains(relationship))
                    EditRelationship(relationship);
            });
        }

        #endregion

        #region Properties - Bindings

        public CanvasViewModel Canvas
        {
            get { return _canvas; }
            private set
            {
                _canvas = value;
                OnPropertyChanged(nameof(Canvas));
            }
        }

        public IEnumerable<ToolboxItemViewModel> Toolbox { get; }

        /// <summary>
        /// The chosen tool; a relationship tool makes a drag on the canvas draw a relationship.
        /// </summary>
        public ToolboxItemViewModel SelectedTool
        {
            get { return _selectedTool; }
            set
            {
                _selectedTool = value;
                OnPropertyChanged(nameof(SelectedTool));
            }
        }

        public Type SelectedRelationshipType =>
            typeof(RelationshipViewModelBase).IsAssignableFrom(SelectedTool?.DiagramItemType) ? SelectedTool.DiagramItemType : null;

        /// <summary>
        /// Shows a form in the input-form window; true when it closed with OK.
        /// </summary>
        public Func<InputFormViewModelBase, bool> ShowInputForm { get; set; }

        /// <summary>
        /// Shows the saved-diagrams window, saving the given diagram, or only opening when null.
        /// </summary>
        public Action<CanvasViewModel> ShowSavedDiagrams { get; set; }

        /// <summary>
        /// Asks where to write generated code, from a file name and an extension; null when cancelled.
        /// </summary>
        public Func<string, string, string> AskSaveFilePath { get; set; }

        public Action ShowSettings { get; set; }

        public ICommand NewCommand
        {
            get { return new RelayCommand(() => { if (ConfirmDiscardChanges()) ReplaceCanvas(new CanvasViewModel()); }, true); }
        }

        public ICommand OpenCommand
        {
            get { return new RelayCommand(() => { if (ConfirmDiscardChanges()) ShowSavedDiagrams?.Invoke(null); }, true); }
        }

        public ICommand SaveCommand
        {
            get { return new RelayCommand(() => ShowSavedDiagrams?.Invoke(Canvas), true); }
        }

        /// <summary>
        /// Takes the LanguageToGenerate to write as its parameter.
        /// </summary>
        public ICommand GenerateCodeCommand
        {
            get { return new RelayCommand(language => GenerateCode((LanguageToGenerate)language)); }
        }

        public ICommand SettingsCommand
        {
            get { return new RelayCommand(() => ShowSettings?.Invoke(), true); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Makes the diagram the open one and tracks its changes from here.
        /// </summary>
        public void ReplaceCanvas(CanvasViewModel canvas)
        {
            Canvas?.Unregister();
            canvas.DialogService = _dialogService;
            Canvas = canvas;
            ChangeTracker.Instance.Track(canvas);
        }

        /// <summary>
        /// A saved diagram counts as unchanged from here.
        /// </summary>
        public void OnDiagramSaved(CanvasViewModel canvas)
        {
            if (canvas == Canvas)
                ChangeTracker.Instance.Track(canvas);
        }

        /// <summary>
        /// True when the open diagram has no unsaved changes or the user agrees to drop them.
        /// </summary>
        public bool ConfirmDiscardChanges()
        {
            return !ChangeTracker.Instance.IsTracking || !ChangeTracker.Instance.HasChanged(Canvas) ||
                   _dialogService.Ask("The diagram has unsaved changes. Discard them?");
        }

        /// <summary>
        /// Creates a dropped toolbox item after asking its name.
        /// </summary>
        public DiagramItemViewModelBase DropToolboxItem(ToolboxItemViewModel toolboxItem, Point canvasPosition)
        {
            var input = new TextInputViewModel { InputValueName = $"{toolboxItem.Name} name" };
            if (ShowInputForm?.Invoke(input) != true)
                return null;

            var item = Canvas.AddItem(toolboxItem, canvasPosition);
            if (item != null)
                item.Name = input.Text;
            return item;
        }

        /// <summary>
        /// Completes a dragged relationship; a foreign-key relationship then opens its dialog.
        /// </summary>
        public RelationshipViewModelBase CompleteRelationship(TemporaryRelationship relationship, Point point)
        {
            var completed = Canvas.CompleteRelationship(relationship, point);
            if (completed is ForeignKeyRelationshipViewModelBase foreignKeyRelationship)
                EditRelationship(foreignKeyRelationship);
            return completed;
        }

        /// <summary>
        /// Opens the relationship dialog; OK applies its values to the relationship.
        /// </summary>
        private void EditRelationship(ForeignKeyRelationshipViewModelBase relationship)
        {
            var input = new RelationshipInputViewModel(relationship);
            if (ShowInputForm?.Invoke(input) == true)
                relationship.Apply(input.SourceMultiplicity, input.TargetMultiplicity, input.MiddleText, input.SourceForeignKey);
        }

        public static GeneratorBase CreateGenerator(LanguageToGenerate language)
        {
            switch (language)
            {
                case LanguageToGenerate.Java:
                    return new JavaGenerator(new JavaProperties());
                case LanguageToGenerate.CSharp:
                    return new CSharpGenerator(new CSharpProperties());
                case LanguageToGenerate.SmallTalk:
                    return new SmallTalkGenerator(new SmallTalkProperties());
                case LanguageToGenerate.Sql:
                    return new SqlGenerator(new TablePerTypeGenerator(new MsSqlProperties()));
                default:
                    throw new ArgumentOutOfRangeException(nameof(language));
            }
        }

        /// <summary>
        /// Checks the diagram and writes its code in the language to the file the user picks; what
        /// cannot be converted, generated or written is shown.
        /// </summary>
        private void GenerateCode(LanguageToGenerate language)
        {
            try
            {
                var generator = CreateGenerator(language);
                var code = GenerateCode(generator);
                if (code == null)
                    return;

                var path = AskSaveFilePath?.Invoke(Canvas.Name ?? DiagramToDataModelConverter.DefaultDiagramName, generator.FileExtension);
                if (path != null)
                    File.WriteAllText(path, code);
            }
            catch (Exception ex)
            {
                _dialogService.Display(ex, "Error occured while generating code.");
            }
        }

        /// <summary>
        /// The diagram's code, or null when an entity or an inheritance cycle fails the checks; the
        /// failure is shown with the entities it names.
        /// </summary>
        public string GenerateCode(GeneratorBase generator)
        {
            var validator = new EntityValidator();
            foreach (var entity in Canvas.Items.OfType<EntityDiagramItemViewModel>())
            {
                var failure = new[]
                    {
                        validator.ValidateName(entity.Name ?? string.Empty),
                        validator.Validate(entity.Attributes),
                        validator.Validate(entity.Triggers)
                    }
                    .FirstOrDefault(result => !result.Successful);

                if (failure != null)
                {
                    _dialogService.Display($"{entity.Name}: {failure.ErrorMessage}");
                    return null;
                }
            }

            var cycle = new TarjansAlgorithm().DetectCycles<InheritanceViewModel>(Canvas).FirstOrDefault();
            if (cycle != null)
            {
                _dialogService.Display("Inheritance cycle between " +
                                       string.Join(", ", cycle.OfType<DiagramEntityViewModelBase>().Select(e => e.Name)));
                return null;
            }

            return generator.GenerateCode(new DiagramToDataModelConverter().Convert(Canvas));
        }

        #endregion
    }
}
