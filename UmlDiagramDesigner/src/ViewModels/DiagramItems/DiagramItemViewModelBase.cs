using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Input;
using Newtonsoft.Json;
using UmlDiagramDesigner.Core;
using UmlDiagramDesigner.Core.Enums;
using UmlDiagramDesigner.Core.Graph;
using UmlDiagramDesigner.Helpers;
using UmlDiagramDesigner.ViewModels.Commands;
using UmlDiagramDesigner.ViewModels.DiagramRelationships;

namespace UmlDiagramDesigner.ViewModels.DiagramItems
{
    /// <summary>
    /// A box on the canvas: its position and size, the relationships that touch it, and the
    /// connection points on its border. As a vertex its neighbours are the targets of its outgoing
    /// relationships, or the sources of its incoming ones when reverted.
    /// </summary>
    public abstract class DiagramItemViewModelBase : DiagramEntityViewModelBase, IPointProvider, IIndexedVertex
    {
        #region Fields

        private double _leftPosition;
        private double _topPosition;
        private double _width;
        private double _height;
        private double _minWidth = 80;
        private double _minHeight = 40;
        private int _zIndex;

        #endregion

        #region Constructors

        protected DiagramItemViewModelBase()
        {
            PointDistributor = new PointDistributor(this);
        }

        #endregion

        #region Properties - Bindings

        public double LeftPosition
        {
            get { return _leftPosition; }
            set
            {
                _leftPosition = value;
                OnPropertyChanged(nameof(LeftPosition));
            }
        }

        public double TopPosition
        {
            get { return _topPosition; }
            set
            {
                _topPosition = value;
                OnPropertyChanged(nameof(TopPosition));
            }
        }

        public double Width
        {
            get { return _width; }
            set
            {
                _width = value;
                OnPropertyChanged(nameof(Width));
            }
        }

        public double Height
        {
            get { return _height; }
            set
            {
                _height = value;
                OnPropertyChanged(nameof(Height));
            }
        }

        public double MinWidth
        {
            get { return _minWidth; }
            set
            {
                _minWidth = value;
                OnPropertyChanged(nameof(MinWidth));
            }
        }

        public double MinHeight
        {
            get { return _minHeight; }
            set
            {
                _minHeight = value;
                OnPropertyChanged(nameof(MinHeight));
            }
        }

        public int ZIndex
        {
            get { return _zIndex; }
            set
            {
                _zIndex = value;
                OnPropertyChanged(nameof(ZIndex));
            }
        }

        /// <summary>
        /// The item's bounds in whole pixels.
        /// </summary>
        [JsonIgnore]
        public System.Drawing.Rectangle Rectangle
        {
            get { return new System.Drawing.Rectangle((int)LeftPosition, (int)TopPosition, (int)Width, (int)Height); }
        }

        public ObservableCollection<RelationshipViewModelBase> Relationships { get; } =
            new ObservableCollection<RelationshipViewModelBase>();

        [JsonIgnore]
        public PointDistributor PointDistributor { get; }

        /// <summary>
        /// Asks the canvas that holds this item to select it alone.
        /// </summary>
        [JsonIgnore]
        public ICommand ItemSelectedCommand
        {
            get { return new RelayCommand(() => Messenger.Send(this), true); }
        }

        [JsonIgnore]
        public int Index { get; set; }

        [JsonIgnore]
        public int LowLink { get; set; }

        /// <summary>
        /// True while the item is being read: a loaded item keeps the lists it was saved with, as
        /// its relationships are not yet linked to their ends.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        #endregion

        #region Methods

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            IsDeserializing = true;
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            IsDeserializing = false;
        }

        public IEnumerable<T> GetOutgoingRelationships<T>() where T : RelationshipViewModelBase
        {
            return Relationships.OfType<T>().Where(relationship => relationship.Source == this);
        }

        public IEnumerable<T> GetIncomingRelationships<T>() where T : RelationshipViewModelBase
        {
            return Relationships.OfType<T>().Where(relationship => relationship.Target == this);
        }

        public Point[] GetAvailablePoints()
        {
            return Rectangle.GetPoints().ToArray();
        }

        /// <summary>
        /// The points on the side this item turns to another item that lies as position says.
        /// </summary>
        public Point[] GetAvailablePoints(RelativePosition position)
        {
            return Rectangle.GetPoints(position).ToArray();
        }

        public IEnumerable<IVertex> GetNeighbours(bool revert = false)
        {
            return GetIndexedNeighbours(revert);
        }

        public IEnumerable<IVertex> GetNeighbours<T>(bool revert = false) where T : class
        {
            return GetIndexedNeighbours<T>(revert);
        }

        public IEnumerable<IIndexedVertex> GetIndexedNeighbours(bool revert = false)
        {
            return GetIndexedNeighbours<RelationshipViewModelBase>(revert);
        }

        /// <summary>
        /// Follows only relationships of type T.
        /// </summary>
        public IEnumerable<IIndexedVertex> GetIndexedNeighbours<T>(bool revert = false) where T : class
        {
            return revert
                ? GetIncomingRelationships<RelationshipViewModelBase>().Where(r => r is T).Select(r => r.Source)
                : GetOutgoingRelationships<RelationshipViewModelBase>().Where(r => r is T).Select(r => r.Target);
        }

        #endregion
    }
}
