using System.Collections.ObjectModel;
using UmlDiagramDesigner.Models.Attributes;
using UmlDiagramDesigner.ViewModels.DependentElements;

namespace UmlDiagramDesigner.ViewModels.DiagramItems
{
    /// <summary>
    /// A class of the diagram, which becomes a class or a table in the generated code.
    /// </summary>
    [Associatable]
    public class EntityDiagramItemViewModel : DiagramItemViewModelBase
    {
        #region Fields

        private ObservableCollection<AttributeViewModel> _attributes = new ObservableCollection<AttributeViewModel>();
        private ObservableCollection<TriggerViewModel> _triggers = new ObservableCollection<TriggerViewModel>();

        #endregion

        #region Properties - Bindings

        public ObservableCollection<AttributeViewModel> Attributes
        {
            get { return _attributes; }
            set
            {
                _attributes = value;
                OnPropertyChanged(nameof(Attributes));
            }
        }

        public ObservableCollection<TriggerViewModel> Triggers
        {
            get { return _triggers; }
            set
            {
                _triggers = value;
                OnPropertyChanged(nameof(Triggers));
            }
        }

        #endregion

        #region Methods

        public override string GetResourceStyleName()
        {
            return "EntityDiagramItemStyle";
        }

        #endregion
    }
}
