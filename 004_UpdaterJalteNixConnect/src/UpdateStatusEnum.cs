/*
 * Stages and failures of an update, from no status through download and copy to finished or an
 * error.
 */
namespace Updater_JalteNixConnect
{
    public enum UpdateStatusEnum
    {
        undefined,
        DownloadURLMissing,
        UpdateStarted,
        DownloadStarted,
        UpdateinProcess,
        UpdateFinished,
        ErrorDownloadUpdate,
        ErrorCopyUpdate
    }
}
