/*
 * Two confirmation styles: OkCancel, which is 0 and the default, or Ok alone.
 */
namespace MFilesExporter.Models
{
    public enum ConfirmationType
    {
        OkCancel,
        Ok
    }
}
