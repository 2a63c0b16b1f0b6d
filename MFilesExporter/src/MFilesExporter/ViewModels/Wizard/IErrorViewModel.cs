/*
 * Error display state: a message, flags for presence, confirmation and visibility, and SetError to
 * record a message.
 */
namespace MFilesExporter.ViewModels.Wizard
{
    public interface IErrorViewModel
    {
        string ErrorMessage { get; }
        bool HasError { get; }
        bool IsConfirmed { get; }
        bool IsVisible { get; }

        void SetError(string error);
    }
}
