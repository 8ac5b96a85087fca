/*
 * Shows and drives the download of one media item, made up of one file downloader per URL in the
 * MediaInfo it is built from. The constructor copies the media details, then AddDownloader creates
 * the downloaders and wires them to this control, to the shared DownloadManager and to a
 * FileDownloadController that runs them. OnDownloadStart or OnDownloadResume starts the
 * controller; progress then flows back through UpdateDownloadProgress, while the pause, resume and
 * cancel buttons raise events that the downloaders handle. Completion and error callbacks switch
 * the row to "Downloaded", "Download Interrupted" or "Cancelled". In background mode
 * InitializeComponent is never called, so every path that touches a control is guarded by
 * bDownloadMediaInUIMode.
 */
using System.Windows.Controls;
using System;
using System.Net;
using System.Windows;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Threading;
using System.Collections;

namespace SyreRen
{
    public partial class Media : UserControl
    {
        #region Fields and Constructors

        #region Fields
        /// <summary>
        /// One downloader per entry in the media's URL list, filled by AddDownloader and handed as
        /// a whole to the controller.
        /// </summary>
        private IList<FileDownloader> downloaders = new List<FileDownloader>();
        /// <summary>
        /// Runs the downloaders as a group and raises the media-level completion events; its
        /// ActiveDownloadCount decides when an error may be shown.
        /// </summary>
        private FileDownloadController controller = new FileDownloadController();
        /// <summary>
        /// Serialises the byte count and estimate updates in UpdateDownloadProgress.
        /// </summary>
        private object _lockObject = new object();
        /// <summary>
        /// Raised by the pause button; AddDownloader subscribes every downloader of this media to
        /// it.
        /// </summary>
        private event PauseMediaDownload _pauseMediaDownload;
        public event PauseMediaDownload OnPauseMediaDownload { add { _pauseMediaDownload += value; } remove { _pauseMediaDownload -= value; } }
        /// <summary>
        /// Raised by the resume button; within this class no downloader is added to it, as
        /// AddDownloader hooks their resume handlers to
        /// DownloadManager.Instance.MediaDownloadController.ResumeDownload.
        /// </summary>
        private event ResumeMediaDownload _resumeMediaDownload;
        public event ResumeMediaDownload OnResumeMediaDownload { add { _resumeMediaDownload += value; } remove { _resumeMediaDownload -= value; } }
        private event CancelMediaDownload _cancelMediaDownload;
        public event CancelMediaDownload OnCancelMediaDownload { add { _cancelMediaDownload += value; } remove { _cancelMediaDownload -= value; } }
        /// <summary>
        /// Receives each progress delta, not the running total, once the delta has been counted for
        /// this media.
        /// </summary>
        private event ProgressDelegate _mediaProgressUpdate;
        public event ProgressDelegate OnMediaProgressUpdate
        {
            add
            {
                _mediaProgressUpdate += value;
            }
            remove
            {
                _mediaProgressUpdate -= value;
            }
        }

        private List<FileUrlAndChecksum> urlsAndChecksums;
          private  string downloadPath;
          private string mediaPath;
        private string mediaName;
        /// <summary>
        /// Recent time-to-finish estimates in seconds; only slots 0 to 3 are written and read.
        /// </summary>
        private double[] dEstimatedTimeAry = new double[10];
        private ConfirmationResponse userAction;
        private string mediaVersion;
        public bool isActive;
        public DateTime mediaStartTime;
        private bool installAfterDownload;
        /// <summary>
        /// Next slot of dEstimatedTimeAry to write, cycling 0, 1, 2, 3 and back to 0.
        /// </summary>
        int estimateIndex = 0;
        double dAvgEstimatedTime = 0;
        /// <summary>
        /// Whole hours or minutes (Q) and leftover minutes or seconds (R) of the last displayed
        /// estimate.
        /// </summary>
        int iEstimateTimeQ = 0;
        int iEstimateTimeR = 0;
        /// <summary>
        /// Set by OnExceptionOccured and never cleared here, so once true every later completion
        /// shows "Download Interrupted" instead of "Downloaded".
        /// </summary>
        private bool ExceptionOccuredInFileDownloader = false;
        private bool bDownloadMediaInUIMode = false; //If Media is downloaded in background mode
        private bool installHotfixWithBaseInstall;

