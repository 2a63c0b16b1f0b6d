namespace MFilesExporter.Models
{
    /// <summary>
    /// A message the user answers with OK, or with OK or Cancel.
    /// </summary>
    public class ConfirmationRequest
    {
        public ConfirmationRequest(string message, ConfirmationType type)
        {
            Message = message;
            Type = type;
        }

        public string Message { get; }
        public ConfirmationType Type { get; }
    }
}
