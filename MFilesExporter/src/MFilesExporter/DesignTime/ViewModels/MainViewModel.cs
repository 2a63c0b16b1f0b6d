/*
 * Gives the XAML designer a main view model showing as visible.
 */
namespace MFilesExporter.DesignTime.ViewModels
{
    class MainViewModel
    {
        public bool IsVisible { get; set; }=true;
    }
}
