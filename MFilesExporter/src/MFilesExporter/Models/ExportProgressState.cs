using MFilesApi.Models;

namespace MFilesExporter.Models
{
    /// <summary>
    /// The wizard's steps for the progress diagram and the step the user is on.
    /// </summary>
    public class ExportProgressState
    {
        public ExportProgressState(NamedItem[] items, NamedItem currentItem)
        {
            Items = items;
            CurrentItem = currentItem;
        }

        public NamedItem[] Items { get; }
        public NamedItem CurrentItem { get; }
    }
}
