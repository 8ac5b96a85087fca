/*
 * Declares the callback signatures that carry download progress, per-file results and per-media
 * results between file downloaders, media controls and the download controller. The file-level
 * ones identify a download by its thread, and the media-level ones pass the Media object. The
 * error ones also carry an HTTP status code alongside the message.
 */
using System.Net;
using System.Threading;

namespace SyreRen
{
    // Download progress: bytes added (or taken back) for a media.
    public delegate void ProgressDelegate(string mediaName, long bytesDownloaded);
    public delegate void DelegateUpdateProgessCallback(string mediaName, long bytesDownloaded);

    // File downloader events. thread.Name is the file URL.
    public delegate void DelegateDownloadComplete(Thread thread, string mediaPath);
    public delegate void StopAllDownloads(Thread thread, string errorMessage, HttpStatusCode errorStatusCode);
    public delegate void CancelParallelThreadDownload(string mediaName);
    public delegate void ExceptionInFileDownloaderDelegate(Thread thread);

    // Media and controller events.
    public delegate void DelMediaDownloadComplete(Media media, string mediaPath);
    public delegate void DelMediaDownloadCompletedWithExceptions(Media media);
    public delegate void ExceptionOccured(int notStartedOrInterruptedDownloads, string errorMessage, HttpStatusCode errorStatusCode);
    public delegate void PauseMediaDownload(bool isPaused, Media media);
    public delegate void ResumeMediaDownload(bool isResumed, Media media);
    public delegate void CancelMediaDownload(Media media);
    public delegate void AllMediaDownloadCompleted();
}
