/*
 * Holds a settable Group and Name for IPlaceHolderViewModel.
 */
namespace MFilesExporter.ViewModels.Wizard
{
    internal class PlaceHolderViewModel : IPlaceHolderViewModel
    {
        public string Group { get; set; }
        public string Name { get; set; }
    }
}
