namespace UmlDiagramDesigner.Data
{
    /// <summary>
    /// The attribute that identifies a class's rows.
    /// </summary>
    public class PrimaryKey : DataAttribute
    {
    }
}
