/*
 * Downloads a single file over HTTP into a local folder, verifies it against an expected checksum,
 * and reports progress, success or failure through events. StartDownload runs on a thread supplied
 * by the caller and makes up to five attempts. Each attempt deletes or reuses an existing file,
 * requests the URL, streams the body to disk in 1 KB blocks while watching the pause and cancel
 * flags, and then, in its finally block, either checks the checksum or rolls back progress and
 * deletes the partial file. The pause, resume and cancel handlers only change flags and signal
 * waitRunEvent, which the read loop waits on while paused. DownloadCompleted,
 * UpdateProgessCallback, DownloadCanceled and ExceptionInFileDownloader are invoked directly, so
 * handlers must be attached before StartDownload runs.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace SyreRen
{
    /// <summary>
    /// Defines the <see cref="FileDownloader" />
    /// </summary>
    public class FileDownloader
    {
        /// <summary>
        /// Starts unsignaled and resets automatically. The read loop blocks on it while paused, and
        /// each Set from resume or cancel releases one waiting call.
        /// </summary>
        AutoResetEvent waitRunEvent = new AutoResetEvent(false);

        /// <summary>
        /// Defines the urlAndChecksum
        /// </summary>
        private FileUrlAndChecksum urlAndChecksum;

        /// <summary>
        /// Gets the URLANDCHECKSUM property value.
        /// </summary>
        public FileUrlAndChecksum URLANDCHECKSUM
        {
            get { return this.urlAndChecksum; }
        }
        #region Weak Events
        /// <summary>
        /// Occurs when StopAllDownloads
        /// </summary>
        public event StopAllDownloads StopAllDownloads;

        /// <summary>
        /// Occurs when DownloadCompleted
        /// </summary>
        public event DelegateDownloadComplete DownloadCompleted;

        /// <summary>
        /// Occurs when UpdateProgessCallback
        /// </summary>
        public event DelegateUpdateProgessCallback UpdateProgessCallback;

        /// <summary>
        /// Occurs when DownloadCanceled
        /// </summary>
        public event Action DownloadCanceled;


        /// <summary>
        /// Occurs when CancelParallelThread
        /// </summary>
        public event CancelParallelThreadDownload CancelParallelThread;

        /// <summary>
        /// Occurs when ExceptionInFileDownloader
        /// </summary>
        public event ExceptionInFileDownloaderDelegate ExceptionInFileDownloader;
        #endregion

        /// <summary>
        /// Defines the downloadPath
        /// </summary>
        private string downloadPath;

        /// <summary>
        /// Defines the mediaPath
        /// </summary>
        private string mediaPath;

        /// <summary>
        /// Defines the userResponse
        /// </summary>
        private ConfirmationResponse userResponse;

        /// <summary>
        /// Defines the responseStream
        /// </summary>
        private Stream responseStream;

        /// <summary>
        /// Defines the localFileStream
        /// </summary>
        private Stream localFileStream;

        /// <summary>
        /// Defines the skipfinallyIfFileExists
        /// </summary>
        private bool skipfinallyIfFileExists = false;

        /// <summary>
        /// Defines the isPaused
        /// </summary>
        private bool isPaused = false;

        /// <summary>
        /// Defines the isStarted
        /// </summary>
        private bool isStarted = false;

        /// <summary>
        /// Defines the isCanceled
        /// </summary>
        private bool isCanceled = false;

        /// <summary>
        /// Defines the isExceptionOccured
        /// </summary>
        private bool isExceptionOccured = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileDownloader"/> class.
        /// </summary>
        /// <param name="mediaName">The mediaName<see cref="string"/></param>
        /// <param name="url">The url<see cref="FileUrlAndChecksum"/></param>
        /// <param name="downloadPath">The downloadPath<see cref="string"/></param>
        /// <param name="confResponse">The confResponse<see cref="ConfirmationResponse"/></param>
        /// <param name="argMediaPath">The argMediaPath<see cref="string"/></param>
        public FileDownloader(string mediaName, FileUrlAndChecksum url, string downloadPath,
            ConfirmationResponse confResponse, string argMediaPath)
        {
            this.urlAndChecksum = url;
            this.downloadPath = downloadPath;
            this.mediaPath = argMediaPath;
            this.mediaName = mediaName;
            this.userResponse = confResponse;
            this.CancelParallelThread += FileDownloader_CancelParallelThread;
        }

        private void FileDownloader_CancelParallelThread(string mediaName)
        {
            if (this.mediaName == mediaName && this.isCanceled == true)
            { }
        }
        /// <summary>
        /// If the exception flag is set, clears it and runs the whole download again on the calling
        /// thread.
        /// </summary>
        private void OnDownloadExceptionResolved()
        {
            if (isExceptionOccured)
            {
                isExceptionOccured = false;
                this.StartDownload();
            }
        }

        /// <summary>
        /// The DownloadCompletedWithErrors
        /// </summary>
        /// <param name="errorMessage">The errorMessage<see cref="string"/></param>
        private void DownloadCompletedWithErrors(string errorMessage)
        {
            // Shows the message in an error message box with the application's title.
            DMMessageBox.Show(errorMessage, Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, true);
        }

        /// <summary>
        /// The StartDownload
        /// </summary>
        public void StartDownload()
        {
            isStarted = true;
            {
                // Strips the query string before taking the file name. Example: "dir/a.zip?v=2" is
                // cut at the "?" to "dir/a.zip", and Path.GetFileName yields "a.zip".
                int index = urlAndChecksum.FILEURL.IndexOf("?");
                string fileNameFromURL;

                #region checking urlandchecksum.FILEURL contains a params
                if (index >= 0)
                {
                    fileNameFromURL = Path.GetFileName(urlAndChecksum.FILEURL.Substring(0, urlAndChecksum.FILEURL.IndexOf("?")));
                }
                #endregion
                else
                {
                    fileNameFromURL = Path.GetFileName(urlAndChecksum.FILEURL);
                }

                // The local target is the download folder joined with the file name taken from the
                // URL.
                string filepath = downloadPath + @"//" + fileNameFromURL;

                #region Creating Directory
                // A failure to create the folder is shown to the user but does not stop the
                // method. The later File.Create then fails, and the attempt is treated as a failed
                // one by the IO or general catch.
                try
                {
                    if (!Directory.Exists(downloadPath))
                    {
                        Directory.CreateDirectory(downloadPath);
                    }
                }
                catch (Exception ex)
                {
                    DMMessageBox.Show(ex.Message, Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, true);
                }
                #endregion

                // Counts attempts. The loop below runs at most five times and leaves early once
                // the file on disk matches the checksum.
                int fileIntegrityAttemptNumber = 0;
                
                #region Downloading the Files

                // One 1024-byte buffer is reused for every read in every attempt.
                byte[] buffer = new byte[1024];
                int readsize = 0;
                
                do
                {

                    // dataSize holds the bytes written in this attempt and is used to take them
                    // back off the progress total when the attempt fails or its checksum does not
                    // match.
                    fileIntegrityAttemptNumber++;
                    long dataSize = 0;


                    try
                    {
                        HttpWebRequest downloadReq = null;

                        // An existing file is handled before any request. If its checksum matches
                        // and the response is None, Yes or YesToAll, it is deleted and downloaded
                        // again. If its checksum matches and the response is anything else, it is
                        // kept: completion and the file length are reported and the method
                        // returns. If its checksum does not match, it is treated as a partial file
                        // and deleted.
                        if (File.Exists(filepath))
                        {
                            if (Utilities.GetFileChecksum(filepath) == urlAndChecksum.FILECHECKSUM)
                            {
                                if (userResponse == ConfirmationResponse.None || userResponse == ConfirmationResponse.Yes || userResponse == ConfirmationResponse.YesToAll)
                                {
                                    File.Delete(filepath);
                                }
                                else
                                {
                                    // Set before returning so the finally block's unpaused
                                    // checksum branch does not report completion a second time.
                                    // The return also skips the retry loop and the final failure
                                    // report.
                                    this.skipfinallyIfFileExists = true;
                                    this.DownloadCompleted(Thread.CurrentThread, this.mediaPath);
                                    FileInfo fileInfo = new FileInfo(filepath);
                                    UpdateProgessCallback(this.mediaName, fileInfo.Length);
                                    Logger.WriteToLog("Skipping download of " + fileNameFromURL + " DataSize is " + fileInfo.Length);
                                    return;
                                }
                            }
                            else
                            {
                                File.Delete(filepath);
                                Logger.WriteToLog("Found partially downloaded file, Deleting it: " + fileNameFromURL);
                            }
                        }

                        // Allows 180 seconds to obtain the response and 300 seconds for each read
                        // from the response stream. The connection group is named after the media
                        // so that cancelling can close this media's connections as one group.
                        downloadReq = (HttpWebRequest)WebRequest.Create(urlAndChecksum.FILEURL);
                        downloadReq.Timeout = 180000;
                        downloadReq.ReadWriteTimeout = 300000;

                        downloadReq.ConnectionGroupName = mediaName;
                        downloadReq.UseDefaultCredentials = true;
                        // Waits a random time before sending the request: Next(10, 50) gives 10 to
                        // 49, so the delay is 400 to 1960 ms. This spreads out requests started at
                        // the same moment.
                        Random random = new Random();
                        int randomDelay = random.Next(10, 50);
                        Thread.Sleep(40 * randomDelay);
                        using (HttpWebResponse httpResponse = (HttpWebResponse)downloadReq.GetResponse())
                        {
                            Logger.WriteToLog(downloadReq.Address.ToString() + " Status is " + httpResponse.StatusCode.ToString());

                            Logger.WriteToLog("Starting download of "
                                + fileNameFromURL + "   Attempt no "
                                + fileIntegrityAttemptNumber + " DataSize is " + httpResponse.ContentLength);

                            // Both streams are kept in fields so the finally block can measure and
                            // close them after an exception or an early return.
                            responseStream = httpResponse.GetResponseStream();
                            localFileStream = File.Create(filepath);

                            // Read returns 0 at the end of the body, which ends the loop. Before
                            // each block is written, a pause blocks on waitRunEvent until resume
                            // or cancel signals it. A cancel closes the response and the
                            // connection group and returns; the finally block then deletes the
                            // file and raises DownloadCanceled. Progress is reported with the byte
                            // count of each written block.
                            while ((readsize = responseStream.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                if (isPaused == true)
                                {
                                    Logger.WriteToLog(this.mediaName);
                                    waitRunEvent.WaitOne();
                                }
                                if (isCanceled)
                                {
                                    Logger.WriteToLog("Before Cancel :: Concurrent connections = " + downloadReq.ServicePoint.CurrentConnections);

                                    httpResponse.Close();
                                    downloadReq.ServicePoint.CloseConnectionGroup(mediaName);
                                    Logger.WriteToLog("After Cancel :: Concurrent connections = " + downloadReq.ServicePoint.CurrentConnections);
                                    return;
                                }
                                localFileStream.Write(buffer, 0, readsize);

                                //Telling Progress Bool the amount of data downloaded

                                UpdateProgessCallback(this.mediaName, readsize);

                            }
                            httpResponse.Close();
                        }
                    }
                    #region catch block for web exceptions
                    catch (WebException webEx)
                    {
                        this.isExceptionOccured = true;
                        if (webEx.Status == WebExceptionStatus.NameResolutionFailure)
                        {
                            this.isExceptionOccured = true;
                            string errorMessage = "Download server threw a NOT FOUND exception for the url:\n" +
                                                urlAndChecksum.FILEURL + "\n" +
                                                "Verify that the server is up and running.";
                            Logger.WriteToLog(errorMessage);
                            Logger.WriteToLog(webEx.Message);
                        }
                        else if (webEx.Status == WebExceptionStatus.Timeout)
                        {
                            this.isExceptionOccured = true;
                            string errorMessage = "Download server threw Timeout exception for the url:\n" +
                                                urlAndChecksum.FILEURL + "\n" +
                                                "Verify that the server is up and running.";
                            Logger.WriteToLog(errorMessage);
                            Logger.WriteToLog(webEx.Message);
                        }
                        else if (webEx.Status == WebExceptionStatus.ProtocolError)
                        {
                            this.isExceptionOccured = true;
                            string errorMessage = "Download server threw ProtocolError exception for the url:\n" +
                                                urlAndChecksum.FILEURL + "\n" +
                                                "Verify that the server is up and running.";
                            Logger.WriteToLog(errorMessage);
                            Logger.WriteToLog(webEx.Message);
                        }
                        else
                        {
                            this.isExceptionOccured = true;
                            string errorMessage = "Download server threw an generic exception for the url:\n" + urlAndChecksum.FILEURL;
                            Logger.WriteToLog(errorMessage);
                            Logger.WriteToLog(webEx.Message);
                        }
                    }
                    #endregion
                    #region catech block for IO exception
                    catch (IOException ioEx)
                    {
                        Logger.WriteToLog(ioEx.Message);
                        isExceptionOccured = true;
                    }
                    #endregion
                    #region general catch block
                    catch (Exception ex)
                    {
                        Logger.WriteToLog(ex.Message);
                        isExceptionOccured = true;
                    }
                    #endregion
                    finally
                    {
                        #region if no exception occured
                        // Success path. The file length is read before the stream is closed,
                        // because a closed stream no longer reports CanRead and would leave
                        // dataSize at 0.
                        if (!isExceptionOccured)
                        {
                            #region finally block to check file integrity and raise download completed callback
                            Logger.WriteToLog("File download completed without any errors. Url = " + urlAndChecksum.FILEURL);
                            if (responseStream != null)
                                responseStream.Close();
                            if (localFileStream != null)
                            {
                                if (localFileStream.CanRead)
                                    dataSize = localFileStream.Length;
                                if (localFileStream.CanWrite)
                                    localFileStream.Close();
                            }

                            //cancelling download
                            if (isCanceled)
                            {
                                // to delete file if exists
                                if (File.Exists(filepath))
                                    File.Delete(filepath);

                                //this will remove painted text
                                DownloadCanceled();
                                Logger.WriteToLog("Download Cancelled : " + fileNameFromURL);
                            }

                            //condition for pause download
                            if (!isPaused && !isCanceled && !skipfinallyIfFileExists)
                            {
                                //condition to check file integrity using checksum
                                //if the checksum does not match, the progress is rolled back and the download is re-attempted.
                                if (Utilities.GetFileChecksum(filepath) != urlAndChecksum.FILECHECKSUM)
                                {
                                    // On a checksum mismatch, the bytes of this attempt are taken
                                    // back off the progress total and the thread waits 5 seconds.
                                    // The mismatched file stays on disk, and the next attempt's
                                    // existence check deletes it before downloading again.
                                    UpdateProgessCallback(this.mediaName, dataSize * (-1));
                                    Logger.WriteToLog("Download completed without any error. File checksum does not match. iAttempt = " + fileIntegrityAttemptNumber);
                                    Thread.Sleep(5000);
                                }
                                else
                                {
                                    // A verified file is reported with the current thread, which
                                    // is the thread the controller created and removes from its
                                    // pool.
                                    DownloadCompleted(Thread.CurrentThread, this.mediaPath);

                                    Logger.WriteToLog("Completing download of " + fileNameFromURL);
                                }
                            }

                            // A download that finishes while the pause flag is still set is
                            // reported as complete only if its checksum matches.
                            if (isPaused && !isCanceled && Utilities.GetFileChecksum(filepath) == urlAndChecksum.FILECHECKSUM)
                            {
                                DownloadCompleted(Thread.CurrentThread, this.mediaPath);
                                Logger.WriteToLog("Completing download of at pause " + fileNameFromURL);
                            }
                            #endregion
                        }//if isExceptionOccured
                        #endregion
                        else
                        #region if an exception occured
                        {
                            // Failure path. The bytes written in this attempt are rolled back from
                            // the progress total, the stream is closed and the partial file is
                            // deleted. After a 5-second wait the flag is cleared so the next
                            // attempt starts clean.
                            Logger.WriteToLog("An exception occured when downloading file : " + urlAndChecksum.FILEURL);
                            if (localFileStream != null && localFileStream.CanRead)
                            {
                                dataSize = localFileStream.Length;
                                UpdateProgessCallback(this.mediaName, dataSize * (-1));
                            }
                            if (localFileStream != null && localFileStream.CanWrite)
                                localFileStream.Close();
                            if (File.Exists(filepath))
                            {
                                File.Delete(filepath);
                                Logger.WriteToLog("Deleting partially downloaded file: " + fileNameFromURL + " of Size " + dataSize);
                            }

                            Thread.Sleep(5000);
                            isExceptionOccured = false;
                        }
                        #endregion
                    }
                    // Leaves the loop once a verified file exists. Example: if the first attempt
                    // succeeds, the loop breaks after one pass. If every attempt fails, the file
                    // is deleted each time, the loop ends after the fifth attempt, and the check
                    // below raises ExceptionInFileDownloader with the current thread.
                    if (File.Exists(filepath) && (Utilities.GetFileChecksum(filepath) == this.urlAndChecksum.FILECHECKSUM))
                        break;

                } while ((fileIntegrityAttemptNumber < 5));

                //if file integrity still fails after all attempts, report the failed download.
                if(!File.Exists(filepath) || Utilities.GetFileChecksum(filepath) != this.urlAndChecksum.FILECHECKSUM)
                    ExceptionInFileDownloader(Thread.CurrentThread);
                #endregion

            }
        }

        #region Media event- Pause/resume

        /// <summary>
        /// The Media_OnPauseDownloadMedia
        /// </summary>
        /// <param name="isPaused">The isPaused<see cref="bool"/></param>
        /// <param name="pausedMedia">The pausedMedia<see cref="Media"/></param>
        public void Media_OnPauseDownloadMedia(bool isPaused, Media pausedMedia)
        {
            // Sets the flag whatever media is passed. The read loop acts on it at its next block.
            if (!this.isPaused)
                this.isPaused = true;
        }

        /// <summary>
        /// The Media_OnResumeDownloadMedia
        /// </summary>
        /// <param name="isResumed">The isResumed<see cref="bool"/></param>
        /// <param name="resumedMedia">The resumedMedia<see cref="Media"/></param>
        public void Media_OnResumeDownloadMedia(bool isResumed, Media resumedMedia)
        {
            // Resumes only when paused and only for the matching media name. Set releases the read
            // loop blocked on waitRunEvent.
            if (this.isPaused && this.mediaName==resumedMedia.MediaName)
            {
                this.isPaused = false;
                waitRunEvent.Set();
            }
        }
        #endregion

        #region Media event- Cancel
        /// <summary>
        /// The Media_OnCancelMediaDownload
        /// </summary>
        /// <param name="canceldMedia">The canceldMedia<see cref="Media"/></param>
        public void Media_OnCancelMediaDownload(Media canceldMedia)
        {
            // Takes effect once. If the download is paused, the event is signaled so the blocked
            // read loop wakes up and sees the cancel at its next check.
            if (isCanceled == false)
            {
                isCanceled = true;
                if(isPaused)
                    waitRunEvent.Set();
            }
        }
        #endregion

        /// <summary>
        /// Gets or sets a value indicating whether IsPaused
        /// </summary>
        public bool IsPaused
        {
            get { return this.isPaused; }
            // Writes the flag without signaling waitRunEvent, so clearing it here does not release
            // a read loop that is already waiting.
            set { this.isPaused = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsExceptionOccured
        /// </summary>
        public bool IsExceptionOccured
        {
            get
            {
                return this.isExceptionOccured;
            }
            set
            {
                // The controller writes this through its own property and in OnStopAllDownloads.
                // Setting it while an attempt runs sends that attempt's finally block down the
                // failure path.
                isExceptionOccured = value;                
            }
        }

        /// <summary>
        /// Gets or sets the mediaName
        /// </summary>
        public string mediaName { get; set; }

        /// <summary>
        /// Defines the <see cref="DelegateStartDownload" />
        /// </summary>
        /// <param name="fileName">The fileName<see cref="string"/></param>
        private delegate void DelegateStartDownload(string fileName);
    }
}
