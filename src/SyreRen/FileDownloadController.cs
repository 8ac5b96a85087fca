/*
 * Runs the file downloads of one media item on separate threads, keeps at most two of them started
 * at once, and reports the media's overall outcome. ControlDownloaders must be called first. It
 * builds one unstarted thread per FileDownloader, names the thread after that downloader's file
 * URL, and subscribes to the downloader's completion, stop, cancel and failure events.
 * StartDownload then starts unstarted threads until the active count reaches the limit. Each
 * completion or failure callback removes its thread from the shared list, lowers the active count
 * and calls StartDownload again. Once the list is empty, StartDownload raises
 * MediaDownloadCompleted or MediaDownloadCompletedWithExceptions, depending on the shared
 * exception flag.
 */
using System.Collections.Generic;
using System.Net;
using System.Threading;

namespace SyreRen
{
    /// <summary>
    /// Defines the <see cref="FileDownloadController" />
    /// </summary>
    internal class FileDownloadController
    {
        /// <summary>
        /// Defines the NumberOfParallelDownloaders
        /// </summary>
        private const int NumberOfParallelDownloaders = 2;

        /// <summary>
        /// Defines the _activeDownloadCount
        /// </summary>
        private int _activeDownloadCount;

        /// <summary>
        /// Defines the media
        /// </summary>
        private Media media;

        /// <summary>
        /// Holds the number of downloads not yet finished successfully. ControlDownloaders sets it
        /// to the number of registered downloaders, and each successful completion lowers it by
        /// one. Its current value is what ExceptionOccured handlers receive.
        /// </summary>
        private int notStartedOrInterruptedDownloads = NumberOfParallelDownloaders;
        /// <summary>
        /// Defines the threads
        /// </summary>
        private List<Thread> threads = new List<Thread>();

        /// <summary>
        /// Defines the fileDownloaders
        /// </summary>
        private List<FileDownloader> fileDownloaders = new List<FileDownloader>();

        /// <summary>
        /// Defines the _lockObject
        /// </summary>
        private object _lockObject = new object();

        #region Weak Events
        /// <summary>
        /// Occurs when MediaDownloadCompleted
        /// </summary>
        public event DelMediaDownloadComplete MediaDownloadCompleted;

        /// <summary>
        /// Occurs when ExceptionOccured
        /// </summary>
        public event ExceptionOccured ExceptionOccured;

        /// <summary>
        /// Occurs when MediaDownloadCompletedWithExceptions
        /// </summary>
        public event DelMediaDownloadCompletedWithExceptions MediaDownloadCompletedWithExceptions;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="FileDownloadController"/> class.
        /// </summary>
        public FileDownloadController()
        {
        }

        private void OnDownloadExceptionResolved()
        {
            if (isExceptionOccured)
                isExceptionOccured = false;
        }