        #endregion

        #region Properties
            internal FileDownloadController Controller { get { return controller; } }

            public ConfirmationResponse USERACTION
        {
            get { return userAction; }
            set { userAction = value; }
        }

        public string MediaName
        {
            get
            {

                return mediaName;
            }
            set
            {
                mediaName = (value);
            }
        }

        public long TotalBytesToBeDownloaded
        { get; set; }
        /// <summary>
        /// Running total built from the deltas passed to UpdateDownloadProgress, held at 1 or more
        /// once progress arrives.
        /// </summary>
        public long BytesDownloaded
        { get; set; }

        public string DownloadPath
        {
            get { return downloadPath; }
        }

        public bool IsStarted
        { get; set; }

        public bool IsResumed
        { get; set; }

        public bool IsDownloaded
        { get; set; }

        public bool IsPaused
        { get; set; }
        public bool IsCanceled
        { get; set; }


        public string MEDIAVERSION
        {
            get { return mediaVersion; }
            set { mediaVersion = value; }
        }

        public string MEDIAPATH
        {
            get { return mediaPath; }
            set { mediaPath = value; }
        }

        /// <summary>
        /// Forwards to the auto-property mediaType declared further down.
        /// </summary>
        public string MediaType
        {
            get { return mediaType; }
            set { mediaType = value; }
        }

        public DateTime MediaStartTime
        {
            get { return mediaStartTime; }
            set { mediaStartTime = value;}
        }

        public bool InstallAfterDownload
        {
            get { return installAfterDownload; }
            set { installAfterDownload = value; }
        }
        
        public bool InstallHotfixWithBase
        {
            get { return installHotfixWithBaseInstall; }
            set { installHotfixWithBaseInstall = value; }
        }


        #endregion

        #region Constructor and private methods

        /// <summary>
        /// Copies the MediaInfo values before AddDownloader runs, since the downloaders take
        /// mediaName and the UI-only handlers depend on bDownloadMediaInUIMode.
        /// </summary>
        public Media(MediaInfo eachMedia, string downloadPath, ConfirmationResponse confResponse, string argMediaPath, bool bDownloadInUIMode = true)
        {
            if (bDownloadInUIMode) //Initialize the UI only if Download is in UI mode
           {
               InitializeComponent();
               this.btnHide.Visibility = Visibility.Hidden;
           } 
           userAction = confResponse;
            this.urlsAndChecksums = eachMedia.URLS;
            this.downloadPath = downloadPath;
            this.mediaPath = argMediaPath;
            this.TotalBytesToBeDownloaded = eachMedia.TOTALBYTESTOBEDOWNLOADED;
            this.mediaName = eachMedia.MEDIANAME;
            this.MediaType = eachMedia.MEDIATYPE;
            this.mediaVersion = eachMedia.MEDIAVERSION;
            this.mediaStartTime = eachMedia.MediaStartTime;
            this.installAfterDownload = eachMedia.InstallAfterDownload;
            this.installHotfixWithBaseInstall = eachMedia.InstallHotfixWithBase;
            this.bDownloadMediaInUIMode = bDownloadInUIMode;
           
            // Must stay after the field copies above: AddDownloader reads mediaName and
            // bDownloadMediaInUIMode.
            AddDownloader(urlsAndChecksums, downloadPath, confResponse, mediaPath);

            if (bDownloadInUIMode)
            {
                // Integer division floors the total, so 5,000,000 bytes shows as 4 MB.
                if (lblDownloadInformation.Dispatcher.CheckAccess())
                    lblDownloadInformation.Content = "Downloaded 0 of " + TotalBytesToBeDownloaded / (1024 * 1024) + " MB";
                else
                    lblDownloadInformation.Dispatcher.Invoke((Action)(() => lblDownloadInformation.Content = "Downloaded 0 of " + TotalBytesToBeDownloaded / (1024 * 1024) + " MB"));

                if (lblMediaStatus.Dispatcher.CheckAccess())
                    lblMediaStatus.Content = "In download queue";
                else
                    lblMediaStatus.Dispatcher.Invoke((Action)(() => lblMediaStatus.Content = "In download queue"));

                    {
                    if (lblMediaName.Dispatcher.CheckAccess())
                    {
                        // Removes the version from the name, e.g. name "Tool10.2Setup" with
                        // version "10.2": IndexOf gives 4, first is "Tool", the rest starts at 8
                        // with length 5, so the label reads "ToolSetup " plus the type; the name
                        // must contain the version or Substring throws.
                        string first = eachMedia.MEDIANAME.Substring(0, eachMedia.MEDIANAME.IndexOf(eachMedia.MEDIAVERSION));
                        string last = eachMedia.MEDIANAME.Substring(eachMedia.MEDIANAME.IndexOf(eachMedia.MEDIAVERSION) + (eachMedia.MEDIAVERSION).Length, eachMedia.MEDIANAME.Length - (eachMedia.MEDIANAME.IndexOf(eachMedia.MEDIAVERSION) + (eachMedia.MEDIAVERSION).Length));
                        lblMediaName.Content = first + last + " " + eachMedia.MEDIATYPE;
                    }
                    else
                        lblMediaName.Dispatcher.Invoke((Action)(() =>
                      {
                          string first = eachMedia.MEDIANAME.Substring(0, eachMedia.MEDIANAME.IndexOf(eachMedia.MEDIAVERSION));
                          string last = eachMedia.MEDIANAME.Substring(eachMedia.MEDIANAME.IndexOf(eachMedia.MEDIAVERSION) + (eachMedia.MEDIAVERSION).Length, eachMedia.MEDIANAME.Length - (eachMedia.MEDIANAME.IndexOf(eachMedia.MEDIAVERSION) + (eachMedia.MEDIAVERSION).Length));
                          lblMediaName.Content = first + last + " " + eachMedia.MEDIATYPE;
                      }));
                }
                
            }
        }

