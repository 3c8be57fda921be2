/*
 * Plain settable holder for the diagram entity view model to delete.
 */
using UmlDiagramDesigner.ViewModels;
namespace UmlDiagramDesigner.DTO
{
    public class DeleteEntityDTO
    {
        public DiagramEntityViewModelBase EntityToDelete { get; set; }
    }
}