        /// <summary>
        /// Gets the ActiveDownloadCount
        /// </summary>
        public int ActiveDownloadCount
        {
            // Threads started by StartDownload and not yet reported back. Completion, stop and
            // failure callbacks each lower it by one.
            get { return _activeDownloadCount; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsExceptionOccured
        /// </summary>
        public bool IsExceptionOccured
        {
            get
            {
                return isExceptionOccured;
            }
            // Only a real change is applied, and it is copied to every registered downloader so
            // their flags match the controller's. The controller's own callbacks write the field
            // directly, so their changes are not copied.
            set
            {
                if (isExceptionOccured != value)
                {
                    isExceptionOccured = value;
                    foreach (FileDownloader fileDownLoad in fileDownloaders)
                    {
                        fileDownLoad.IsExceptionOccured = value;
                    }
                }
            }
        }

        /// <summary>
        /// Shared outcome flag. The stop and failure callbacks set it, and StartDownload and the
        /// completion callback read it to decide which completion event to raise.
        /// </summary>
        private bool isExceptionOccured = false;
        /// <summary>
        /// The StartDownload
        /// </summary>
        public void StartDownload()
        {
            // The list count is read under the lock. The completion checks below then work from
            // this snapshot.
            int threadsCount = 0;

            lock (_lockObject)
            {
                threadsCount = threads.Count;
            }

            // With no threads left and no recorded exception, the media counts as fully downloaded
            // and its path is reported. When the exception flag is set, the next check reports the
            // media as finished with errors instead.
            if (threadsCount == 0 && MediaDownloadCompleted != null && !isExceptionOccured)
            {
                MediaDownloadCompleted(media, media.MEDIAPATH);
            }

            //Media download is completed because of error in any of the downloading file.
            if (threadsCount == 0 && MediaDownloadCompletedWithExceptions != null && isExceptionOccured)
            {
                MediaDownloadCompletedWithExceptions(media);
                return;
            }

            //check whether any threads are there to start a download
            if (threadsCount != 0)
            {
                lock (_lockObject)
                {
                    // Walks the list in order, starting only threads still in the Unstarted state,
                    // and returns as soon as the active count reaches two. Example: with five
                    // unstarted threads and an active count of 0, it starts the first two and
                    // returns at i = 1. When one of them completes, its thread is removed and the
                    // count drops to 1, so the next pass starts the next unstarted thread.
                    for (int i = 0; i < threads.Count; i++)
                    {
                        Thread childthread = threads[i];
                        if (childthread.ThreadState == ThreadState.Unstarted)
                        {
                            childthread.Start();
                            _activeDownloadCount++;
                        }

                        if (_activeDownloadCount == NumberOfParallelDownloaders)
                        {
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Controls the File Downloaders with a single media
        /// </summary>
        /// <param name="fileDownloader">The fileDownloader<see cref="IList{FileDownloader}"/></param>
        /// <param name="media">The media<see cref="Media"/></param>
        internal void ControlDownloaders(IList<FileDownloader> fileDownloader, Media media)
        {
            // Kept for the completion events raised later by StartDownload and the callbacks.
            this.media = media;
            for (int i = 0; i < fileDownloader.Count; i++)
            {
                // The thread runs the downloader's StartDownload. The thread's name is set to the
                // file URL, which OnStopAllDownloads uses to find the downloader again.
                ThreadStart tstart = new ThreadStart(fileDownloader[i].StartDownload);
                fileDownloader[i].DownloadCompleted +=
                    new DelegateDownloadComplete(DownloadController_DownloadCompleted);
                fileDownloader[i].StopAllDownloads +=
                    new StopAllDownloads(OnStopAllDownloads);
                fileDownloader[i].DownloadCanceled += FileDownloadController_DownloadCanceled;
                fileDownloader[i].ExceptionInFileDownloader += ClearThreadWithExceptionAndReduceActiveDownloadCount;
                Thread thread = new Thread(tstart);
                thread.Name = fileDownloader[i].URLANDCHECKSUM.FILEURL;
                threads.Add(thread);

            }
            // Both the downloader list and the thread list are appended to, so repeated calls add
            // to the work already registered.
            fileDownloaders.AddRange(fileDownloader);
            notStartedOrInterruptedDownloads = fileDownloaders.Count;
        }

        /// <summary>
        /// Called when a downloader has used up all its attempts. It marks the media as failed,
        /// frees the parallel slot, removes the thread and calls StartDownload, which either starts
        /// the next waiting thread or, when none remain, reports completion with exceptions. The
        /// downloader passes its current thread, which is the one built in ControlDownloaders, so
        /// removal matches by reference.
        /// </summary>
        private void ClearThreadWithExceptionAndReduceActiveDownloadCount(Thread argThread)
        {
            isExceptionOccured = true;
            

            lock (_lockObject)
            {
                _activeDownloadCount--;
                RemoveFromInternalPool(argThread);
            }

            StartDownload();
        }
        /// <summary>
        /// Empties the thread list, so the next StartDownload sees no threads. Threads already
        /// running are not stopped by this.
        /// </summary>
        private void FileDownloadController_DownloadCanceled()
        {
            lock (_lockObject)
            {
                threads.Clear();

            }
        }
        /// <summary>
        /// The OnStopAllDownloads
        /// </summary>
        /// <param name="thread">The thread<see cref="Thread"/></param>
        /// <param name="errorMessage">The errorMessage<see cref="string"/></param>
        /// <param name="errorStatusCode">The errorStatusCode<see cref="HttpStatusCode"/></param>
        private void OnStopAllDownloads(Thread thread, string errorMessage, HttpStatusCode errorStatusCode)
        {
            // Frees the slot. If the thread is still listed, it is replaced at the same index by a
            // fresh unstarted thread for the same downloader, found by matching its file URL
            // against the thread name, so a later StartDownload can run that download again. The
            // downloader's flag is cleared while the controller's is set. If the thread is not
            // listed, only the active count changes.
            lock (_lockObject)
            {
                _activeDownloadCount--;
                int threadIndex = threads.IndexOf(thread);
                if (threadIndex >= 0)
                {
                    threads.Remove(thread);
                    FileDownloader stoppedDownloader = fileDownloaders.Find(eachDownloader => eachDownloader.URLANDCHECKSUM.FILEURL == thread.Name);
                    ThreadStart threadstart = new ThreadStart(stoppedDownloader.StartDownload);
                    thread = new Thread(threadstart);
                    thread.Name = stoppedDownloader.URLANDCHECKSUM.FILEURL;
                    threads.Insert(threadIndex, thread);
                    stoppedDownloader.IsExceptionOccured = false; 
                    isExceptionOccured = true;
                    if (ExceptionOccured != null)
                    {
                        // Each handler is started asynchronously with BeginInvoke, so this method
                        // returns without waiting for the handlers while it holds the lock.
                        var handlerList = ExceptionOccured.GetInvocationList();
                        foreach (var handler in handlerList)
                        {
                            var handlerExceptionOccured = (ExceptionOccured)handler;
                            handlerExceptionOccured.BeginInvoke(notStartedOrInterruptedDownloads, errorMessage, errorStatusCode, null, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The StopDownload
        /// </summary>
        /// <param name="obj">The obj<see cref="object"/></param>
        private void StopDownload(object obj)
        {
            // Unpacks an ExceptionDetails passed as an object and raises ExceptionOccured
            // synchronously with its count, message and status.
            ExceptionDetails exceptionDetails = (ExceptionDetails)obj;
            ExceptionOccured(exceptionDetails.NotStartedOrInterruptedDownloads, exceptionDetails.ErrorMessage, exceptionDetails.ErrorStatusCode);
        }

        /// <summary>
        /// The DownloadController_DownloadCompleted
        /// </summary>
        /// <param name="thread">The thread<see cref="Thread"/></param>
        /// <param name="argMediaPath">The argMediaPath<see cref="string"/></param>
        private void DownloadController_DownloadCompleted(Thread thread, string argMediaPath)
        {
            // Success callback. It frees a parallel slot and lowers the unfinished-download count
            // under the lock, then removes the thread. If no threads remain and an exception was
            // recorded, the media is reported as finished with errors. Otherwise StartDownload
            // runs, which starts the next thread or, on an empty list, reports normal completion.
            lock (_lockObject)
            {
                _activeDownloadCount--;
                this.notStartedOrInterruptedDownloads--;
            }

            RemoveFromInternalPool(thread);

            if (threads.Count == 0 && isExceptionOccured && MediaDownloadCompletedWithExceptions != null)
            {
                MediaDownloadCompletedWithExceptions(media);
                return;
            }
            else
            {
                this.StartDownload();
            }
        }

        /// <summary>
        /// The RemoveFromInternalPool
        /// </summary>
        /// <param name="DownloadCompletedThread">The DownloadCompletedThread<see cref="Thread"/></param>
        private void RemoveFromInternalPool(Thread DownloadCompletedThread)
        {
            // Removes the first thread that is the same object as the argument. The break is
            // needed because removing an item while a foreach enumerates the list would throw on
            // the next step. A thread that is not found leaves the list unchanged.
            lock (_lockObject)
            {
                foreach (Thread thread in threads)
                {
                    if (thread == DownloadCompletedThread)
                    {
                        threads.Remove(thread);
                        break;
                    }

                }
            }
        }
    }
}