          /// <summary>
          /// Called once from the constructor; a second call would subscribe the controller
          /// handlers again and add duplicate downloaders.
          /// </summary>
          private void AddDownloader(IList<FileUrlAndChecksum> urlsAndChecksums, string downloadPath, ConfirmationResponse confResponse, string argMediaPath)
        {
            FileDownloader eachdownloader;

            foreach (FileUrlAndChecksum eachUrl in urlsAndChecksums)
            {
                eachdownloader = new FileDownloader(mediaName, eachUrl, downloadPath, confResponse, argMediaPath);
                // DownloadManager's handler is added first, so it runs before this control's check
                // in the multicast call.
                eachdownloader.DownloadCompleted += new DelegateDownloadComplete(DownloadManager.Instance.OnFileDownloadCompleted);

                if (bDownloadMediaInUIMode) //Add handler only if media is being downloaded in UI Mode
                {
                    // The interrupt check touches controls, so it is only wanted when the UI was
                    // built.
                    eachdownloader.DownloadCompleted += new DelegateDownloadComplete(CheckForInterruptOnFileDownloadCompletion);
                }


                downloaders.Add(eachdownloader);
                this.OnPauseMediaDownload += new PauseMediaDownload(eachdownloader.Media_OnPauseDownloadMedia);
                DownloadManager.Instance.MediaDownloadController.ResumeDownload += new ResumeMediaDownload(eachdownloader.Media_OnResumeDownloadMedia);
                this.OnCancelMediaDownload += new CancelMediaDownload(eachdownloader.Media_OnCancelMediaDownload);
                eachdownloader.UpdateProgessCallback += new DelegateUpdateProgessCallback(UpdateDownloadProgress);
            }
                
            // The controller is handed the full list only after the loop, so it sees every
            // downloader of this media.
            controller.ControlDownloaders(downloaders, this);
            controller.MediaDownloadCompleted += new DelMediaDownloadComplete(DownloadManager.Instance.OnMediaDownloadCompleted);
            // Subscribed after DownloadManager's handler, so the shared manager is told first and
            // this row's labels change afterwards.
            controller.MediaDownloadCompleted += new DelMediaDownloadComplete(OnMediaDownloadCompleted);

            if (bDownloadMediaInUIMode)
            {
                controller.MediaDownloadCompletedWithExceptions += new DelMediaDownloadCompletedWithExceptions(HandleMediaDownloadCompletedWithExceptions);

            }
        
        }


