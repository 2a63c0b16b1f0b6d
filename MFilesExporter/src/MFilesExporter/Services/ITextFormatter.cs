namespace MFilesExporter.Services
{
    /// <summary>
    /// Turns a value into display text.
    /// </summary>
    internal interface ITextFormatter
    {
        string Format<T>(T value);
    }
}
