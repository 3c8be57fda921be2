using System.Configuration;

namespace UmlDiagramDesigner.Properties
{
    /// <summary>
    /// The program's user settings: connector routing and the local database file.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Distance in pixels between the candidate connection points on an item's border.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("10")]
        public int PathFindingSensitivity
        {
            get { return (int)this[nameof(PathFindingSensitivity)]; }
            set { this[nameof(PathFindingSensitivity)] = value; }
        }

        /// <summary>
        /// Pixels within which two points count as lying on one row or column.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("10")]
        public int PathFindingTolerance
        {
            get { return (int)this[nameof(PathFindingTolerance)]; }
            set { this[nameof(PathFindingTolerance)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("1")]
        public int PathFindingEffort
        {
            get { return (int)this[nameof(PathFindingEffort)]; }
            set { this[nameof(PathFindingEffort)] = value; }
        }

        /// <summary>
        /// The SQLite file that holds the saved diagrams.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("UmlDiagramDesigner.sqlite")]
        public string DatabaseFile
        {
            get { return (string)this[nameof(DatabaseFile)]; }
            set { this[nameof(DatabaseFile)] = value; }
        }
    }
}
