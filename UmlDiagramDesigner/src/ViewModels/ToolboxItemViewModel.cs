using System;

namespace UmlDiagramDesigner.ViewModels
{
    /// <summary>
    /// One tool of the toolbox: the item or relationship type it creates and an item's default size.
    /// </summary>
    public class ToolboxItemViewModel : ViewModelBase
    {
        public string Name { get; set; }

        public Type DiagramItemType { get; set; }

        public double DefaultWidth { get; set; }

        public double DefaultHeight { get; set; }
    }
}
