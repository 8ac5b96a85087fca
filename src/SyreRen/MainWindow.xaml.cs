/*
 * Drives the main window of a release download tool: the constructor restores the saved window
 * placement, subscribes the sync-completion events and the process-wide unhandled-exception
 * handlers, and a window hook reacts to two custom window messages. Initialization reads user
 * preferences, then builds the general and sync BackgroundWorkers, subscribes to the download
 * manager's completion and error events, and works out the release XML path and the local cache
 * paths. HandleUserMode picks server or local-cache mode from connectivity and a service login
 * response, and sets the mode icon, login label and button states to match. When a sync finishes,
 * either completion handler may start an automatic update check or download and install the latest
 * update release.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Runtime.InteropServices;
using System.Xml;
using System.Diagnostics;
using System.ServiceModel.Channels;
using downloadManager.ESDRegService;
using downloadManager.ESDBackupService;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Net.NetworkInformation;
using System.Windows.Documents;
using System.ComponentModel.Design;

namespace SyreRen
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Heartbeat animation for download activity; OnExceptionOccured stops it with
        /// DisplayHeartBeat("STOP").
        /// </summary>
        Storyboard sbHeartBeatAnimation = new Storyboard();

        /// <summary>
        /// Flags for MonitorFromWindow that choose which monitor is returned when the window lies
        /// on none: the primary one or the nearest one.
        /// </summary>
        public const int MONITOR_DEFAULTTOPRIMARY = 0x00000001;
        public const int MONITOR_DEFAULTTONEAREST = 0x00000002;

        /// <summary>
        /// ShowWindow command that activates a minimized window and returns it to its previous size
        /// and position.
        /// </summary>
        private const int SW_RESTORE = 9;
        /// <summary>
        /// Private window message ids handled in WndProc; whatever posts them to this window must
        /// use these same values.
        /// </summary>
        private const int MSG_SCHEDULER_MISSED = 0xA123;
        private const int MSG_SETFOCUS_BRING_TO_FRONT = 0xA124;

        [DllImport("user32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        public static extern nint MonitorFromWindow(nint handle, int flags);

        /// <summary>
        /// Raised when a sync ends; the constructor ties the first to a handler that reloads the UI
        /// and the second to one that skips the reload.
        /// </summary>
        public event SyncCompletedReloadUIDelegate syncCompletedDiffFoundEvent;
        public event SyncCompletedReloadUIDelegate syncCompletedDiffNotFoundEvent;

        XmlDocument mainXmlDocument;
        /// <summary>
        /// Set to spb_releases.xml under the APPDATA folder by InitializeVariables when still
        /// empty.
        /// </summary>
        string mainXmlFilePath;
        
        string localCacheInfoXmlPath;
        string localRepositoryPath;
        InstallationSource currentSource;

        BackgroundWorker objBackgroundWorker;
        List<Object> backgroundWorkerArguments = null;

        LocalRepository objLocalRep = null;
        HTTPServerRepository objServerRep = null;
        public List<ReleaseDataItem> AllReleaseList = new List<ReleaseDataItem>();
        public List<ReleaseDataItem> DisplayReleaseList = new List<ReleaseDataItem>();
        public List<BaseDataItem> BaseReleaseList = new List<BaseDataItem>();
        public List<UpdateDataItem> UpdateReleaseList = new List<UpdateDataItem>();

        /// <summary>
        /// Status strip texts; index 1 holds the download location or local cache message.
        /// </summary>
        string[] statusStripStrings = new string[4];
        XmlDocument diffXmlDoc = null;
        XmlDocument localCacheInfoXmlDoc;

        BackgroundWorker syncThreadWorker = null;

        bool mergeCompleted = false;
        bool isSyncNeeded = false;
        bool diffFound = false;
        string downloadServerPath;
        AuthWindow objAuthenticationWindow = null;
        
        Thread installerThread;

        List<InstallerDetails> installList = new List<InstallerDetails>();
        List<ReleaseDataItem> InstReleaseList = new List<ReleaseDataItem>();

        /// <summary>
        /// Both set from preferences, true only when the stored value is exactly "1".
        /// </summary>
        bool bStartInstallOnDownloadComplete = false;
        bool bSilentInstallForLocalMedia = false;
        /// <summary>
        /// True when the session response came from the backup service type rather than the
        /// registration service.
        /// </summary>
        bool isUsingBackupService = false;
        bool bAllUpdatesDownloadCompleted;
        AboutWindow dlgAboutBox = new AboutWindow();

        /// <summary>
        /// Set once HandleUserMode is given the local source.
        /// </summary>
        bool bDownloadManagerLaunchedInLocalCacheMode = false;

        private object thisLock = new object();
        private SearchItemType SearchitemType;
        private bool AutoUpdateCompleted;
        /// <summary>
        /// Starts at -1.
        /// </summary>
        private int oldIndex = -1;

        /// <summary>
        /// Deferred LINQ filter, so each enumeration reflects the current Select flags of
        /// DisplayReleaseList.
        /// </summary>
        public IEnumerable<ReleaseDataItem> SelectedReleaseDataItems
        {
            get
            {
                return DisplayReleaseList.Where(o => o.Select);
            }
        }

        #region CONSTRUCTOR
        public MainWindow()
        {
            InitializeComponent();
            AttachEventHandlers();
            // The placement string saved in settings is applied to this window's handle.
            string value = downloadManager.Properties.Settings.Default.MainWindowPlacement;
            nint hwnd = new WindowInteropHelper(this).Handle;
            WindowPlacement.SetPlacement(hwnd, value);
            
            // The saved maximized state decides the resize mode and which resource the maximize
            // button shows.
            if(downloadManager.Properties.Settings.Default.Maximized)
            {
                this.ResizeMode = ResizeMode.NoResize;
                this.Maximize_Btn.Content = this.FindResource("Maximize");
            }
            else 
            {
                this.Maximize_Btn.Content = this.FindResource("Normal");
            }
            syncCompletedDiffNotFoundEvent += new SyncCompletedReloadUIDelegate(SyncCompletedNoDiffFoundNoReload);
            syncCompletedDiffFoundEvent += new SyncCompletedReloadUIDelegate(SyncCompletedWithDiffFoundReloadUI);
            // The dispatcher handler covers exceptions on the UI thread; the AppDomain handler
            // covers the rest, which cannot be marked handled.
            Application.Current.DispatcherUnhandledException += new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(this.DispatcherUnhandledException);
            System.AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            SetNormalFilterImageForAll();
        }

        /// <summary>
        /// In notification mode with downloads allowed, runs the update check once;
        /// AutoUpdateCompleted is set before the call, so later syncs do not repeat it. Otherwise,
        /// in auto-update mode launched from the DLL, starts the update download.
        /// </summary>
        private void SyncCompletedNoDiffFoundNoReload()
        {
            Logger.WriteToLog("SyncCompletedNoDiffFoundNoReload thread is : " + Thread.CurrentThread.ManagedThreadId);
            if(GlobalVariables.bLaunchedInNotificationMode && Preferences.GetInstance().UPDATEMODE != UpdateMode.NODOWNLOAD && AutoUpdateCompleted == false)
            {
                AutoUpdateCompleted = true;
                this.CheckForAndDownloadUpdates();
            }
            else if (GlobalVariables.bLaunchedInAutoUpdateModeFromDLL)
            {
                this.StartUpdate();
            }
        }

        /// <summary>
        /// Reloads the UI first, then follows the same update rules as the no-diff handler.
        /// </summary>
        private void SyncCompletedWithDiffFoundReloadUI()
        {
            Logger.WriteToLog("SyncCompletedWithDiffFoundReloadUI thread is : " + Thread.CurrentThread.ManagedThreadId);
            LoadDownloadManagerUI(false);
            // Pumps pending window messages until objBackgroundWorker is no longer busy, so the
            // update step below runs only after that worker is done while the UI stays responsive.
            while(objBackgroundWorker.IsBusy)
            {
                this.DoEvents();
            }
            if (GlobalVariables.bLaunchedInNotificationMode && Preferences.GetInstance().UPDATEMODE != UpdateMode.NODOWNLOAD && AutoUpdateCompleted == false)
            {
                AutoUpdateCompleted = true;
                this.CheckForAndDownloadUpdates();
            }
            else if (GlobalVariables.bLaunchedInAutoUpdateModeFromDLL)
            {
                this.StartUpdate();
            }
        }

        /// <summary>
        /// Marking the event handled stops WPF from rethrowing; the exception is logged, the user
        /// told, and the application shut down with exit code -1.
        /// </summary>
        void DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            e.Handled = true;
            Logger.WriteToLog("An unhandled exception has reached the UI Dispatcher." + e.Exception);
            Logger.WriteToLog("Details of exception are : " + e.Exception.Message);
            Logger.WriteToLog("Stack Trace for the exception is : " + e.Exception.StackTrace);
            DMMessageBox.Show("An error occured and SyreRen needs to close." + Environment.NewLine + "Refer to log for details on this error.", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, true);
            Application.Current.Shutdown(-1);
        }
        /// <summary>
        /// Such exceptions cannot be cancelled, so after logging and the message Environment.Exit
        /// ends the process at once.
        /// </summary>
        void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Logger.WriteToLog("An exception occured which is causing the program to close.");
            Exception ex = e.ExceptionObject as Exception;
            Logger.WriteToLog("Details of exception are : " + ex.Message);
            Logger.WriteToLog("Stack Trace for the exception is " + ex.StackTrace);
            DMMessageBox.Show("An error occured and SyreRen needs to close." + Environment.NewLine + "Refer to log for details on this error.", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, true);
            Environment.Exit(1);  //specifying non-zero exit code
        }

        /// <summary>
        /// Showing restores the taskbar button, makes the window visible and uses ShowWindow with
        /// SW_RESTORE to bring a minimized window back to normal; hiding only removes the taskbar
        /// button and minimizes, the window stays visible.
        /// </summary>
        private void ChangeMainWindowVisibility(bool bVisible)
        {
            if (bVisible)
            {                 
                this.ShowInTaskbar = true;
                this.Visibility = Visibility.Visible;
                this.Show();
                ShowWindow(new WindowInteropHelper(this).Handle, SW_RESTORE);                
            }
            else 
            {
                this.ShowInTaskbar = false;
                WindowState = WindowState.Minimized;            
            
            }

        }
        /// <summary>
        /// Takes the latest update release for the media GUID in GlobalVariables.strGUIDToUpdate
        /// from AllReleaseList, flags it to install after download, and downloads just that one
        /// release; AllReleaseList must already be loaded.
        /// </summary>
        public void StartUpdate()
        {
            ReleaseDataItem rel = Utilities.GetLatestUpdateReleaseForMedia(this.AllReleaseList, GlobalVariables.strGUIDToUpdate);
            rel.InstallAfterDownload = true;
            this.StartMediaDownload(new List < ReleaseDataItem >() { rel });
        }
        
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // The window handle only exists once the source is initialized, so the hook is added
            // here and not in the constructor.
            HwndSource hwnd = (HwndSource)HwndSource.FromVisual(this);
            hwnd.AddHook(WndProc);
        }

         /// <summary>
         /// Both messages leave handled false and return zero, so default processing still follows.
         /// A missed schedule is logged and shown by swapping the message icon.
         /// </summary>
         private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if( msg == MSG_SCHEDULER_MISSED )
            {
                Logger.WriteToLog("A scheduled check for updates was missed.");
                iLog.Source = new BitmapImage(new Uri("pack://application:,,,/Resources/viewmessage.png"));
            }
            if (msg == MSG_SETFOCUS_BRING_TO_FRONT)
            {                
                // Clearing notification mode first means a later sync completion will not start
                // the automatic update check.
                GlobalVariables.bLaunchedInNotificationMode = false;
                ChangeMainWindowVisibility(true);
            }
            return IntPtr.Zero;
        }

        #endregion

        #region Initialization

        private void InitializeUserPreferences()
        {
            try
            {                
                // Reads the preferences singleton from the registry; later code such as
                // InitializeVariables reads LOCALCACHE from it.
                Preferences.GetInstance().ReadPreferencesFromRegistry(false);
                this.bStartInstallOnDownloadComplete = ((Preferences.GetInstance().INSTALLONCOMPLETION == "1") ? true : false);
                this.bSilentInstallForLocalMedia = ((Preferences.GetInstance().SILENTINSTALLMODE == "1") ? true : false);
                // The main window hears when the preferences window changes visibility.
                Preferences.GetInstance().IsVisibleChanged += this.perfWindowClose;
            }
            catch (Exception ex)
            {
                DMMessageBox.Show(ex.Message, Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, true);
            }
        }

        private void InitializeVariables()
        {
            // The array must exist before index 1 is written further down.
            CreateEmptyDMStatusStripStringsArray();

            // The general worker reports progress but has no cancellation; the sync worker below
            // supports cancellation but not progress.
            objBackgroundWorker = new BackgroundWorker();
            objBackgroundWorker.WorkerReportsProgress = true;
            objBackgroundWorker.DoWork += new DoWorkEventHandler(objBackgroundWorker_DoWork);
            objBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(objBackgroundWorker_RunWorkerCompleted);

            syncThreadWorker = new BackgroundWorker();
            syncThreadWorker.WorkerSupportsCancellation = true;
            syncThreadWorker.DoWork += syncThreadWorker_DoWork;
            syncThreadWorker.RunWorkerCompleted += syncThreadWorker_RunWorkerCompleted;

            backgroundWorkerArguments = new List<object>();

            mainXmlDocument = new XmlDocument();
            localCacheInfoXmlDoc = new XmlDocument();

            // Download completions and download errors are routed to this window.
            DownloadManager.Instance.OnDownloadCompleted += OnDownloadCompleted;
            DownloadManager.Instance.ExceptionOccured += OnExceptionOccured;

            // The server path is stored both here and in the global used elsewhere.
            downloadServerPath = GlobalVariables.downloadserver = Constants.DOWNLOAD_SERVER_PATH;
            if (string.IsNullOrEmpty(mainXmlFilePath))
            {
                // Builds APPDATA, then LOCAL_REP_DEFAULT_PATH, then spb_releases.xml; a path set
                // earlier is kept.
                mainXmlFilePath = Path.Combine(
                                        Path.Combine(Environment.GetEnvironmentVariable("APPDATA"),
                                                     Constants.LOCAL_REP_DEFAULT_PATH),
                                        "spb_releases.xml");
            }
            // Creates the folder if missing so the release XML can be written there later.
            if (!Directory.Exists(Utilities.GetDirectoryFromFilePath(mainXmlFilePath)))
            {
                Directory.CreateDirectory(Utilities.GetDirectoryFromFilePath(mainXmlFilePath));
            }

            // The cache info XML lives inside the local cache folder chosen in preferences.
            localRepositoryPath = Preferences.GetInstance().LOCALCACHE;
            localCacheInfoXmlPath = Path.Combine(localRepositoryPath, Constants.LOCAL_CACHE_INFO_FILE_NAME);
            statusStripStrings[1] = "Download location is " + localRepositoryPath;

            // Fills the global username and password by reference from the credential store.
            CredentialManager.ReadCredentials(Constants.CREDENTIAL_MANAGER_KEY, ref GlobalVariables.Username, ref GlobalVariables.Password);

        }

        /// <summary>
        /// Stops the heartbeat, clears the tray tooltip and sets the controller's exception flag
        /// back to false.
        /// </summary>
        private void OnExceptionOccured()
        {
            DisplayHeartBeat("STOP");
            NotifyIconHelper.GetInstance().TOOLTIPTEXT = "";
            DownloadManager.Instance.MediaDownloadController.ISEXCEPTIONOCCURED = false;
        }
        private void HandleUserMode(InstallationSource source)
        {
            //Set Current Download Mode
            currentSource = source;
            // Server mode without Internet falls back to local cache mode: Download off, viewing
            // downloaded releases on at full opacity.
            if (currentSource == InstallationSource.server)
            {
                if (!Utilities.IsInternetConnectionAvailable())
                {
                    DMMessageBox.Show("Switching to local cache mode because Internet connection is not available.", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Information, true);
                    lblLoginStatus.Visibility = Visibility.Hidden;
                    iMode.Source = new BitmapImage(new Uri("pack://application:,,,/Resources/offline.png"));
                    DownloadButton.IsEnabled = false;
                    ChangeMode.ToolTip = ToolTipStrings.OFFLINE;
                    BtnViewDownloadedReleases.IsEnabled = true;
                    ImgViewAllDownloadedReleases.Opacity = 1;
                    currentSource = InstallationSource.local;
                }
                else if (!isUserAuthenticated) //Perform if it is not authorized
                {
                    // With stored credentials the service is asked for a session; the response is
                    // dynamic, so success is read at run time from either service's response type.
                    if (!string.IsNullOrEmpty(GlobalVariables.Username) && !string.IsNullOrEmpty(GlobalVariables.Password))
                    {                        
                        dynamic serviceResponse = ESDConsumerHelper.GetInstance().GetResponseFromService();
                        if (serviceResponse != null)
                        {
                            // A failed login sends the user to the authentication window.
                            if (serviceResponse.success == false)
                            {
                                ShowAuthenicationWindow();
                            }
                            else //Authentication status active
                            {
                                // The response type tells which service answered, recorded in
                                // isUsingBackupService.
                                if (serviceResponse is downloadManager.ESDBackupService.createAppSessionResponse)
                                {
                                    isUsingBackupService = true;
                                }
                                else if (serviceResponse is downloadManager.ESDRegService.createAppSessionResponse)
                                {
                                    isUsingBackupService = false;
                                }
                                // Marks the user as logged in and switches the UI to online mode:
                                // Download on, viewing downloaded releases off and dimmed to half
                                // opacity.
                                isUserAuthenticated = true;
                                this.lblLoginStatus.Content = "Logged in as " + GlobalVariables.Username;
                                this.lblLoginStatus.Visibility = Visibility.Visible;
                                iMode.Source = new BitmapImage(new Uri("pack://application:,,,/Resources/online.png"));
                                DownloadButton.IsEnabled = true;
                                ChangeMode.ToolTip = ToolTipStrings.ONLINE;
                                BtnViewDownloadedReleases.IsEnabled = false;
                                ImgViewAllDownloadedReleases.Opacity = 0.50;
                            }
                        }
                        else
                        {
                            // A null response means the server could not be reached, so the mode
                            // falls back to local cache and the status text names the cache
                            // folder.
                            DMMessageBox.Show("Switching to local cache mode because the download server is not available at this moment.", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Warning, true);
                            statusStripStrings[1] = "Local Cache is " + localRepositoryPath;
                            lblLoginStatus.Visibility = Visibility.Hidden;
                            iMode.Source = new BitmapImage(new Uri("pack://application:,,,/Resources/offline.png"));
                            DownloadButton.IsEnabled = false;
                            ChangeMode.ToolTip = ToolTipStrings.OFFLINE;
                            BtnViewDownloadedReleases.IsEnabled = true;
                            ImgViewAllDownloadedReleases.Opacity = 1;
                            currentSource = InstallationSource.local;
                        }
                    }
                    else
                    {
                        // No stored credentials, so the user must log in.
                        ShowAuthenicationWindow();
                    }
                }
                else
                {
                    // Already logged in: only the online UI state is reapplied, with no new
                    // service call.
                    this.lblLoginStatus.Content = "Logged in as " + GlobalVariables.Username;
                    this.lblLoginStatus.Visibility = Visibility.Visible;
                    iMode.Source = new BitmapImage(new Uri("pack://application:,,,/Resources/online.png"));
                    DownloadButton.IsEnabled = true;
                    ChangeMode.ToolTip = ToolTipStrings.ONLINE;
                    BtnViewDownloadedReleases.IsEnabled = false;
                    ImgViewAllDownloadedReleases.Opacity = 0.50;
                }
            }
            else
            {
                // Local mode chosen directly: the login label is hidden, the local-cache launch
                // flag set, and the offline UI state applied.
                this.lblLoginStatus.Visibility = Visibility.Hidden;
                this.bDownloadManagerLaunchedInLocalCacheMode = true;
                iMode.Source = new BitmapImage(new Uri("pack://application:,,,/Resources/offline.png"));
                DownloadButton.IsEnabled = false;
                ChangeMode.ToolTip = ToolTipStrings.OFFLINE;
                BtnViewDownloadedReleases.IsEnabled = true;
                ImgViewAllDownloadedReleases.Opacity = 1;
            }
        }
        #endregion
    }
}