        private void HandleMediaDownloadCompletedWithExceptions(Media completedMedia)
        {
            UpdateUIWhenExceptionOccurs();
        }

        /// <summary>
        /// Runs after each file finishes in UI mode and switches the row to the error state only
        /// when an error was recorded and this is the last active download.
        /// </summary>
        private void CheckForInterruptOnFileDownloadCompletion(Thread thread, string mediaPath)
        {

            if (ExceptionOccuredInFileDownloader && controller.ActiveDownloadCount <= 1) //Exception Occured in the Downloader and no other downlaoder is Download or RetryScheduled . Since background downloader would have removed it. So <=1
                UpdateUIWhenExceptionOccurs();
            else
                 return;  //Skip. Another one is downloading so it will handle the Exception
        }

        #endregion
        #region public and internal methods
        /// <summary>
        /// MediaStartTime is reset before StartDownload so that the first progress callback
        /// measures elapsed time from this start.
        /// </summary>
        public void OnDownloadStart()
        {
            this.IsStarted = true;
            IsResumed = false;
            IsPaused = false;
            isActive = true;
            this.MediaStartTime = DateTime.Now;
            controller.StartDownload();

            if (bDownloadMediaInUIMode)
              {
                if (lblMediaStatus.Dispatcher.CheckAccess())
                    lblMediaStatus.Content = "Downloading";
                else
                    lblMediaStatus.Dispatcher.Invoke((Action)(() => lblMediaStatus.Content = "Downloading"));

                if (btnPauseStart.Dispatcher.CheckAccess())
                    btnPauseStart.IsEnabled = true;
                else
                    btnPauseStart.Dispatcher.Invoke((Action)(() => btnPauseStart.IsEnabled = true));
              }

        }

        /// <summary>
        /// Unlike OnDownloadStart it keeps MediaStartTime and leaves the labels alone, so later
        /// estimates still count from the first start, paused time included.
        /// </summary>
        internal void OnDownloadResume()
        {
            isActive = true;
            this.IsStarted = true;
            this.IsResumed = false;
            this.IsPaused = false;
            //resume for Downloaders here
            controller.IsExceptionOccured = true;
            // IsExceptionOccured is set before StartDownload, so it is already in place when the
            // controller starts.
            controller.StartDownload();
        }


