using System.Collections.Generic;
using System.Linq;
using MFilesApi.Models;
using MFilesExporter.ViewModels.Wizard;

namespace MFilesExporter.Factories
{
    /// <summary>
    /// Offers each property of the classes as a folder-template placeholder, grouped by class.
    /// </summary>
    internal class PlaceHolderFactory
    {
        public IEnumerable<IPlaceHolderViewModel> Create(IEnumerable<ClassModel> classes)
        {
            return classes.SelectMany(c => c.ClassProperties.Select(p => new PlaceHolderViewModel { Group = c.Name, Name = p.Name }));
        }
    }
}
