namespace UmlDiagramDesigner.Models.DiagramValidation
{
    /// <summary>
    /// Outcome of an EntityValidator check, with the message of the rule that failed.
    /// </summary>
    public class ValidationResult
    {
        public ValidationResult(bool successful)
        {
            Successful = successful;
        }

        public bool Successful { get; }

        public string ErrorMessage { get; set; }
    }
}