        /// <summary>
        /// Called from download threads; it re-invokes itself on this control's dispatcher with the
        /// same arguments and waits, so everything below runs on the UI thread.
        /// </summary>
        public void UpdateDownloadProgress(string mediaName, long bytesDownloaded)
        {
            if (!this.CheckAccess())
            {
                this.Dispatcher.Invoke(new DelegateUpdateProgessCallback(UpdateDownloadProgress), mediaName, bytesDownloaded);
                return;
            }

            // Deltas reported for another media name are dropped without being counted.
            if (mediaName != this.mediaName)
                return;

            lock (_lockObject)
            {
                this.BytesDownloaded += bytesDownloaded;
                // Keeps the count positive so that the rate used for the time estimate below is
                // never zero.
                if (BytesDownloaded <= 0)
                    BytesDownloaded = 1;

                // Rounded up, so 1 byte of 1,000 shows 1% and 50 MB of 200 MB shows 25%.
                int downloadPercentage = (int)Math.Ceiling(((BytesDownloaded * 100.0)) / TotalBytesToBeDownloaded);
                if (_mediaProgressUpdate != null)
                    this._mediaProgressUpdate(mediaName, bytesDownloaded);

                if (bDownloadMediaInUIMode)
                { 
                int divisor;
                string suffix;
                // The unit follows the downloaded amount and applies to both numbers, e.g. 524,288
                // bytes of 209,715,200 shows as "512 KB of 204,800 KB".
                if (BytesDownloaded < 1024)
                {
                    divisor = 1;
                    suffix = " Bytes";
                }
                else if (BytesDownloaded < 1048576)
                {
                    divisor = 1024;
                    suffix = " KB";
                }
                else
                {
                    divisor = 1048576; //1024*1024
                    suffix = " MB";
                }

                long currentDataDownloaded = BytesDownloaded / divisor;
                long totalDataDownload = TotalBytesToBeDownloaded / divisor;

                // The bar is only moved up to 100; a larger value leaves it where it was while the
                // text is clamped to 100 %.
                if (downloadPercentage <= 100)
                    pbFileDownloadStatus.Value = downloadPercentage;

                if (downloadPercentage <= 100 && downloadPercentage >= 0)
                {
                    textBlock.Foreground = SystemColors.InfoTextBrush;

                    textBlock.Text = downloadPercentage.ToString() + " %";
                }
                else if (downloadPercentage > 100)
                {
                    textBlock.Foreground = SystemColors.InfoTextBrush;

                    textBlock.Text = "100" + " %";

                }
                else if (downloadPercentage < 0)
                {
                    textBlock.Foreground = SystemColors.InfoTextBrush;
                    textBlock.Text = "0" + " %";
                }

                string strCurrentDataDownload = string.Format("{0:#,#.}", currentDataDownloaded);
                string strTotalDataDownload = string.Format("{0:#,#.}", totalDataDownload);

                string sStarttime = this.MediaStartTime.ToString("d MMM yyy,HH:mm");
                lblMediaStartTime.Content = "Download Started at " + sStarttime;

                lblDownloadInformation.Content = "Downloaded " + strCurrentDataDownload + suffix + " of " + strTotalDataDownload + suffix;
                TimeSpan consumedTime = DateTime.Now - this.MediaStartTime;
                // Remaining bytes divided by the average rate so far, e.g. 50 MB done after 100 s
                // of 200 MB gives 0.5 MB/s and 150 MB left, so 300 s.
                TimeSpan estimateTotalTime = TimeSpan.FromSeconds((this.TotalBytesToBeDownloaded - this.BytesDownloaded) / (this.BytesDownloaded / consumedTime.TotalSeconds));
                double dSumEstimatedTime = 0;

                    // Writes slots 0 to 3 in turn, then wraps to slot 0 and sets the index to 1,
                    // so the last four estimates are kept.
                    if (estimateIndex < 4)
                    {
                        dEstimatedTimeAry[estimateIndex] = estimateTotalTime.TotalSeconds;
                        estimateIndex++;
                    }
                    else
                    {
                        dEstimatedTimeAry[0] = estimateTotalTime.TotalSeconds;
                        estimateIndex = 1;
                    }

                // Averages only the slots that hold a positive estimate, so after two updates the
                // mean is over two values, not four.
                int count = 0;
                for (int i = 0; i < 4; i++)
                {
                    if (dEstimatedTimeAry[i] > 0)
                    {
                        count++;
                         dSumEstimatedTime += dEstimatedTimeAry[i];
                    }
                }
                if (count >= 1)
                {
                        dAvgEstimatedTime = dSumEstimatedTime / count;
                    
                }
                else
                {
                    dAvgEstimatedTime = dSumEstimatedTime;
                }
                
                 // For example 5,400 s: (int)5400 / 3600 is 1 and 1,800 / 60 is 30, giving "1 Hr
                 // 30 Minutes remaining".
                 if (dAvgEstimatedTime > 3600)
                 {
                     iEstimateTimeQ = (int)dAvgEstimatedTime / 3600;
                     iEstimateTimeR = (int)((dAvgEstimatedTime % 3600) / 60);

                     string remainings = string.Format("{0:#,#.}", iEstimateTimeQ);
                     string time = remainings + " Hr " + iEstimateTimeR + " Minutes";
                     lblMediaEstimatedTime.Content = time + " remaining";
                 }
                 else if(dAvgEstimatedTime>60)
                     {
                         // For example 125 s gives "2 Minutes 5 Seconds"; exactly 3,600 s lands
                         // here as "60 Minutes 0 Seconds".
                         iEstimateTimeQ = (int)dAvgEstimatedTime / 60;
                         iEstimateTimeR = (int)(dAvgEstimatedTime % 60);

                    string remainings = string.Format("{0:#,#.}", iEstimateTimeQ);
                    string time = remainings + " Minutes " + iEstimateTimeR + " Seconds";
                    lblMediaEstimatedTime.Content = time + " remaining";
                }
                 else if(dAvgEstimatedTime<60 && dAvgEstimatedTime>1 )
                 {
                     dAvgEstimatedTime = Math.Floor(dAvgEstimatedTime);
                     string remainingTime = string.Format("{0:#,#.}", dAvgEstimatedTime);
                     lblMediaEstimatedTime.Content = remainingTime + " Seconds remaining";
                 }
                else 
                     dAvgEstimatedTime = 1;

                }
              }
        }
        #endregion

