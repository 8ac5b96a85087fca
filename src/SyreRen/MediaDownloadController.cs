/*
 * Starts queued media downloads one per call of StartDownload, keeping a queue of pending and
 * running media and a separate list of paused ones. ControlMediaDownload appends each media to the
 * queue and subscribes to its completion, failure, pause, resume, cancel and progress events. The
 * completion, failure-removal and cancel handlers each drop the media from its list and call
 * StartDownload again, so the queue advances through these callbacks. StartDownload does nothing
 * while any queued media is marked active. Both lists are guarded by one static lock, and the
 * all-done event fires once both lists are empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Net;
using System.Security.Cryptography;
using SyreRen;

namespace SyreRen
{
    internal class MediaDownloadController
    {
        private List<Media> mediasTobeDownloaded = new List<Media>();
        private List<Media> pausedMedias = new List<Media>();
        private bool isExceptionOccured;
        /// <summary>
        /// Static, so every controller instance locks on the same object; it guards
        /// mediasTobeDownloaded and pausedMedias.
        /// </summary>
        private static object _lockObject = new object();

        public event ProgressDelegate OnControllerProgressUpdate;
        public event ExceptionOccured ExceptionOccured;
        public event AllMediaDownloadCompleted AllMediaDownloadCompleted;
        public event ResumeMediaDownload ResumeDownload;
        public bool ISEXCEPTIONOCCURED
        {
            set { isExceptionOccured = value; }
        }

        internal MediaDownloadController()
        {
        }

        /// <summary>
        /// Clears the failure flag here and on every queued media's controller, then restarts the
        /// queue through StartDownload.
        /// </summary>
        internal void OnDownloadExceptionResolved()
        {
            this.isExceptionOccured = false;
            foreach (Media _eachMedia in mediasTobeDownloaded)
            {
                _eachMedia.Controller.IsExceptionOccured = false;
            }

            StartDownload();
        }

        /// <summary>
        /// Sets the failure flag, then calls each subscriber through BeginInvoke, so the handlers
        /// run asynchronously and this method returns without waiting for them.
        /// </summary>
        private void OnExceptionOccured(int number,string errorMessage,HttpStatusCode errorStatusCode)
        {
            this.isExceptionOccured = true;
            Delegate[] exptDelList = ExceptionOccured.GetInvocationList();
            foreach (Delegate del in exptDelList)
            {
                ((ExceptionOccured)del).BeginInvoke(number,errorMessage,errorStatusCode, null, null);
            }
        }
        /// <summary>
        /// StartDownload uses this as its gate, so any queued media left with isActive set blocks
        /// further starts.
        /// </summary>
        internal bool IsAnyMediaGettingDownloaded
        {
            get
            {
                lock (_lockObject)
                {
                    return (mediasTobeDownloaded.Where(media => media.isActive)).Any<Media>();
                }
            }
        }
        private void media_OnResumeMediaDownload(bool isResumed, Media resumedMedia)
        {
            lock (_lockObject)
            {
                pausedMedias.Remove(resumedMedia);
            }
            // Canceled and paused media don't count, and neither does any media sharing the
            // resumed media's name.
            bool _anyOtherMediaRunning = (mediasTobeDownloaded.Where
                                            (media => media.IsStarted && !media.IsCanceled
                                                       && !media.IsPaused && 
                                                        media.MediaName != resumedMedia.MediaName)).Any();
            // The media resumes at once only when nothing else is running; otherwise it waits in
            // the queue for a later StartDownload.
            if (!_anyOtherMediaRunning)
            {
                resumedMedia.isActive = true;
                ResumeDownload(true, resumedMedia);
            }
            
            lock (_lockObject)
            {
                // Inserted at the front so the next StartDownload snapshot reaches it before older
                // entries, e.g. queue [B, C] becomes [A, B, C].
                mediasTobeDownloaded.Insert(0, resumedMedia);
            }
        }

        private void media_OnPauseMediaDownload(bool isPaused, Media pausedMedia)
        {
            lock (_lockObject)
            {
                pausedMedias.Add(pausedMedia);
                mediasTobeDownloaded.Remove(pausedMedia);
            }

            // With exactly two paused media no other download is started; with any other count,
            // StartDownload picks the next queued media.
            if (pausedMedias.Count == 2)
                return;

            StartDownload();
        }
        /// <summary>
        /// It starts nothing itself, so StartDownload must follow. A media passed twice is queued
        /// twice and gets each handler subscribed twice.
        /// </summary>
        internal void ControlMediaDownload(List<Media> _medias)
        {
            for (int i = 0; i < _medias.Count; i++)
            {
                Media eachMedia = _medias[i];
                eachMedia.Controller.MediaDownloadCompleted += new DelMediaDownloadComplete(OnMediaDownloadCompleted);
                eachMedia.Controller.ExceptionOccured += new ExceptionOccured(OnExceptionOccured);
                eachMedia.OnPauseMediaDownload += new PauseMediaDownload(media_OnPauseMediaDownload);
                eachMedia.OnResumeMediaDownload += new ResumeMediaDownload(media_OnResumeMediaDownload);
                eachMedia.OnCancelMediaDownload += new CancelMediaDownload(media_OnCancelMediaDownload);
                eachMedia.OnMediaProgressUpdate += new ProgressDelegate(media_OnProgressMediaUpdate);
                eachMedia.Controller.MediaDownloadCompletedWithExceptions += new DelMediaDownloadCompletedWithExceptions(RemoveExceptionOccuredMediaAndStartNextMedia);
                this.mediasTobeDownloaded.Add(eachMedia);
            }
        }

        private void media_OnProgressMediaUpdate(string mediaName, long bytesDownloaded)
        {
            if (OnControllerProgressUpdate != null)
            {
                OnControllerProgressUpdate(mediaName, bytesDownloaded);
            }
        }

        /// <summary>
        /// Raised when a media's controller finishes with failures: the media leaves the queue and
        /// the next one is started.
        /// </summary>
        private void RemoveExceptionOccuredMediaAndStartNextMedia(Media completedMedia)
        {
            lock (_lockObject)
            {
                this.mediasTobeDownloaded.Remove(completedMedia);
            }
            StartDownload();

        }
        /// <summary>
        /// A canceled media is removed from the paused list if it is there, otherwise from the
        /// queue, and then the next media is started.
        /// </summary>
        private void media_OnCancelMediaDownload(Media canceledMedia)
        {
            lock (_lockObject)
            {
                if (pausedMedias.Contains(canceledMedia))
                {
                    pausedMedias.Remove(canceledMedia);
                }
                else
                {
                    mediasTobeDownloaded.Remove(canceledMedia);
                }
            }
            StartDownload();
        }
        private void OnMediaDownloadCompleted(Media downloadCompletedMedia,string argMediaPath)
        {
            // Set before removal, so the media is already flagged as downloaded by the time
            // StartDownload runs.
            downloadCompletedMedia.IsDownloaded = true; 
            lock (_lockObject)
            {
                this.mediasTobeDownloaded.Remove(downloadCompletedMedia);
            }

            StartDownload();
                
        }
 
        internal bool IsAnyMediaPaused
        {

            get
            {
                return pausedMedias.Count > 0;
            }

        }

        /// <summary>
        /// Copies the queue under the lock and walks the copy, so handlers that change the queue
        /// meanwhile don't disturb the loop. Only the first matching entry is acted on: for [A
        /// started, B not started], A is skipped and B is started; for [A started and resumed, B],
        /// A is resumed instead.
        /// </summary>
        public void StartDownload()
        {
            if (IsAnyMediaGettingDownloaded)
                return;
            int counts = 0;
            List<Media> medias;
            lock (_lockObject)
            {
                counts = mediasTobeDownloaded.Count;
                medias = new List<Media>(mediasTobeDownloaded);
            }

            // An empty queue with nothing paused means all work is done; the loop below then has
            // nothing to visit.
            if (counts == 0 && this.AllMediaDownloadCompleted != null && !IsAnyMediaGettingDownloaded && !IsAnyMediaPaused)
            {
                AllMediaDownloadCompleted();
            }

            for (int i = 0; i < medias.Count; i++)
            {
                Media media = medias[i];

                if (!media.IsStarted)
                {
                    media.OnDownloadStart();
                    break; // Break after starting one media
                }
                else if (media.IsStarted && media.IsResumed)
                {
                    media.isActive = true;
                    ResumeDownload(true, media);
                    break;
                }
            }
        }

        /// <summary>
        /// True only if no queued media, started or not, and no started paused media has the same
        /// name, type and version. For example, a paused copy of version 2 rejects a new request
        /// for version 2 but not one for version 3.
        /// </summary>
        internal bool IsMediaEligible(MediaInfo eachMedia)
        {
            bool _anyOtherMediaWithSameNameAndVersion = (mediasTobeDownloaded.Where(media => media.MediaName == eachMedia.MEDIANAME && media.mediaType == eachMedia.MEDIATYPE && media.MEDIAVERSION == eachMedia.MEDIAVERSION && !media.IsStarted)).Any();
            bool _anyOtherMediaWithSameNameAndVersionWhichIsAlreadyDownloading = (mediasTobeDownloaded.Where(media => media.MediaName == eachMedia.MEDIANAME && media.mediaType == eachMedia.MEDIATYPE && media.MEDIAVERSION == eachMedia.MEDIAVERSION && media.IsStarted)).Any();
            bool _anyOtherMediaWithSameNameAndVersionWhichIsPaused = (pausedMedias.Where(media => media.MediaName == eachMedia.MEDIANAME && media.mediaType == eachMedia.MEDIATYPE && media.MEDIAVERSION == eachMedia.MEDIAVERSION && media.IsStarted && media.IsPaused)).Any();
            return (!_anyOtherMediaWithSameNameAndVersion && !_anyOtherMediaWithSameNameAndVersionWhichIsAlreadyDownloading && !_anyOtherMediaWithSameNameAndVersionWhichIsPaused);
        }

        internal void ClearExceptionOccuredMedia()
        {
            mediasTobeDownloaded.Clear();
        }

        /// <summary>
        /// Each loop advances only when canceling removes the head entry from its list, as
        /// media_OnCancelMediaDownload does. C# locks are re-entrant, so a cancel handler raised on
        /// this thread can enter _lockObject again.
        /// </summary>
        internal void StopPausedAndCurrentMedias()
        {
            lock (_lockObject)
            {
                while (pausedMedias.Count > 0)
                {
                    Media media = pausedMedias[0];
                    media.CancelDownloadOnApplicationClose();
                }

                while (mediasTobeDownloaded.Count > 0)
                {
                    Media media = mediasTobeDownloaded[0];
                    media.CancelDownloadOnApplicationClose();
                }
            }
        }
    }
}
