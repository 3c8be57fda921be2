/*
 * Holds the geometry and labels of one diagram line. Each settable property except IsConnected
 * stores its value and then raises PropertyChanged, so bound views follow the change. Subclasses
 * vary the behaviour through the IsConnectable and CanBend overrides. Source and Target are plain
 * references that this class neither checks nor links back to.
 */
using System.Collections.Generic;
using System.Windows;
using UmlDiagramDesigner.Core.Enums;
using UmlDiagramDesigner.Core.Graph;
using UmlDiagramDesigner.ViewModels.DiagramItems;

namespace UmlDiagramDesigner.ViewModels.DiagramRelationships
{
    /// <summary>
    /// A line from a source item to a target item, with its end points, bends, multiplicities and
    /// label. Unless a kind says otherwise, a relationship is drawn on its own shortest line.
    /// </summary>
    public abstract class RelationshipViewModelBase : DiagramEntityViewModelBase, IAssociation<DiagramItemViewModelBase>
    {
        #region Fields

        /// <summary>
        /// End points in canvas coordinates. During a drag, MainWindow sets TargetPoint from
        /// e.GetPosition(DiagramCanvas).
        /// </summary>
        private Point _sourcePoint;
        private Point _targetPoint;
        private DiagramItemViewModelBase _source;
        private DiagramItemViewModelBase _target;
        /// <summary>
        /// Starts as an empty list, so a new relationship has no bend points.
        /// </summary>
        private ICollection<Point> _additionalPoints = new List<Point>();
        private MultiplicityType _sourceMultiplicity;
        private MultiplicityType _targetMultiplicity;
        private string _middleText;

        #endregion

        #region Properties - Bindings

        public Point SourcePoint
        {
            get { return _sourcePoint; }
            set
            {
                _sourcePoint = value;
                OnPropertyChanged(nameof(SourcePoint));
            }
        }

        public Point TargetPoint
        {
            get { return _targetPoint; }
            set
            {
                _targetPoint = value;
                OnPropertyChanged(nameof(TargetPoint));
            }
        }

        public DiagramItemViewModelBase Source
        {
            get { return _source; }
            set
            {
                _source = value;
                OnPropertyChanged(nameof(Source));
            }
        }

        public DiagramItemViewModelBase Target
        {
            get { return _target; }
            set
            {
                _target = value;
                OnPropertyChanged(nameof(Target));
            }
        }

        /// <summary>
        /// Adding or removing points inside the collection raises nothing here. Only assigning a
        /// new collection raises PropertyChanged from this class.
        /// </summary>
        public ICollection<Point> AdditionalPoints
        {
            get { return _additionalPoints; }
            set
            {
                _additionalPoints = value;
                OnPropertyChanged(nameof(AdditionalPoints));
            }
        }

        /// <summary>
        /// Unlike the other settable properties it raises no PropertyChanged, so bindings do not
        /// see a change to it.
        /// </summary>
        public bool IsConnected { get; set; }

        /// <summary>
        /// Whether relationships of this kind into one target join into one path.
        /// </summary>
        public virtual bool IsConnectable => false;

        /// <summary>
        /// True by default. A subclass overrides it to report that its line takes no bend points.
        /// </summary>
        public virtual bool CanBend => true;

        /// <summary>
        /// Set together with TargetMultiplicity and MiddleText by Apply in
        /// ForeignKeyRelationshipViewModelBase when the relationship dialog is confirmed.
        /// </summary>
        public MultiplicityType SourceMultiplicity
        {
            get { return _sourceMultiplicity; }
            set
            {
                _sourceMultiplicity = value;
                OnPropertyChanged(nameof(SourceMultiplicity));
            }
        }

        public MultiplicityType TargetMultiplicity
        {
            get { return _targetMultiplicity; }
            set
            {
                _targetMultiplicity = value;
                OnPropertyChanged(nameof(TargetMultiplicity));
            }
        }

        public string MiddleText
        {
            get { return _middleText; }
            set
            {
                _middleText = value;
                OnPropertyChanged(nameof(MiddleText));
            }
        }

        #endregion
    }
}