        #region UI Elements methods

        /// <summary>
        /// Pauses when running and not paused, otherwise resumes; FindResource throws if the
        /// "Resume" or "Pause" resource is missing.
        /// </summary>
        private void btnPauseStart_Click(object sender, EventArgs e)
        {
            if (IsStarted == true && IsPaused == false)
            {
                lblMediaStatus.Content = "Paused";
                IsPaused = true;
                IsResumed = false;
                IsCanceled = false;
                IsStarted = true;
                // isActive is cleared in both branches; only OnDownloadStart and OnDownloadResume
                // set it back to true.
                isActive = false;
                this._pauseMediaDownload(this.IsPaused, this);
                btnPauseStart.Content = this.FindResource("Resume");
                lblMediaEstimatedTime.Content = "";
            }
            else
            {
                lblMediaStatus.Content = "Downloading";
                IsPaused = false;
                IsResumed = true;
                IsCanceled = false;
                IsStarted = true;
                isActive = false;
                this._resumeMediaDownload(this.IsResumed, this);
                btnPauseStart.Content = this.FindResource("Pause");
            }
        }

        /// <summary>
        /// Puts the row into its final cancelled state, then raises the cancel event that each
        /// downloader of this media handles.
        /// </summary>
        private void btnStop_Click(object sender, EventArgs e)
        {
            // Shows the hide button so the user can remove the finished row through btnHide_Click.
            btnHide.Visibility = Visibility.Visible;
            btnStop.IsEnabled = false;
            btnPauseStart.IsEnabled = false;
            lblMediaStatus.Content = "Cancelled";
            IsCanceled = true;
            IsPaused = false;
            IsResumed = false;
            lblDownloadInformation.Content = "Media Download Cancelled";
            IsStarted = false;
            isActive = false;
            btnStop.Visibility = Visibility.Hidden;
            btnPauseStart.Visibility = Visibility.Hidden;
            this.lblMediaStartTime.Content = "Download cancelled on " + DateTime.Now.ToString("MMM d ,yyy") + " at " + DateTime.Now.ToString("HH:mm");
            this.lblMediaEstimatedTime.Content = "";
            progressAnimationOnOff(pbFileDownloadStatus, Visibility.Hidden);
            this._cancelMediaDownload(this);    //cancels all the medias which are from the same batch

        }

        /// <summary>
        /// Subscribed to the controller's completion event; in background mode it does nothing, and
        /// after a recorded error it shows the interrupted state instead.
        /// </summary>
        internal void OnMediaDownloadCompleted(Media downloadCompletedMedia, string argMediaPath)
        {
            if (bDownloadMediaInUIMode)
            {
                if (ExceptionOccuredInFileDownloader)
                {
                    UpdateUIWhenExceptionOccurs();
                    return;
                }

                if (btnPauseStart.Dispatcher.CheckAccess())
                {
                    btnPauseStart.IsEnabled = false;
                    btnPauseStart.Visibility = Visibility.Hidden;
                    lblMediaStatus.Content = "Downloaded";
                    lblMediaEstimatedTime.Content = "";
                    lblMediaStartTime.Content = "Download finished on " + DateTime.Now.ToString("MMM d ,yyy") + " at " + DateTime.Now.ToString("HH:mm");
                    progressAnimationOnOff(pbFileDownloadStatus, Visibility.Hidden);
                }
                else
                    btnPauseStart.Dispatcher.Invoke((Action)(() =>
                    {
                        btnPauseStart.IsEnabled = false;
                        btnPauseStart.Visibility = Visibility.Hidden;
                        lblMediaStatus.Content = "Downloaded";
                        lblMediaEstimatedTime.Content = "";
                        lblMediaStartTime.Content = "Download finished on " + DateTime.Now.ToString("MMM d ,yyy") + " at " + DateTime.Now.ToString("HH:mm");
                        progressAnimationOnOff(pbFileDownloadStatus, Visibility.Hidden);
                    }));

                if (btnStop.Dispatcher.CheckAccess())
                {
                    btnStop.IsEnabled = false;
                    btnStop.Visibility = Visibility.Hidden;
                }
                else
                    btnStop.Dispatcher.Invoke((Action)(() =>
                    {

                        btnStop.IsEnabled = false;
                        btnStop.Visibility = Visibility.Hidden;
                    }));
                //Visibility
                if (btnHide.Dispatcher.CheckAccess())
                {
                    btnHide.Visibility = Visibility.Visible;
                }
                else
                    btnHide.Dispatcher.Invoke((Action)(() =>
                    {
                        btnHide.Visibility = Visibility.Visible;
                    }));

            }
        }


