/*
 * Sequential enums from 0 that name the import provider and what queued an import task.
 */
namespace Talmevel.Data.Public.Models.MeetingIntegrationDiagnosticLogs
{
    public enum MeetingImportType
    {
        Zoom,
        Webex,
        Teams,
    }

    public enum MeetingImportTaskSource
    {
        Webhook,
        PollingWorker,
        BackendTool,
        AdminUI
    }
}
