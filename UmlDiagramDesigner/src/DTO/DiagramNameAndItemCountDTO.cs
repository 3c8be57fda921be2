namespace UmlDiagramDesigner.DTO
{
    /// <summary>
    /// One saved diagram as the saved-diagrams list shows it.
    /// </summary>
    public class DiagramNameAndItemCountDTO
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public int ItemCount { get; set; }
    }
}