        /// <summary>
        /// Backing store for MediaType, set by the constructor from MediaInfo.MEDIATYPE.
        /// </summary>
        public string mediaType
        {
            get;
            set;
        }

        private void progressAnimationOnOff(ProgressBar progressBar, Visibility visibility)
        {
            // Looks up the element named "Animation" in the bar's template; when the template has
            // none, the call changes nothing.
            FrameworkElement element = progressBar.Template.FindName("Animation", progressBar) as FrameworkElement;
            if (element != null)
            {
                element.Visibility = visibility;
            }
        }
        #endregion

        /// <summary>
        /// Records the error and updates the row at once only when this media is not downloaded,
        /// nothing else is active and the UI exists; otherwise
        /// CheckForInterruptOnFileDownloadCompletion or OnMediaDownloadCompleted shows it later.
        /// </summary>
        public void OnExceptionOccured(int number, string errorMessage, HttpStatusCode errorStatusCode)
        {
            ExceptionOccuredInFileDownloader = true;

            if (!IsDownloaded  && ExceptionOccuredInFileDownloader && controller.ActiveDownloadCount == 0 && bDownloadMediaInUIMode )
                UpdateUIWhenExceptionOccurs();
        }

        /// <summary>
        /// Touches controls that exist only after InitializeComponent; each caller in this class
        /// reaches it only in UI mode.
        /// </summary>
        private void UpdateUIWhenExceptionOccurs()
        {
            if (btnPauseStart.Dispatcher.CheckAccess())
            {
                btnPauseStart.IsEnabled = false;
                btnPauseStart.Visibility = Visibility.Hidden;
                lblMediaStatus.Content = "Download Interrupted";
                lblMediaEstimatedTime.Content = "";
            }
            else
                btnPauseStart.Dispatcher.Invoke((Action)(() =>
                {
                    btnPauseStart.IsEnabled = false;
                    btnPauseStart.Visibility = Visibility.Hidden;
                    lblMediaStatus.Content = "Download Interrupted";
                    lblMediaEstimatedTime.Content = "";


                }));

            if (btnStop.Dispatcher.CheckAccess())
            {
                btnStop.IsEnabled = false;
                btnStop.Visibility = Visibility.Hidden;
            }
            else
                btnStop.Dispatcher.Invoke((Action)(() =>
                {

                    btnStop.IsEnabled = false;
                    btnStop.Visibility = Visibility.Hidden;
                }));
            //Visibility
            if (btnHide.Dispatcher.CheckAccess())
            {
                btnHide.Visibility = Visibility.Visible;
            }
            else
                btnHide.Dispatcher.Invoke((Action)(() =>
                {
                    btnHide.Visibility = Visibility.Visible;
                }));
        }

        /// <summary>
        /// Cancels through the same event as the stop button but leaves the controls unchanged, so
        /// it also works in background mode.
        /// </summary>
        public void CancelDownloadOnApplicationClose()
        {
            this.IsCanceled = true;
            this._cancelMediaDownload(this);
        }

        /// <summary>
        /// Removes this row from its parent, which must be a StackPanel or the cast yields null and
        /// the call throws.
        /// </summary>
        private void btnHide_Click(object sender, RoutedEventArgs e)
        {

            {
                (this.Parent as StackPanel).Children.Remove(this);
           
                
            }

        }
        #endregion
    }
}
