using System.Windows.Input;
using Newtonsoft.Json;
using UmlDiagramDesigner.Core;
using UmlDiagramDesigner.DTO;
using UmlDiagramDesigner.ViewModels.Commands;

namespace UmlDiagramDesigner.ViewModels
{
    /// <summary>
    /// Anything drawn on the canvas: diagram items and the relationships between them.
    /// </summary>
    public abstract class DiagramEntityViewModelBase : ViewModelBase
    {
        #region Fields

        private string _name;
        private bool _isSelected;

        #endregion

        #region Properties - Bindings

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        [JsonIgnore]
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        /// <summary>
        /// Asks the canvas that holds this entity to remove it.
        /// </summary>
        [JsonIgnore]
        public ICommand DeleteCommand
        {
            get { return new RelayCommand(() => Messenger.Send(new DeleteEntityDTO { EntityToDelete = this }), true); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The key of the style that draws this entity.
        /// </summary>
        public abstract string GetResourceStyleName();

        #endregion
    }
}
