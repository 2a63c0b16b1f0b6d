/*
 * Contract that builds ExportParameters, called a plan, from ExportSettings.
 */
using MFilesExporter.Models;
using MFilesApi.Models;

namespace MFilesExporter.Factories
{
    public interface IExportPlanFactory
    {
        ExportParameters CreatePlan(ExportSettings settings);
    }
}
