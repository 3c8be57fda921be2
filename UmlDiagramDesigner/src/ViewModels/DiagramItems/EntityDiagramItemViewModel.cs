using System;
using System.Collections.ObjectModel;
using System.Linq;
using UmlDiagramDesigner.Models.Attributes;
using UmlDiagramDesigner.ViewModels.DependentElements;
using UmlDiagramDesigner.ViewModels.DiagramRelationships;

namespace UmlDiagramDesigner.ViewModels.DiagramItems
{
    /// <summary>
    /// A class of the diagram, which becomes a class or a table in the generated code.
    /// </summary>
    [Associatable]
    public class EntityDiagramItemViewModel : DiagramItemViewModelBase
    {
        #region Fields

        private ObservableCollection<AttributeViewModel> _attributes;
        private ObservableCollection<TriggerViewModel> _triggers = new ObservableCollection<TriggerViewModel>();

        #endregion

        #region Constructors

        public EntityDiagramItemViewModel()
        {
            Attributes = new ObservableCollection<AttributeViewModel>();
        }

        #endregion

        #region Properties - Bindings

        public ObservableCollection<AttributeViewModel> Attributes
        {
            get { return _attributes; }
            set
            {
                if (_attributes != null)
                    _attributes.CollectionChanged -= OnAttributesChanged;
                _attributes = value;
                _attributes.CollectionChanged += OnAttributesChanged;
                OnPropertyChanged(nameof(Attributes));
                OnAttributesChanged(this, EventArgs.Empty);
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

        /// <summary>
        /// The views that depend on this entity list its attributes as they are now. A loaded
        /// diagram's views keep the lists they were saved with.
        /// </summary>
        private void OnAttributesChanged(object sender, EventArgs e)
        {
            if (IsDeserializing) return;
            foreach (var view in GetIncomingRelationships<DependencyViewModel>().Select(dependency => dependency.Source)
                         .OfType<ViewDiagramItemViewModel>())
                view.RefreshAttributes();
        }

        public override string GetResourceStyleName()
        {
            return "EntityDiagramItemStyle";
        }

        #endregion
    }
}
