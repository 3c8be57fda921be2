/*
 * A Binding preset to Settings.Default in two-way mode, so a binding needs only the setting's
 * path; both constructors share that setup.
 */
using System.Windows.Data;
using AgileDataModeling.Properties;

namespace AgileDataModeling.Models
{
    public class BindableSettings : Binding
    {
        public BindableSettings()
        {
            Initialize();
        }

        public BindableSettings(string path) : base(path)
        {
            Initialize();
        }

        private void Initialize()
        {
            Source = Settings.Default;
            Mode = BindingMode.TwoWay;
        }
    }
}
