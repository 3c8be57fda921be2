using AgileDataModeling.ViewModels;
namespace AgileDataModeling.DTO
{
    /// <summary>
    /// Carries the entity view model that a delete request names.
    /// </summary>
    public class DeleteEntityDTO
    {
        public DiagramEntityViewModelBase EntityToDelete { get; set; }
    }
}
