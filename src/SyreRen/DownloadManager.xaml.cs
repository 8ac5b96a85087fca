/*
 * Runs the single download progress window and connects the media download controller to the rest
 * of the program. Callers queue media with Start or AddMediaDownloader; each eligible media
 * becomes a Media control, is handed to the controller, and the controller is then started. The
 * controller's progress, error and all-done events, together with the file and media completion
 * calls, are raised again as this window's OnProgressUpdate, ExceptionOccured and
 * OnDownloadCompleted events, each completion tagged with a DownloadCompletedType. Closing the
 * window only hides it, so the same instance keeps its state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Threading;
using System.Windows;

namespace SyreRen
{
    /// <summary>
    /// The download progress window: one Media control a media, downloaded one media at a time.
    /// A single instance serves the whole program; closing it only hides it.
    /// </summary>
    public partial class DownloadManager : Window
    {
        private static DownloadManager instance;
        private MediaDownloadController mediaDownloadController;
        /// <summary>
        /// Becomes false in Start and is never set back to true.
        /// </summary>
        private bool isFirstOccurance = true;
        private string currentRepository = string.Empty;

        public event EventHandler<DownloadCompletedEventArgs> OnDownloadCompleted;
        public event ProgressDelegate OnProgressUpdate;
        public event Action ExceptionOccured;

        public static DownloadManager Instance
        {
            get
            {
                if (instance == null)
                {
                    // The first access creates the window, so it must happen on a UI thread; later
                    // calls from other threads reach the window through its Dispatcher.
                    instance = new DownloadManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// True until the first download is started.
        /// </summary>
        public bool IsFirstOccurance
        {
            get { return isFirstOccurance; }
        }

        /// <summary>
        /// The server the media of this session come from.
        /// </summary>
        public string CurrentRepository
        {
            get { return currentRepository; }
        }

        internal MediaDownloadController MediaDownloadController
        {
            get { return mediaDownloadController; }
        }

        private DownloadManager()
        {
            InitializeComponent();

            // The controller exists before any Media: the Media constructor subscribes to it.
            mediaDownloadController = new MediaDownloadController();
            mediaDownloadController.OnControllerProgressUpdate += new ProgressDelegate(Controller_OnProgressUpdate);
            mediaDownloadController.ExceptionOccured += Controller_ExceptionOccured;
            mediaDownloadController.AllMediaDownloadCompleted += Controller_AllMediaDownloadCompleted;
        }

        /// <summary>
        /// Starts the first downloads of the session from the repository.
        /// </summary>
        public void Start(List<MediaInfo> medias, string repositoryUrl)
        {
            // Set before queueing, so IsFirstOccurance is false even when none of the media turns
            // out to be eligible.
            isFirstOccurance = false;
            // Kept so that the all-done event can name the repository.
            currentRepository = repositoryUrl;
            AddMediaDownloader(medias);
        }

        /// <summary>
        /// Queues the media that are not queued, downloading or paused already.
        /// </summary>
        public void AddMediaDownloader(List<MediaInfo> medias)
        {
            // Calls from worker threads run synchronously on the window's thread, because the
            // Media controls are created and added to MediaPanel there.
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(() => AddMediaDownloader(medias));
                return;
            }

            List<Media> newMedias = new List<Media>();
            foreach (MediaInfo eachMedia in medias)
            {
                // Duplicates are only logged: given three media where one is already downloading,
                // two Media controls are created.
                if (!mediaDownloadController.IsMediaEligible(eachMedia))
                {
                    Logger.WriteToLog("Media " + eachMedia.MEDIANAME + " is already in the download queue.");
                    continue;
                }
                Media media = new Media(eachMedia, eachMedia.MEDIADOWNLOADLOCATION, eachMedia.USERACTION, eachMedia.MEDIAPATH, eachMedia.bDownloadInUIMode);
                media.Controller.MediaDownloadCompletedWithExceptions += new DelMediaDownloadCompletedWithExceptions(OnMediaDownloadCompletedWithExceptions);
                // Only UI-mode media get a visible control; the others are still queued and
                // downloaded.
                if (eachMedia.bDownloadInUIMode)
                {
                    MediaPanel.Children.Add(media);
                }
                newMedias.Add(media);
            }

            // The new media are handed over before StartDownload, which still runs with an empty
            // list when every media was skipped.
            mediaDownloadController.ControlMediaDownload(newMedias);
            mediaDownloadController.StartDownload();
        }

        /// <summary>
        /// Shows the progress window in front.
        /// </summary>
        public void ViewDownloadProgress()
        {
            Show();
            if (WindowState == WindowState.Minimized)
            {
                WindowState = WindowState.Normal;
            }
            Activate();
        }

        internal void OnFileDownloadCompleted(Thread thread, string mediaPath)
        {
            // thread.Name is the file URL and becomes the event's path argument; the install and
            // release-type values stay null for files.
            RaiseDownloadCompleted(new DownloadCompletedEventArgs(thread.Name, DownloadCompletedType.File, mediaPath, null, null, null));
        }

        internal void OnMediaDownloadCompleted(Media media, string mediaPath)
        {
            // Only the hotfix media type maps to HOTFIX; any other type, including an unknown one,
            // is reported as BASE.
            ReleaseType releaseType = media.MediaType == Constants.MEDIATYPE_HOTFIX ? ReleaseType.HOTFIX : ReleaseType.BASE;
            RaiseDownloadCompleted(new DownloadCompletedEventArgs(media.DownloadPath, DownloadCompletedType.Media, mediaPath,
                media.InstallAfterDownload, media.InstallHotfixWithBase, releaseType));
        }

        private void OnMediaDownloadCompletedWithExceptions(Media media)
        {
            Logger.WriteToLog("Download of " + media.MediaName + " ended with errors.");
            if (ExceptionOccured != null)
            {
                ExceptionOccured();
            }
        }

        private void Controller_ExceptionOccured(int notStartedOrInterruptedDownloads, string errorMessage, HttpStatusCode errorStatusCode)
        {
            Logger.WriteToLog("Download interrupted (" + errorStatusCode + "): " + errorMessage);
            if (ExceptionOccured != null)
            {
                ExceptionOccured();
            }
        }

        private void Controller_AllMediaDownloadCompleted()
        {
            // The all-done event carries the session's repository in place of a download path.
            RaiseDownloadCompleted(new DownloadCompletedEventArgs(currentRepository, DownloadCompletedType.AllMedia, null, null, null, null));
        }

        private void Controller_OnProgressUpdate(string mediaName, long bytesDownloaded)
        {
            if (OnProgressUpdate != null)
            {
                OnProgressUpdate(mediaName, bytesDownloaded);
            }
        }

        private void RaiseDownloadCompleted(DownloadCompletedEventArgs e)
        {
            if (OnDownloadCompleted != null)
            {
                OnDownloadCompleted(this, e);
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // The window is shown again with ViewDownloadProgress: hide it.
            e.Cancel = true;
            Hide();
        }
    }
}
