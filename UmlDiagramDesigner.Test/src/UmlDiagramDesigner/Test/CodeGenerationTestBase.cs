/*
 * Builds a test Diagram by deserializing entities from JSON, setting them as a new canvas view
 * model's items, and converting that canvas to the data model.
 */
using System.Collections.ObjectModel;
using UmlDiagramDesigner.DAL.Serialization;
using UmlDiagramDesigner.Data;
using UmlDiagramDesigner.Models;
using UmlDiagramDesigner.ViewModels;

namespace UmlDiagramDesigner.Test
{
    public abstract class CodeGenerationTestBase
    {
        private readonly ISerializer _serializer = new JsonSerializer();

        public Diagram GetOrderDiagram()
        {
            var canvasViewModel = new CanvasViewModel();
            // Deserialize takes no arguments, so the serializer itself decides where the entities
            // come from.
            var entities = _serializer.Deserialize();
            canvasViewModel.Items = new ObservableCollection<DiagramEntityViewModelBase>(entities);
            var diagramToDataModelConverter = new DiagramToDataModelConverter();
            return diagramToDataModelConverter.Convert(canvasViewModel);
        }
    }
}
