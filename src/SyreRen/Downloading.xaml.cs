/*
 * Runs the download window: it builds the download list for one media entry and hands it to the
 * shared DownloadManager. StartDownloadingMedia picks the regular or backup service by the type of
 * the session reply. It then loads the products XML, asks the matching service for an encrypted
 * folder URL, and builds a MediaInfo from the file list. DownloadManager events drive the rest.
 * Progress callbacks move the bar, a Media completion opens the installer window, and an exception
 * asks the user whether to retry. A timer rotates product images and texts meanwhile, and any exit
 * path ends the process through Environment.Exit.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using System.Windows.Threading;
using System.Xml;
using System.Linq;
using System.ServiceModel;
using downloadManager.ESDRegService;
using downloadManager.ESDBackupService;

namespace SyreRen
{
    /// <summary>
    /// Interaction logic for Downloading.xaml
    /// </summary>
    public partial class Downloading : Window
    {
        /// <summary>
        /// Private event raised by OnDownloadCompleted for Media completions; the constructor
        /// subscribes LaunchInstallerToInstall, so it is non-null once the window is built.
        /// </summary>
        event DrataTiaMediaDownloaded onMediaDownloaded;
        /// <summary>
        /// Rotates the product image and description every GlobalVariables.ProductGraphicsTimer
        /// seconds; stopped by LaunchInstallerToInstall before the window closes.
        /// </summary>
        private DispatcherTimer productGraphicsTimer;
        /// <summary>
        /// Guards the read-modify-write of BytesDownloaded and the progress bar update in
        /// UpdateDownloadProgress.
        /// </summary>
        private object _lockObject = new object();
        /// <summary>
        /// Set from the session reply type in StartDownloadingMedia and used to choose which
        /// service encrypts the media folder path; if the reply is neither type it keeps its
        /// previous value.
        /// </summary>
        bool isUsingBackupService;
        /// <summary>
        /// Name plus version of the media being downloaded; progress callbacks for any other name
        /// are ignored, and until StartDownloadingMedia sets it, every callback is ignored.
        /// </summary>
        private string mediaName;

        /// <summary>
        /// Running sum of the byte counts passed to UpdateDownloadProgress, reset to zero at each
        /// StartDownloadingMedia.
        /// </summary>
        long bytesDownloaded;
        public long BytesDownloaded
        {
            get { return bytesDownloaded; }

            set { bytesDownloaded = value; }
        }
        /// <summary>
        /// Sum of the size attributes of the media's FILES entries; the denominator of the progress
        /// percentage.
        /// </summary>
        long totalBytesToBeDownloaded;
        public long TotalBytesToBeDownloaded
        {
            get
            {
                return totalBytesToBeDownloaded;
            }

            set
            {
                totalBytesToBeDownloaded = value;
            }
        }

        public Downloading()
        {
            InitializeComponent();

            TitleText.Text = Constants.DOWNLOADING_DLG_TITLE;
            ReleaseText.Text = Constants.RELEASE_TITLE;
            Title = Constants.WINDOW_TITLE;

            // Subscribes to the singleton manager's events; the Closed handler removes them again
            // so the singleton no longer calls into a closed window.
            DownloadManager.Instance.OnDownloadCompleted += OnDownloadCompleted;
            DownloadManager.Instance.OnProgressUpdate += (UpdateDownloadProgress);
            DownloadManager.Instance.ExceptionOccured += OnExceptionOccured;
            this.Closed += (sender, e) =>
            {
                DownloadManager.Instance.OnDownloadCompleted -= OnDownloadCompleted;
                DownloadManager.Instance.OnProgressUpdate -= (UpdateDownloadProgress);
                DownloadManager.Instance.ExceptionOccured -= OnExceptionOccured;
            };
            onMediaDownloaded += LaunchInstallerToInstall;

            // The graphics arrays must be filled before the first image and text are read below.
            Utilities.InitializeProductGraphicsImage();

            this.productGraphicsTimer = new DispatcherTimer();
            this.productGraphicsTimer.Tick += new EventHandler(ChangeProductGraphics);
            this.productGraphicsTimer.Interval = new TimeSpan(0, 0, GlobalVariables.ProductGraphicsTimer);
            this.productGraphicsTimer.Start();
            // The constructor reads the current indices without wrapping, so it relies on them
            // being below their maximums; the post-increments leave them pointing at the next
            // entries for the first timer tick.
            Product_Graphics.Source = GlobalVariables.productGraphics[GlobalVariables.ProductGraphicsIndex++];

            DownloadingDescTextHeader.Text = GlobalVariables.productDescHeader[GlobalVariables.ProductTextIndex];
            DownloadingDescText.Text = GlobalVariables.productDescText[GlobalVariables.ProductTextIndex++];

            this.MouseDown += new MouseButtonEventHandler(Window_MouseDown);
        }

        /// <summary>
        /// Called from the DownloadManager, so the dialog is marshalled to the UI thread. Yes
        /// restarts the whole setup through StartDownloadingMedia; No ends the process with exit
        /// code 0.
        /// </summary>
        private void OnExceptionOccured()
        {
            Application.Current.Dispatcher.Invoke(delegate()
            {
                if (DMMessageBox.Show(Constants.DOWNLOAD_INTERRUPTED_DUE_TO_EXCEPTION, Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.YesNo,
                    DMMessageBoxImage.Question, true) == MessageBoxResult.Yes)
                {
                    StartDownloadingMedia();
                }
                else
                {
                    Environment.Exit(0);
                    Application.Current.Shutdown();
                }
            });
        }

        /// <summary>
        /// Lets the user drag the window by pressing the left mouse button anywhere on it.
        /// </summary>
        void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (MouseButton.Left == e.ChangedButton)
            {
                DragMove();
            }
        }

        /// <summary>
        /// Wraps each index to zero once it reaches its maximum and then shows the entry at that
        /// index. The post-increment leaves the index on the next entry, so with a maximum of 3 the
        /// images shown run 0, 1, 2, 0, and so on.
        /// </summary>
        private void ChangeProductGraphics(object sender, EventArgs e)
        {
            if (GlobalVariables.ProductGraphicsIndex >= GlobalVariables.ProductGraphicsIndexMax)
            {
                GlobalVariables.ProductGraphicsIndex = 0;
            }
            if (GlobalVariables.ProductTextIndex >= GlobalVariables.ProductTextIndexMax)
            {
                GlobalVariables.ProductTextIndex = 0;
            }
            Product_Graphics.Source = GlobalVariables.productGraphics[GlobalVariables.ProductGraphicsIndex++];

            DownloadingDescTextHeader.Text = GlobalVariables.productDescHeader[GlobalVariables.ProductTextIndex];
            DownloadingDescText.Text = GlobalVariables.productDescText[GlobalVariables.ProductTextIndex++];
        }

        /// <summary>
        /// Runs on the UI thread through the dispatcher. It stops the rotation timer, opens the
        /// installing window and closes this one, which also unsubscribes the manager events. A
        /// failure in Show is only logged, and this window still closes.
        /// </summary>
        private void LaunchInstallerToInstall()
        {
            Application.Current.Dispatcher.Invoke(delegate()
            {
                Logger.WriteToLog("Downloading completed..Launching Installation");

                this.productGraphicsTimer.Stop();

                InstallingWindow installingWindow = new InstallingWindow();
                try
                {
                    installingWindow.Show();
                }
                catch (Exception ex)
                {
                    Logger.WriteToLog("LaunchInstallerForDrataTiaLite: " + ex.Message);
                }
                this.Close();
            });
        }

        private void DownloadingCancelBtnClickCB(object sender, RoutedEventArgs e)
        {
            CancelDownloadingAndExit();
        }
        

        private void Minimize_MouseLeftButtonClick(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }


        private void Close_MouseLeftButtonClick(object sender, RoutedEventArgs e)
        {
            CancelDownloadingAndExit();
        }

        /// <summary>
        /// Asks for confirmation only while some media is downloading or paused; otherwise it exits
        /// at once. Active and paused downloads are stopped before the process exits.
        /// </summary>
        private void CancelDownloadingAndExit()
        {
            if ((DownloadManager.Instance.MediaDownloadController.IsAnyMediaGettingDownloaded) ||
                (DownloadManager.Instance.MediaDownloadController.IsAnyMediaPaused))
            {
                if (DMMessageBox.Show(Constants.CANCEL_DOWNLOADING_AND_EXIT, Constants.MESSAGEBOX_TITLE,
                    DMMessageBoxButton.YesNo, DMMessageBoxImage.Question, false) != MessageBoxResult.Yes)
                {
                    return;
                }
            }
            Logger.WriteToLog("Cancel Downloading & exiting");
            DownloadManager.Instance.MediaDownloadController.StopPausedAndCurrentMedias();
            Environment.Exit(0);
            Application.Current.Shutdown();
        }
        
        private void Minimize_MouseLeftButtonUP(object sender, MouseButtonEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Only a Media completion starts the installer; other completion types are ignored here.
        /// </summary>
        void OnDownloadCompleted(object sender, DownloadCompletedEventArgs downloadCompletedEventArgs)
        {
            if (downloadCompletedEventArgs.DownloadCompleted == DownloadCompletedType.Media)
            {
                if (onMediaDownloaded != null)
                {
                    onMediaDownloaded();
                }
            }
        }

        /// <summary>
        /// Marshals itself onto the UI thread when called from elsewhere. The second argument is
        /// added to the running total, so callers pass increments. The total is clamped to at least
        /// 1, and the percentage is rounded up. For example, 512 of 2048 bytes gives ceil(25.0) =
        /// 25, and 1 of 1000 gives 1. Values above 100 are not applied, so the bar keeps its last
        /// value.
        /// </summary>
        public void UpdateDownloadProgress(string mediaName,  long bytesDownloaded)
        {
            if (!CheckAccess())
            {
                this.Dispatcher.Invoke(new DelegateUpdateProgessCallback(UpdateDownloadProgress), new object[] { mediaName, bytesDownloaded });
            }
            else
            {

                if (mediaName != this.mediaName)
                {
                    return;
                }
                lock (_lockObject)
                {


                    BytesDownloaded += bytesDownloaded;

                    if (BytesDownloaded <= 0)
                    {
                        BytesDownloaded = 1;
                    }

                    int percentBytesDownloaded = (int)Math.Ceiling((double)(BytesDownloaded * 100) / (double)TotalBytesToBeDownloaded);

                    if (percentBytesDownloaded <= 100)
                    {
                        pbStatus.Value = percentBytesDownloaded;
                    }
                }
            }
        }

        /// <summary>
        /// Resets the byte counter, then builds and submits the download list. A failed or null
        /// service reply, an empty list or any exception ends the process. Only the exception path
        /// logs instead of showing a message.
        /// </summary>
        public void StartDownloadingMedia()
        {
            BytesDownloaded = 0;
            try
            {
                // The reply's runtime type identifies which service answered, so it is held as
                // dynamic and tested with "is" below.
                dynamic response = ESDConsumerHelper.GetInstance().GetResponseFromService();

               
                if ((response != null) && (response.success))
                {

                    if (response is downloadManager.ESDRegService.createAppSessionResponse)
                    {
                        isUsingBackupService = false;
                    }
                    else if (response is downloadManager.ESDBackupService.createAppSessionResponse)
                    {
                        isUsingBackupService = true;
                    }
                    var doc = new XmlDocument();
                    // Reads the products file from the download server with the stored
                    // credentials. If no reader comes back the document stays empty, no MEDIA node
                    // is found, and the empty-list exit below is taken.
                    XmlTextReader reader = XMLProcessing.GetXMLData(Constants.DOWNLOAD_SERVER_PATH + @"//" + Constants.PRODUCTS_INFO_FILE_NAME,
                        GlobalVariables.Username, GlobalVariables.Password);
                    if (reader != null)
                    {
                        // Clearing the resolver stops the reader from resolving external DTDs or
                        // entities while loading.
                        reader.XmlResolver = null;
                        doc.Load(reader);
                        reader.Close();
                    }

                    Preferences.GetInstance().ReadPreferencesFromRegistry(false);
                    // Local cache root from the preferences read above; it becomes the prefix of
                    // the local media path.
                    string localCachePath = Preferences.GetInstance().LOCALCACHE;

                    List<MediaInfo> listToDownload = new List<MediaInfo>();
                    string dratatiaMediaName = @"Minelix DrataTia and Allegro 17.4-2019";
                    string dratatiaMediaUniqueId = Constants.GUID_174;
                    
                    string dratatiaType = @"BASE";
                    // Selects the PRODUCT child of the MEDIA element whose TYPE attribute is BASE
                    // and whose GUID child equals the constant; its parent MEDIA element holds
                    // RELEASE_VERSION, MEDIAPATH, FILES and DOWNLOADSTATUS.
                    string xpathDratatia = @"//MEDIA[@TYPE='" + dratatiaType + "'][GUID = '" + dratatiaMediaUniqueId + "']/PRODUCT";
                    XmlNode dratatiaNode = doc.SelectSingleNode(xpathDratatia);

                    if (dratatiaNode != null)
                    {
                        XmlNode dratatiaParentNode = dratatiaNode.ParentNode;
                        string dratatiaMediaVersion = dratatiaParentNode.SelectSingleNode("descendant::RELEASE_VERSION").InnerText.Trim();
                        
                        XmlNode clonedDratatiaParentNode = dratatiaParentNode.CloneNode(true);
                        string xpathMedia = @"//MEDIA[@TYPE='" + dratatiaType + "'][GUID = '" + dratatiaMediaUniqueId + "']/PRODUCT";
                        var mediaNode = doc.SelectSingleNode(xpathMedia);

                        if (mediaNode == null)
                        {
                            doc.SelectSingleNode(@"//repository[@url='" + localCachePath + "']").AppendChild(clonedDratatiaParentNode);
                        }

                        string dratatiaMediaPath = dratatiaParentNode.SelectSingleNode("descendant::MEDIAPATH").InnerText;
                        XmlNodeList fileNodes = dratatiaParentNode.SelectSingleNode("descendant::FILES").ChildNodes;

                        List<FileUrlAndChecksum> mediaFiles = new List<FileUrlAndChecksum>();
                        long totalMediaSize = 0;


                        string dratatiaEncryptedpath = string.Empty;
                        // The folder path is encrypted by the same service that answered the
                        // session request, using a one-slot URLInfo array and the "p" argument.
                        if (isUsingBackupService)
                        {
                            downloadManager.ESDBackupService.URLInfo[] pathsToBeProcessed = new downloadManager.ESDBackupService.URLInfo[1];
                             dratatiaEncryptedpath = ESDConsumerBackup.GetInstance().GetEncryptedURLForAFolder(pathsToBeProcessed, "p", dratatiaMediaPath);
                        }
                        else
                        {
                            downloadManager.ESDRegService.URLInfo [] pathsToBeProcessed = new downloadManager.ESDRegService.URLInfo[1];
                            dratatiaEncryptedpath = ESDConsumer.GetInstance().GetEncryptedURLForAFolder(pathsToBeProcessed, "p", dratatiaMediaPath);
                        }

                        if (!string.IsNullOrEmpty(dratatiaEncryptedpath))
                        {

                            // Each file URL puts the file name just after the last '/' of the
                            // encrypted path and keeps the rest as a suffix. For example,
                            // "base/dir/?q" with file f.bin gives "base/dir/f.bin?q". With no '/',
                            // lastIndex is 0 and the name is prefixed.
                            int lastIndex = dratatiaEncryptedpath.LastIndexOf("/") + 1;
                            foreach (XmlNode nextFileNode in fileNodes)
                            {
                                string fileUrl = dratatiaEncryptedpath.Substring(0, lastIndex) + nextFileNode.InnerText +
                                                dratatiaEncryptedpath.Substring(lastIndex, dratatiaEncryptedpath.Length - lastIndex);

                                // Every FILES child needs checksum and size attributes; a missing
                                // attribute or a non-numeric size throws and reaches the outer
                                // catch, which exits.
                                string fileChecksum = nextFileNode.Attributes["checksum"].Value;

                                mediaFiles.Add(new FileUrlAndChecksum(fileUrl, fileChecksum));
                                totalMediaSize = totalMediaSize + Int64.Parse(nextFileNode.Attributes["size"].Value);
                            }

                            // Sets the denominator used by UpdateDownloadProgress.
                            TotalBytesToBeDownloaded = totalMediaSize;

                            // Local target is the cache root plus the media path with its forward
                            // slashes turned into backslashes.
                            string localPath = localCachePath + Utilities.ReplaceForwardSlashWithBackwardSlash(dratatiaMediaPath);

                            bool isTempFileMedia = false;
                            // Must match the name the manager reports in progress callbacks, or
                            // UpdateDownloadProgress drops them.
                            mediaName = string.Concat(dratatiaMediaName, dratatiaMediaVersion);

                            MediaInfo dratatiaLiteMedia = new MediaInfo(mediaName,
                                                                dratatiaMediaVersion,
                                                                dratatiaType,
                                                                localPath,
                                                                mediaFiles,
                                                                totalMediaSize,
                                                                GlobalVariables.confResponse,
                                                                dratatiaMediaPath,
                                                                false, /*isInstalled*/
                                                                false,/* IsDownloaded*/
                                                                isTempFileMedia);

                            string xpathProductDrataTia = @"//MEDIA[@TYPE='" + dratatiaType + @"'][GUID = '" + dratatiaMediaUniqueId + "']/PRODUCT";
                            var productNodeDrataTia = doc.SelectSingleNode(xpathProductDrataTia).ParentNode;

                            string localStatus = productNodeDrataTia.SelectSingleNode("descendant::DOWNLOADSTATUS").InnerText;
                            GlobalVariables.strDownloadedMediaLocation = localPath;
                            // DOWNLOADSTATUS is compared case-insensitively; the media is queued
                            // in both branches.
                            if (localStatus.ToUpper() == Constants.STATUS_DOWNLOADED.ToUpper())
                            {
                                if (Directory.Exists(localPath))
                                {
                                    foreach (var mediaFile in mediaFiles)
                                    {
                                        Uri fileUri = new Uri(mediaFile.FILEURL);
                                        string downloadedPath = System.IO.Path.Combine(localCachePath + dratatiaMediaPath, Path.GetFileName(fileUri.LocalPath));

                                        File.Exists(downloadedPath);
                                    }

                                }
                                listToDownload.Add(dratatiaLiteMedia);
                            }
                            else
                            {
                                bool isPresent = false;
                                for (int count = 0; count < listToDownload.Count; count++)
                                {
                                    MediaInfo media = listToDownload[count];
                                    if ((media.MEDIANAME == dratatiaLiteMedia.MEDIANAME) &&
                                        (media.MEDIAVERSION == dratatiaLiteMedia.MEDIAVERSION) &&
                                        (media.MEDIATYPE == dratatiaLiteMedia.MEDIATYPE))
                                    {
                                        isPresent = true;
                                    }
                                }
                                if (isPresent == false)
                                {
                                    listToDownload.Add(dratatiaLiteMedia);
                                }
                            }

                            mediaFiles.Clear();
                            totalMediaSize = 0;
                        }
                        else
                        {
                            DMMessageBox.Show("Could not retrieve encrypted url for folder " + dratatiaMediaPath, Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Information, false);
                        }
                    }

                    // Reached when the XML lacks the media entry or its encrypted URL could not be
                    // obtained; the process exits after the message.
                    if(listToDownload.Count==0)
                    {
                        DMMessageBox.Show("Download cannot start because download manager cannot connect to the download server at this moment. Try again later.", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Information, false);
                        Environment.Exit(0);
                        Application.Current.Shutdown();
                    }
                    if (listToDownload.Count > 0)
                    {
                        // The first run starts the manager with the list and makes this window its
                        // owner; later runs, such as a retry from OnExceptionOccured, add the list
                        // to the running manager.
                        if (DownloadManager.Instance.IsFirstOccurance)
                        {
                            DownloadManager.Instance.Start(listToDownload, Constants.DOWNLOAD_SERVER_PATH);
                            DownloadManager.Instance.Owner = this;
                        }
                        else
                        {
                            DownloadManager.Instance.AddMediaDownloader(listToDownload);
                        }
                    }
                }
                else
                {
                    DMMessageBox.Show("Download cannot start because download manager cannot connect to the download server at this moment. Try again later.", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, false);
                    Environment.Exit(0);
                    Application.Current.Shutdown();
                }

            }
            catch (Exception exp)
            {
                Logger.WriteToLog("Exception occured while starting downloading.." + exp.Message);
                Environment.Exit(0);
                Application.Current.Shutdown();
            }
        }
   

        /// <summary>
        /// Opens the help address with the shell; marking the event handled in finally keeps the
        /// hyperlink from navigating on its own, even if the launch fails.
        /// </summary>
        private void Hyperlink_RequestNavigateInstHelp(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                Process.Start(GlobalVariables.INSTALLATION_HELP_URL);
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("Error in launching Instalalltion Help: " + ex.Message);
            }
            finally
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Same pattern as the help link, for the system requirements address.
        /// </summary>
        private void Hyperlink_RequestNavigateSysReq(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                Process.Start(GlobalVariables.SYSTEM_REQUIREMENT_URL);
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("Error in launching System Requirement: " + ex.Message);
            }
            finally
            {
                e.Handled = true;
            }
        }
    }
}
