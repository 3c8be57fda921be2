/*
 * Holds a trigger's name and event kind for binding; each setter raises change notification for
 * its property, even when the new value equals the old one.
 */
using UmlDiagramDesigner.Core.Enums;

namespace UmlDiagramDesigner.ViewModels.DependentElements
{
    /// <summary>
    /// A database trigger on an entity's table.
    /// </summary>
    public class TriggerViewModel : ViewModelBase
    {
        #region Fields

        private string _name;
        /// <summary>
        /// Holds TriggerEvent's default value until set.
        /// </summary>
        private TriggerEvent _event;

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

        public TriggerEvent Event
        {
            get { return _event; }
            set
            {
                _event = value;
                OnPropertyChanged(nameof(Event));
            }
        }

        #endregion
    }
}
