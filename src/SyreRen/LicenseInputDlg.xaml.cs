/*
 * Runs the license step of an installer. The user either installs a local license manager from a
 * license file, or connects to an existing license server given as port@host or as a full license
 * string. The constructor picks the preselected option from the CDS_LIC_FILE environment variable,
 * silent-install ini values and admin rights. It also hooks DownloadManager events, which are
 * unhooked when the window closes. StartLicenseInstallation checks the input and, in interactive
 * mode, records it in the silent ini file. It then installs from local media, or downloads the
 * media first and installs in LaunchLMInstallerToInstall. Most state is shared through
 * GlobalVariables, so the order of these calls decides what gets installed or written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Xml;
using downloadManager;
using System.Diagnostics;
using Application = System.Windows.Application;

namespace SyreRen
{
    public partial class LicenseInputDlg
    {
        /// <summary>
        /// Set to true by SetDefaultPortAndHostData when the license string has a ';' after its
        /// first character. While true, the UI uses the single CDSLICFileBox instead of the port
        /// and host boxes, and StartLicenseInstallation writes "overwrite-lic-path" instead of
        /// "append-lic-path". Once set, it stays set for the life of this window.
        /// </summary>
        private bool bMultipleHostIDS;
        /// <summary>
        /// Chosen in DownloadLMMedia from the runtime type of the session response. It decides
        /// which consumer builds the encrypted folder URL.
        /// </summary>
        private bool isUsingBackupService;
        /// <summary>
        /// Built in DownloadLMMedia as the fixed media name followed directly by the
        /// RELEASE_VERSION text, with no separator between them.
        /// </summary>
        private string mediaName;

        /// <summary>
        /// Raised only by OnLMDownloadCompleted, for completions of type Media. The constructor
        /// subscribes LaunchLMInstallerToInstall, so the media install starts as soon as the
        /// download reports completion.
        /// </summary>
        private event OrCADMediaDownloaded onMediaDownloaded;
        /// <summary>
        /// Starts true. HideShowRBBox clears it when full media is found but neither LM\setup.exe
        /// nor LMInstall.exe exists. While it is false, the constructor skips radio-button
        /// preselection, and SetDefaultPortAndHostData stops rereading CDS_LIC_FILE and uses the
        /// value already stored in GlobalVariables.
        /// </summary>
        private bool bLMMediaAvailable = true;
        /// <summary>
        /// Sum of the "size" attributes of every file node of the media, set in DownloadLMMedia
        /// before the MediaInfo is built.
        /// </summary>
        private long TotalBytesToBeDownloaded { get; set; }

        public LicenseInputDlg()
        {
            InitializeComponent();
            TitleText.Text = Constants.LICENSE_INPUT_DLG_TITLE;
            ReleaseText.Text = Constants.RELEASE_TITLE;
            Title = Constants.WINDOW_TITLE;

            // Must run before the bLMMediaAvailable test below, because this call is what may
            // clear the flag.
            HideShowRBBox();

            if (bLMMediaAvailable)
                SelectDefaultRBInput();

            // DownloadManager is a shared instance that outlives this window. Without removing
            // these handlers on Closed, a closed dialog would keep receiving download events and
            // stay referenced by the manager.
            DownloadManager.Instance.OnDownloadCompleted += OnLMDownloadCompleted;
            DownloadManager.Instance.ExceptionOccured += OnExceptionOccured;
            this.Closed += (sender, e) =>
            {
                DownloadManager.Instance.OnDownloadCompleted -= OnLMDownloadCompleted;
                DownloadManager.Instance.ExceptionOccured -= OnExceptionOccured;
            };
            onMediaDownloaded += LaunchLMInstallerToInstall;
            // Restores a license file path already stored in GlobalVariables into the text box, so
            // the Install button logic sees it.
            if (GlobalVariables.strLicenseFilepath != string.Empty)
            {
                LicenseDirPath.Text = GlobalVariables.strLicenseFilepath;
            }
            // In silent mode the window is minimized, and Window_StateChanged forces it back to
            // minimized on every state change. It stays out of view while Window_Loaded drives the
            // install.
            if (GlobalVariables.bSilentInstallation)
            {
                this.StateChanged += new EventHandler(Window_StateChanged);
                this.WindowState = System.Windows.WindowState.Minimized;
            }
            this.MouseDown += new System.Windows.Input.MouseButtonEventHandler(Window_MouseDown);
        }


        /// <summary>
        /// Runs only when full media is present but neither installer exists there. In that case no
        /// local license manager can be installed, so the radio-button row and separator collapse
        /// to zero height. The server-data row grows to 386 pixels and is filled by
        /// SetDefaultPortAndHostData.
        /// </summary>
        private void HideShowRBBox()
        {
            if (GlobalVariables.bFullMediaFound && !File.Exists(Path.Combine(GlobalVariables.strActualMediaPath, "LM\\setup.exe")) && !File.Exists(Path.Combine(GlobalVariables.strActualMediaPath, "LMInstall.exe")))
            {
                RBRow.Height = new GridLength(0, GridUnitType.Pixel);
                SepratorRow.Height = new GridLength(0, GridUnitType.Pixel);
                LicServerDataRow.Height = new GridLength(386, GridUnitType.Pixel);
                SetDefaultPortAndHostData();
                bLMMediaAvailable = false;
            }
        }

        /// <summary>
        /// Chooses the default option in priority order: first the CDS_LIC_FILE environment
        /// variable, then, for client installs, the SERVER entry of the components file, otherwise
        /// local install. A non-admin user is then forced to connect. Checking a radio button in
        /// code does not raise its Click event, so the final block shows and hides the input boxes
        /// itself.
        /// </summary>
        private void SelectDefaultRBInput()
        {
            GlobalVariables.StrDefaultPortAndHostData = Environment.GetEnvironmentVariable("CDS_LIC_FILE");
            if (GlobalVariables.StrDefaultPortAndHostData != null)
            {
                Logger.WriteToLog("strCdsLicFileEnvVar: " + GlobalVariables.StrDefaultPortAndHostData);
            }
            // Example: CDS_LIC_FILE "5280@buildpc" on a machine whose host name is "buildpc", or
            // any value containing "localhost" in any case, selects installing a local server. The
            // host-name test is case-sensitive. Checking the connect button in the else branch
            // does not set bConnectToLicenseServer; the last if/else of this method decides the
            // final state from that flag.
            if (!string.IsNullOrEmpty(GlobalVariables.StrDefaultPortAndHostData))
            {
                // Extract Host Name
                string hostName = Dns.GetHostName();
                Logger.WriteToLog("Host Name: " + hostName);
                if (GlobalVariables.StrDefaultPortAndHostData.Contains(hostName) || GlobalVariables.StrDefaultPortAndHostData.ToUpper().Contains("LOCALHOST"))
                {
                    GlobalVariables.bConnectToLicenseServer = false;
                    SelectInstallLicenseServerRB.IsChecked = true;
                }
                else
                {
                    SelectConnectToExistingLicenseRB.IsChecked = true;
                }
            }
            else if (GlobalVariables.bIsClientInstall)
            {
                // For silent client installs, COMPONENTS_FILE_PATH is first re-pointed at the
                // server directory named in the silent ini, because the read on the next line uses
                // that path.
                if (GlobalVariables.bSilentInstallation)
                {
                    ReadVariablesForSilentClientInstall();
                }
                string silentCDSLicFile = Utilities.ReadSilentIniFilePart("LICENSE SERVERS", "SERVER", GlobalVariables.COMPONENTS_FILE_PATH);
                if (!string.IsNullOrEmpty(silentCDSLicFile))
                {
                    GlobalVariables.StrDefaultPortAndHostData = silentCDSLicFile;
                    SelectConnectToExistingLicenseRB.IsChecked = true;
                }
                else
                {
                    GlobalVariables.bConnectToLicenseServer = false;
                    SelectInstallLicenseServerRB.IsChecked = true;
                }
            }
            else
            {
                GlobalVariables.bConnectToLicenseServer = false;
                SelectInstallLicenseServerRB.IsChecked = true;
            }

            // Only when both admin checks fail is the user limited to connecting. The install
            // option is disabled and greyed out. This sets only the radio state; the flag test
            // below still decides which boxes show.
            if ((!Utilities.IsUserAdministratorOnMachine()) && (!Utilities.CheckIfUserIsAdministrator()))
            {
                SelectConnectToExistingLicenseRB.IsChecked = true;
                SelectInstallLicenseServerRB.IsEnabled = false;
                SelectInstallLicenseServerRB.Foreground = System.Windows.Media.Brushes.Gray;
            }

            // A true flag fills the connect fields from the stored license string. A false flag
            // rechecks the install option, hides the server boxes and shows the license file box,
            // so the visible boxes always follow the flag.
            if (GlobalVariables.bConnectToLicenseServer)
            {
                SelectConnectToExistingLicenseRB.IsChecked = true;
                SetDefaultPortAndHostData();
            }
            else
            {
                SelectInstallLicenseServerRB.IsChecked = true;
                HideServerDataInputBoxes();
                ShowLicenseFileInputBox();
            }
        }

        /// <summary>
        /// Reads FileServerLocationDir from the silent ini and rebuilds COMPONENTS_FILE_PATH from
        /// it plus strCompntsDatFileName. If that file is missing, the error is logged and the
        /// process ends at once with exit code 0.
        /// </summary>
        private void ReadVariablesForSilentClientInstall()
        {
            GlobalVariables.strServerInstallationPath = Utilities.ReadSilentIniFilePart("State", "FileServerLocationDir", GlobalVariables.strSilentIniPath);
            GlobalVariables.COMPONENTS_FILE_PATH = Path.Combine(GlobalVariables.strServerInstallationPath, GlobalVariables.strCompntsDatFileName);
            if (!System.IO.File.Exists(GlobalVariables.COMPONENTS_FILE_PATH))
            {
                Logger.WriteToLog("Silent Client installation Error: " + Constants.INVALID_SERVER_DIR + ": " + GlobalVariables.COMPONENTS_FILE_PATH);
                Environment.Exit(0);
                Application.Current.Shutdown();
            }
        }

        /// <summary>
        /// Acts only in silent mode. CONNECT_TO_EXISTING_SERVER equal to "Y" in any case selects
        /// connecting; any other value selects local install with LIC_FILE_PATH.
        /// StartLicenseInstallation runs on a new thread that immediately marshals back through
        /// Dispatcher.Invoke, so this Loaded handler returns before the install work runs on the UI
        /// thread.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (GlobalVariables.bSilentInstallation)
            {
                Logger.WriteToLog("Silent Installation: Reading License parameters");
                String strConnectToExistingServer;
                strConnectToExistingServer = Utilities.ReadSilentIniFilePart("Data", "CONNECT_TO_EXISTING_SERVER", Utilities.GetSilentIniPath());
                if (strConnectToExistingServer.Equals("Y", StringComparison.InvariantCultureIgnoreCase))
                {
                    Logger.WriteToLog("CONNECT_TO_EXISTING_SERVER is Y");
                    GlobalVariables.bConnectToLicenseServer = true;
                    SetDefaultPortAndHostData();
                }
                else
                {
                    GlobalVariables.bConnectToLicenseServer = false;
                    String strLicenseFileLocation;
                    strLicenseFileLocation = Utilities.ReadSilentIniFilePart("Data", "LIC_FILE_PATH", Utilities.GetSilentIniPath());
                    GlobalVariables.strLicenseFilepath = strLicenseFileLocation;
                    Logger.WriteToLog("LIC_FILE_PATH is: " + strLicenseFileLocation);
                }
                Thread licenseInstallationThread = new Thread(StartLicenseInstallation);
                licenseInstallationThread.Start();
            }
        }

        /// <summary>
        /// Subscribed only in silent mode. Any attempt to restore or maximize is undone at once.
        /// </summary>
        private void Window_StateChanged(object sender, EventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Minimized;
        }

        /// <summary>
        /// Fills the connect fields from StrDefaultPortAndHostData. Example: "5280@srv1" has '@' at
        /// index 4, giving port "5280" and host "srv1". "5280@a;5281@b" has ';' after index 0, so
        /// it counts as multiple servers and the whole string goes into CDSLICFileBox. A value with
        /// no '@' and no ';' falls back to 5280 and localhost, without changing which boxes are
        /// visible.
        /// </summary>
        private void SetDefaultPortAndHostData()
        {
            // With media available, CDS_LIC_FILE is reread here and replaces whatever
            // StrDefaultPortAndHostData held before, including a value taken from the components
            // file. Only when bLMMediaAvailable is false is the stored value used as is.
            if (bLMMediaAvailable)
            {
                GlobalVariables.StrDefaultPortAndHostData = Environment.GetEnvironmentVariable("CDS_LIC_FILE");
            }
            if (!string.IsNullOrEmpty(GlobalVariables.StrDefaultPortAndHostData))
            {
                int charSplitNumberHostname = GlobalVariables.StrDefaultPortAndHostData.IndexOf("@");
                int charSplitNumberMultuipleHostID = GlobalVariables.StrDefaultPortAndHostData.IndexOf(";");
                if (charSplitNumberMultuipleHostID > 0)
                {
                    bMultipleHostIDS = true;
                    ShowCDSLICFileBox();
                    CDSLICFileBox.Text = GlobalVariables.StrDefaultPortAndHostData;
                }
                else if (charSplitNumberHostname >= 0)
                {
                    ShowServerDataInputBoxes();

                    // Everything before the first '@' is the port and everything after it is the
                    // host. "@srv1" gives an empty port, which keeps Install disabled until a port
                    // is typed.
                    PortNumberBox.Text = GlobalVariables.StrDefaultPortAndHostData.Substring(0, charSplitNumberHostname);
                    HostNumberBox.Text = GlobalVariables.StrDefaultPortAndHostData.Substring(charSplitNumberHostname + 1);
                }
                else
                {
                    PortNumberBox.Text = "5280";
                    HostNumberBox.Text = "localhost";
                }
            }
            else
            {
                ShowServerDataInputBoxes();
                PortNumberBox.Text = "5280";
                HostNumberBox.Text = "localhost";
            }
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }

        /// <summary>
        /// Called on the UI thread, so the Dispatcher.Invoke inside StartLicenseInstallation runs
        /// the work synchronously.
        /// </summary>
        private void LicenseInputInstallBtnClickCB(object sender, RoutedEventArgs e)
        {
            StartLicenseInstallation();
        }

        /// <summary>
        /// The whole body runs through Dispatcher.Invoke because it is also started from a worker
        /// thread in silent mode, and it reads and writes controls.
        /// </summary>
        private void StartLicenseInstallation()
        {
            Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                // Connecting needs no license install. A local install needs an existing license
                // file. In interactive mode the path comes from the text box, so typed edits
                // count; silent mode keeps the LIC_FILE_PATH value.
                if (GlobalVariables.bConnectToLicenseServer)
                {
                    GlobalVariables.bLicenseInstallationReq = false;
                }
                else
                {
                    if (!GlobalVariables.bSilentInstallation)
                    {
                        GlobalVariables.strLicenseFilepath = LicenseDirPath.Text;
                    }
                    // A missing file leaves the dialog open in interactive mode after an error
                    // message. In silent mode it logs the error and ends the process with exit
                    // code 0.
                    if (!File.Exists(GlobalVariables.strLicenseFilepath))
                    {
                        if (!GlobalVariables.bSilentInstallation)
                        {
                            DMMessageBox.Show(Constants.INVALID_LIC_FILE_PATH, Constants.WINDOW_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error);
                            return;
                        }

                        Logger.WriteToLog("Silent Installation Error: " + Constants.INVALID_LIC_FILE_PATH);
                        Environment.Exit(0);
                        Application.Current.Shutdown();
                        return;
                    }
                    else
                    {
                        GlobalVariables.bLicenseInstallationReq = true;                        
                    }                    
                }

                // Only interactive runs record the choice in the silent ini. A single server
                // appends port@host, for example "5280@srv1". Multiple servers overwrite the path
                // with the whole CDSLICFileBox string. A local install appends the value read from
                // the license file.
                if (!GlobalVariables.bSilentInstallation)
                {
                    string strCDSLICFile = string.Empty;
                    if (GlobalVariables.bConnectToLicenseServer)
                    {
                        if (!bMultipleHostIDS)
                        {
                            strCDSLICFile = PortNumberBox.Text + "@" + HostNumberBox.Text;
                            Utilities.UpdateSilentINIFile("Data", "append-lic-path", strCDSLICFile);
                        }
                        else
                        {
                            strCDSLICFile = CDSLICFileBox.Text;
                            Utilities.UpdateSilentINIFile("Data", "overwrite-lic-path", strCDSLICFile);
                        }
                    }
                    else
                    {
                        strCDSLICFile = Utilities.ReadCDSLicVarFromLicFile();
                        Utilities.UpdateSilentINIFile("Data", "append-lic-path", strCDSLICFile);
                    }
                }
                // With full local media, the license manager is installed from strActualMediaPath
                // and the installing window follows. Otherwise the media is downloaded first and
                // the install continues in LaunchLMInstallerToInstall. A false result from
                // InstallLicenseManager keeps this dialog open.
                if (GlobalVariables.bFullMediaFound)
                {
                    if (InstallLicenseManager(GlobalVariables.strActualMediaPath))
                    {
                        InstallingWindow installingWindow = new InstallingWindow();
                        // A failure to show the next window is only logged, and this dialog still
                        // closes.
                        try
                        {
                            installingWindow.Show();
                        }
                        catch (Exception ex)
                        {
                            Logger.WriteToLog("Exception while launching Installing dlg through Basic settings dlg: " + ex.Message);
                        }
                        this.Close();
                    }
                }
                else
                {
                    if (!GlobalVariables.bSilentInstallation)
                    {
                        LicInstallStatus.Visibility = Visibility.Visible;
                        LicInstallStatus.Text = "Downloading License Manager Media...";
                    }
                    DownloadLMMedia();
                }
            }));
        }

        /// <summary>
        /// Only completions of type Media start the install; other completion types are ignored.
        /// LaunchLMInstallerToInstall marshals to the dispatcher itself, so this handler does no
        /// thread switching.
        /// </summary>
        private void OnLMDownloadCompleted(object sender, DownloadCompletedEventArgs downloadCompletedEventArgs)
        {
            if (downloadCompletedEventArgs.DownloadCompleted == DownloadCompletedType.Media)
            {
                onMediaDownloaded?.Invoke();
            }
        }

        /// <summary>
        /// Clears any application-wide cursor override, then installs from
        /// strDownloadedLMMediaLocation, which DownloadLMMedia set before starting the download. On
        /// success it opens the Downloading window, starts the remaining media download there and
        /// closes this dialog. On failure it stays on this dialog.
        /// </summary>
        private void LaunchLMInstallerToInstall()
        {
            Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                System.Windows.Input.Mouse.OverrideCursor = null;
                Logger.WriteToLog("LM Downloading completed..Launching LM Installation");
                if (InstallLicenseManager(GlobalVariables.strDownloadedLMMediaLocation))
                {
                    Downloading downloading = new Downloading();
                    try
                    {
                        downloading.Show();
                        downloading.StartDownloadingMedia();
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteToLog("Exception while launching Downloading dlg through Basic settings dlg: " + ex.Message);
                    }
                    this.Close();
                }
            }));
        }

        /// <summary>
        /// Asks whether to retry after a download exception. Yes runs DownloadLMMedia again, which
        /// opens a new service session and queues the media again. No ends the process with exit
        /// code 0.
        /// </summary>
        private void OnExceptionOccured()
        {
            Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                if (DMMessageBox.Show(Constants.LM_DOWNLOAD_INTERRUPTED_DUE_TO_EXCEPTION, Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.YesNo, DMMessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    DownloadLMMedia();
                }
                else
                {
                    Environment.Exit(0);
                    Application.Current.Shutdown();
                }
            }));
        }

        /// <summary>
        /// Returns false only for interactive failures, so the caller stays on this dialog. In
        /// silent mode, install errors, configuration errors and exceptions are logged and the
        /// method still returns true, letting the silent run continue. When bLicenseInstallationReq
        /// is false (the connect option), it only hides the status text.
        /// </summary>
        private bool InstallLicenseManager(string strLMPath)
        {
            try
            {
                if (GlobalVariables.bLicenseInstallationReq)
                {
                    string strLicVerInstalled = Utilities.GetInstalledVersionForProduct(Constants.GUID_LIC_MGR);
                    // If the installed license manager version equals strLicVer, installation is
                    // skipped and only configuration runs. An empty or different version leads to
                    // a full install.
                    if (!(String.IsNullOrEmpty(strLicVerInstalled)) && (strLicVerInstalled == Constants.strLicVer))
                    {
                        Logger.WriteToLog("Required License Manager version is already installed. Skipping License Manager Installation");
                        if (!GlobalVariables.bSilentInstallation)
                        {
                            LicInstallStatus.Visibility = Visibility.Visible;
                            LicInstallStatus.Text = "Configuring License Manager...";
                        }
                        // Invoking at Background priority from the UI thread runs a nested
                        // dispatcher loop until this low-priority item runs. Pending layout and
                        // render work therefore runs first, and the new status text appears before
                        // the blocking configuration call.
                        Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => { UpdateLayout(); }));
                        Utilities.ConfigureLicenseManager();
                        if (GlobalVariables.LicenseManagerConfigExitCode != 0)
                        {
                            if (!(GlobalVariables.bSilentInstallation))
                            {
                                LicInstallStatus.Text = LicInstallStatus.Text + Environment.NewLine + GlobalVariables.strLicenseManagerConfigError;
                                DMMessageBox.Show(GlobalVariables.strLicenseManagerConfigError + "\nTo continue installation select Connect to Existing License Server option.", Constants.WINDOW_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error);
                                return false;
                            }
                            Logger.WriteToLog("Silent Installation Error: " + GlobalVariables.strLicenseManagerConfigError);
                        }
                    }
                    else
                    {
                        // When strLMPath has no LM\setup.exe but LMInstall.exe exists in
                        // strActualMediaPath, that program is run first. strLMPath is then
                        // redirected to a fixed folder under %APPDATA%, and the install below
                        // reads from that folder.
                        string strLMMediaPath = Path.Combine(GlobalVariables.strActualMediaPath, "LMInstall.exe");
                        if (!File.Exists(Path.Combine(strLMPath, "LM\\setup.exe")) && File.Exists(strLMMediaPath))
                        {
                            Utilities.StartProcess(strLMMediaPath, "", true);
                            strLMPath = Path.Combine(Environment.GetEnvironmentVariable("APPDATA"), "Minelix" + @"\" + "OrcadAllegroInstall");
                        }
                        // With an empty license file path nothing is installed, and the method
                        // returns true.
                        if (GlobalVariables.strLicenseFilepath != string.Empty)
                        {
                            if (!GlobalVariables.bSilentInstallation)
                            {
                                LicInstallStatus.Visibility = Visibility.Visible;
                                LicInstallStatus.Text = "Installing License Manager...";
                            }
                            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => { UpdateLayout(); }));
                            // The installer runs on its own thread, but Join blocks the UI thread
                            // until it finishes, under a wait cursor. As a result,
                            // bLicInstallError is read only after the install has ended.
                            ThreadStart starter = delegate
                            {
                                Utilities.InstallLicenseManager(strLMPath);
                            };
                            Thread licenseManagerInstallThread = new Thread(starter);
                            using (new WaitCursor())
                            {
                                licenseManagerInstallThread.Start();
                                licenseManagerInstallThread.Join();
                                // An interactive failure appends the failure text and returns
                                // false. A silent failure is logged and falls through; the next
                                // test is then false, so configuration is skipped and true is
                                // returned.
                                if (GlobalVariables.bLicInstallError)
                                {
                                    if (!GlobalVariables.bSilentInstallation)
                                    {
                                        LicInstallStatus.Text = LicInstallStatus.Text + Environment.NewLine + Constants.LIC_MGR_INST_FAILURE;
                                        Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => { UpdateLayout(); }));
                                        return false;
                                    }
                                    Logger.WriteToLog("Silent Installation Error: " + LicInstallStatus.Text + Environment.NewLine + Constants.LIC_MGR_INST_FAILURE);
                                }
                                // Configuration follows only a successful install. The status text
                                // is updated here in both modes.
                                if (!GlobalVariables.bLicInstallError)
                                {
                                    LicInstallStatus.Text = LicInstallStatus.Text + Environment.NewLine + "Configuring License Manager...";
                                    Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => { UpdateLayout(); }));
                                    Utilities.ConfigureLicenseManager();
                                    // A nonzero exit code means configuration failed. Interactive
                                    // users are told to choose the connect option instead, and
                                    // false is returned.
                                    if (GlobalVariables.LicenseManagerConfigExitCode != 0)
                                    {
                                        LicInstallStatus.Text = LicInstallStatus.Text + Environment.NewLine + GlobalVariables.strLicenseManagerConfigError;
                                        Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => { UpdateLayout(); }));
                                        if (!GlobalVariables.bSilentInstallation)
                                        {
                                            DMMessageBox.Show(GlobalVariables.strLicenseManagerConfigError + "\nTo continue installation select Connect to Existing License Server option.", Constants.WINDOW_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error);
                                            return false;
                                        }
                                        Logger.WriteToLog("Silent Installation Error: " + GlobalVariables.strLicenseManagerConfigError);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (!(GlobalVariables.bSilentInstallation))
                    {
                        LicInstallStatus.Visibility = Visibility.Hidden; 
                    }
                }
            }
            catch (System.Exception exp)
            {
                Logger.WriteToLog("An exception occured. Details of exception are : " + exp.Message);
                if (!GlobalVariables.bSilentInstallation)
                {
                    DMMessageBox.Show(exp.Message, Constants.WINDOW_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns to the previous dialog. If this dialog came from the basic flow, it opens the
        /// client or basic settings window. Otherwise it opens the maintenance window for uninstall
        /// mode, the footprint viewer when ShowFootPrintDlg is set, or the custom settings. Each
        /// next window is shown before this one closes, and Show failures are only logged.
        /// </summary>
        private void LicenseInputDlgBackBtnClickCB(object sender, RoutedEventArgs e)
        {
            if (GlobalVariables.LicenseInputLaunchedThroughbasic)
            {
                if (GlobalVariables.bIsClientInstall)
                {
                    ClientInstallationDlg clientInstallationDlg = new ClientInstallationDlg();
                    try
                    {
                        clientInstallationDlg.Show();
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteToLog("LicenseInputDlgBackBtnClickCB launching Basic settings Dialog: " + ex.Message);
                    }
                }
                else
                {
                    BasicSettings basicSettings = new BasicSettings();
                    try
                    {
                        basicSettings.Show();
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteToLog("LicenseInputDlgBackBtnClickCB launching Basic settings Dialog: " + ex.Message);
                    }
                }
            }
            else
            {
                if (GlobalVariables.objInstallMaintMode == SPB174MaintenanceMode.UNINSTALL)
                {
                    MaintenanceDlg objMaintenanceDlg = new MaintenanceDlg();
                    try
                    {
                        objMaintenanceDlg.Show();
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteToLog("MaintenanceDlg page not shown due to exception occur at LicenseInputDlgBackBtnClickCB: " + ex.Message);
                    }
                    this.Close();
                }
                else if (GlobalVariables.ShowFootPrintDlg)
                {
                    FootPrintViewer footviewer = new FootPrintViewer();
                    try
                    {
                        footviewer.Show();
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteToLog("LicenseInputDlgBackBtnClickCB " + ex.Message);
                    }
                }
                else
                {
                    CustomSettings customSettings = new CustomSettings();
                    try
                    {
                        customSettings.Show();
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteToLog("LicenseInputDlgBackBtnClickCB " + ex.Message);
                    }
                }
            }
            this.Close();
        }

        /// <summary>
        /// Ends the whole process with exit code 0, not just this window.
        /// </summary>
        private void Close_MouseLeftButtonClick(object sender, RoutedEventArgs e)
        {
            Environment.Exit(0);
            Application.Current.Shutdown();
        }

        private void Minimize_MouseLeftButtonClick(object sender, RoutedEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Minimized;
        }

        /// <summary>
        /// Clears the status, hides whichever server input is showing, and shows the license file
        /// box. When bMultipleHostIDS is set, hideCDSLICFileBox also hides the port and host boxes.
        /// Install is enabled only when a path is present, and the shared flag switches to local
        /// install.
        /// </summary>
        private void SelectInstallLicenseServerRB_Click(object sender, RoutedEventArgs e)
        {
            LicInstallStatus.Text = string.Empty;
            LicInstallStatus.Visibility = Visibility.Hidden;
            if (SelectInstallLicenseServerRB.IsChecked == true)
            {
                if (!bMultipleHostIDS)
                {
                    HideServerDataInputBoxes();
                }
                else
                {
                    hideCDSLICFileBox();
                }
                ShowLicenseFileInputBox();
                if (LicenseDirPath.Text.Length == 0)
                {
                    LicenseInputInstallBtn.IsEnabled = false;
                }
                else
                {
                    LicenseInputInstallBtn.IsEnabled = true;
                }
                GlobalVariables.bConnectToLicenseServer = false;
            }
        }

        /// <summary>
        /// SetDefaultPortAndHostData runs on every click, so earlier edits in the port and host
        /// boxes are replaced by the stored or environment value. Install is then enabled only when
        /// the visible fields are non-empty, and the shared flag switches to connecting.
        /// </summary>
        private void SelectConnectToExistingLicenseRB_Click(object sender, RoutedEventArgs e)
        {
            LicInstallStatus.Text = string.Empty;
            LicInstallStatus.Visibility = Visibility.Hidden;
            if (SelectConnectToExistingLicenseRB.IsChecked == true)
            {
                SetDefaultPortAndHostData();
                if (!bMultipleHostIDS)
                {
                    if (HostNumberBox.Text.Length == 0 || PortNumberBox.Text.Length == 0)
                    {
                        LicenseInputInstallBtn.IsEnabled = false;
                    }
                    else
                    {
                        LicenseInputInstallBtn.IsEnabled = true;
                    }
                }
                else
                {
                    ShowCDSLICFileBox();
                    if (CDSLICFileBox.Text.Length == 0)
                    {
                        LicenseInputInstallBtn.IsEnabled = false;
                    }
                    else
                    {
                        LicenseInputInstallBtn.IsEnabled = true;
                    }
                }
                HideLicenseFileInputBox();
                GlobalVariables.bConnectToLicenseServer = true;
            }
        }

        private void HideLicenseFileInputBox()
        {
            LicenseFileLbl.Visibility = Visibility.Collapsed;
            BrowseLicenseFolderBtn.Visibility = Visibility.Collapsed;
            LicenseDirPath.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Focuses the path box with the caret at the end, and enables Install only when a path is
        /// already present.
        /// </summary>
        private void ShowLicenseFileInputBox()
        {
            LicenseFileLbl.Visibility = Visibility.Visible;
            BrowseLicenseFolderBtn.Visibility = Visibility.Visible;
            LicenseDirPath.Visibility = Visibility.Visible;
            LicenseDirPath.Focus();
            LicenseDirPath.CaretIndex = LicenseDirPath.Text.Length;
            if (LicenseDirPath.Text.Length > 0)
            {
                LicenseInputInstallBtn.IsEnabled = true;
            }
            else
            {
                LicenseInputInstallBtn.IsEnabled = false;
            }
        }

        private void HideServerDataInputBoxes()
        {
            LicenseServerDataLbl.Visibility = Visibility.Collapsed;

            PortNumberLbl.Visibility = Visibility.Collapsed;
            PortNumberBox.Visibility = Visibility.Collapsed;
            HostNumberLbl.Visibility = Visibility.Collapsed;
            HostNumberBox.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Focuses the port box with the caret after its text. CDSLICFileBox is not touched here.
        /// </summary>
        private void ShowServerDataInputBoxes()
        {
            LicenseServerDataLbl.Visibility = Visibility.Visible;

            PortNumberLbl.Visibility = Visibility.Visible;
            PortNumberBox.Visibility = Visibility.Visible;
            HostNumberLbl.Visibility = Visibility.Visible;
            HostNumberBox.Visibility = Visibility.Visible;
            PortNumberBox.Focus();
            PortNumberBox.CaretIndex = PortNumberBox.Text.Length;
        }

        /// <summary>
        /// The full-string box and the port/host boxes are mutually exclusive, so showing this one
        /// hides the others.
        /// </summary>
        private void ShowCDSLICFileBox()
        {
            CDSLICFileLbl.Visibility = Visibility.Visible;
            CDSLICFileBox.Visibility = Visibility.Visible;
            HideServerDataInputBoxes();
        }

        /// <summary>
        /// Hides both kinds of server input. Callers show the license file box separately.
        /// </summary>
        private void hideCDSLICFileBox()
        {
            CDSLICFileLbl.Visibility = Visibility.Collapsed;
            CDSLICFileBox.Visibility = Visibility.Collapsed;
            HideServerDataInputBoxes();
        }

        /// <summary>
        /// Uses the Windows Forms file dialog, so a file is picked, not a folder. On OK the path
        /// goes into the text box, its tooltip and GlobalVariables. Cancel changes nothing. Whether
        /// the file exists is checked only later, in StartLicenseInstallation.
        /// </summary>
        private void BrowseLicenseFolderClick(object sender, RoutedEventArgs e)
        {
            Logger.WriteToLog("opening BrowseLicenseFolderClick");
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            System.Windows.Forms.DialogResult dialogResult = openFileDialog.ShowDialog();
            switch (dialogResult)
            {
                case System.Windows.Forms.DialogResult.OK:
                    {
                        String strLicenseDirPath = openFileDialog.FileName;
                        LicenseDirPath.Text = strLicenseDirPath;
                        LicenseDirPath.ToolTip = strLicenseDirPath;
                        GlobalVariables.strLicenseFilepath = strLicenseDirPath;
                        Logger.WriteToLog("License File Path changed to " + LicenseDirPath.Text);

                        if (LicenseDirPath.Text != string.Empty)
                        {
                            LicenseInputInstallBtn.IsEnabled = true;
                        }
                        break;
                    }
                default:
                    return;
            }
        }

        /// <summary>
        /// Opens the help URL through the shell. Failures are only logged, and Handled is always
        /// set so the hyperlink does not navigate further.
        /// </summary>
        private void Hyperlink_RequestNavigateInstHelp(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(GlobalVariables.INSTALLATION_HELP_URL);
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
        /// Same pattern as the help link, for the system requirements URL.
        /// </summary>
        private void Hyperlink_RequestNavigateSysReq(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(GlobalVariables.SYSTEM_REQUIREMENT_URL);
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

        /// <summary>
        /// Install is enabled only while both port and host are non-empty. The state is rechecked
        /// after each key release in either box.
        /// </summary>
        private void PortNHostNumberEntryBox_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (PortNumberBox.Text.Length > 0 && HostNumberBox.Text.Length > 0)
            {
                LicenseInputInstallBtn.IsEnabled = true;
            }
            else
            {
                LicenseInputInstallBtn.IsEnabled = false;
            }
        }

        /// <summary>
        /// Install is enabled only while the full license string box is non-empty.
        /// </summary>
        private void CDSLicFileEntryBox_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (CDSLICFileBox.Text.Length > 0)
            {
                LicenseInputInstallBtn.IsEnabled = true;
            }
            else
            {
                LicenseInputInstallBtn.IsEnabled = false;
            }
        }

        /// <summary>
        /// Install is enabled only while the license file path box is non-empty.
        /// </summary>
        private void LicenseDirEntryBox_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (LicenseDirPath.Text.Length > 0)
            {
                LicenseInputInstallBtn.IsEnabled = true;
            }
            else
            {
                LicenseInputInstallBtn.IsEnabled = false;
            }
        }

        /// <summary>
        /// Opens a service session, finds the license manager BASE media in the products XML,
        /// builds one URL and checksum per media file, and sums their sizes. It then hands a
        /// MediaInfo to DownloadManager, which later reports completion through
        /// OnDownloadCompleted. A failed session, an empty media list or any exception shows a
        /// message or logs, then ends the process with exit code 0.
        /// </summary>
        private void DownloadLMMedia()
        {
            try
            {
                using (new WaitCursor())
                {
                    object response = ESDConsumerHelper.GetInstance().GetResponseFromService();
                    // success is read through dynamic binding because the response can come from
                    // either service type. A response without that member throws at run time and
                    // reaches the catch below.
                    if (response != null && ((dynamic)response).success)
                    {
                        if (response is downloadManager.ESDRegService.createAppSessionResponse)
                        {
                            isUsingBackupService = false;
                        }
                        else if (response is downloadManager.ESDBackupService.createAppSessionResponse)
                        {
                            isUsingBackupService = true;
                        }
                        XmlDocument productsInfoXmlDoc = new XmlDocument();
                        XmlTextReader productsInfoXMLReader = XMLProcessing.GetXMLData(Constants.DOWNLOAD_SERVER_PATH + "//" + Constants.PRODUCTS_INFO_FILE_NAME, GlobalVariables.Username, GlobalVariables.Password);
                        // A null reader leaves the document empty. The lookup below then finds
                        // nothing, the media list stays empty, and the process exits after the
                        // cannot-connect message.
                        if (productsInfoXMLReader != null)
                        {
                            productsInfoXmlDoc.Load(productsInfoXMLReader);
                            productsInfoXMLReader.Close();
                        }

                        Preferences.GetInstance().ReadPreferencesFromRegistry(false);
                        string strInstallLocation = Preferences.GetInstance().LOCALCACHE;
                        List<MediaInfo> lstMediaInfo = new List<MediaInfo>();

                        string media_name = "Minelix License Manager";
                        string strGUID = Constants.GUID_LIC_MGR;
                        string mediaType = "BASE";
                        // Selects the PRODUCT child of a MEDIA element whose TYPE attribute is
                        // BASE and whose GUID child equals the license manager GUID. The media
                        // data is read from that MEDIA parent.
                        string strTempXPath = "//MEDIA[@TYPE='" + mediaType + "'][GUID = '" + strGUID + "']/PRODUCT";
                        XmlNode licMgrBaseMediaNode = productsInfoXmlDoc.SelectSingleNode(strTempXPath);
                        if (licMgrBaseMediaNode != null)
                        {
                            XmlNode licMgrBaseMediaParentNode = licMgrBaseMediaNode.ParentNode;
                            string baseMediaVersion = licMgrBaseMediaParentNode.SelectSingleNode("descendant::RELEASE_VERSION").InnerText.Trim();
                            XmlNode nodeToBeAppended = licMgrBaseMediaParentNode.CloneNode(true);
                            strTempXPath = "//MEDIA[@TYPE='" + mediaType + "'][GUID = '" + strGUID + "']/PRODUCT";
                            if (productsInfoXmlDoc.SelectSingleNode(strTempXPath) == null)
                            {
                                productsInfoXmlDoc.SelectSingleNode("//repository[@url='" + strInstallLocation + "']").AppendChild(nodeToBeAppended);
                            }
                            // MEDIAPATH and FILES are read from descendants of the MEDIA node. A
                            // missing element throws here, and the catch ends the process.
                            string mediaOnServerPath = licMgrBaseMediaParentNode.SelectSingleNode("descendant::MEDIAPATH").InnerText;
                            XmlNodeList licMgrMediaFilesNodeList = licMgrBaseMediaParentNode.SelectSingleNode("descendant::FILES").ChildNodes;

                            List<FileUrlAndChecksum> lstFileUrlAndChecksum = new List<FileUrlAndChecksum>();
                            long totalBytesToBeDownloaded = 0;

                            string newEncryptedURL = string.Empty;
                            // The encrypted folder URL must come from the same service that opened
                            // the session, so the consumer is chosen by isUsingBackupService.
                            if (isUsingBackupService)
                            {
                                downloadManager.ESDBackupService.URLInfo[] urlInfoBackup = new downloadManager.ESDBackupService.URLInfo[1];
                                newEncryptedURL = ESDConsumerBackup.GetInstance().GetEncryptedURLForAFolder(urlInfoBackup, "p", mediaOnServerPath);
                            }
                            else
                            {
                                downloadManager.ESDRegService.URLInfo[] urlInfo = new downloadManager.ESDRegService.URLInfo[1];
                                newEncryptedURL = ESDConsumer.GetInstance().GetEncryptedURLForAFolder(urlInfo, "p", mediaOnServerPath);
                            }
                            if (!string.IsNullOrEmpty(newEncryptedURL))
                            {
                                // Each file URL puts the file name right after the last '/' and
                                // keeps the rest of the encrypted URL behind it. For example,
                                // "p/x/TAIL" with file "f.cab" gives "p/x/f.cabTAIL". With no '/',
                                // the index is 0 and the file name is put in front of the whole
                                // URL.
                                int indexAfterLastSlash = newEncryptedURL.LastIndexOf("/") + 1;
                                foreach (XmlNode node in licMgrMediaFilesNodeList)
                                {
                                    string strFileUrl = newEncryptedURL.Substring(0, indexAfterLastSlash) + node.InnerText + newEncryptedURL.Substring(indexAfterLastSlash, newEncryptedURL.Length - indexAfterLastSlash);
                                    string strExpectedFileChecksum = node.Attributes["checksum"].Value;

                                    lstFileUrlAndChecksum.Add(new FileUrlAndChecksum(strFileUrl, strExpectedFileChecksum));

                                    // Every file node must carry "checksum" and "size" attributes.
                                    // A missing one or a non-numeric size throws, and the process
                                    // ends through the catch.
                                    totalBytesToBeDownloaded += Convert.ToInt64(node.Attributes["size"].Value);
                                }
                                TotalBytesToBeDownloaded = totalBytesToBeDownloaded;
                                // LOCALCACHE and the converted media path are joined with no
                                // separator added, so any separator must come from those values.
                                // The result is also stored for LaunchLMInstallerToInstall, which
                                // installs from it.
                                string localPath = strInstallLocation + Utilities.ReplaceForwardSlashWithBackwardSlash(mediaOnServerPath);
                                bool bPartialsSupported = false;
                                mediaName = media_name + baseMediaVersion;
                                MediaInfo objMediaInfo = new MediaInfo(mediaName,
                                                                                          baseMediaVersion,
                                                                                          mediaType,
                                                                                          localPath,
                                                                                          lstFileUrlAndChecksum,
                                                                                          totalBytesToBeDownloaded,
                                                                                          GlobalVariables.confResponse,
                                                                                          mediaOnServerPath,
                                                                                          false,
                                                                                          false,
                                                                                          bPartialsSupported);
                                strTempXPath = "//MEDIA[@TYPE='" + mediaType + "'][GUID = '" + strGUID + "']/PRODUCT";
                                XmlNode licMgrMediaNode = productsInfoXmlDoc.SelectSingleNode(strTempXPath).ParentNode;
                                // DOWNLOADSTATUS is compared to STATUS_DOWNLOADED without regard
                                // to case. In the other branch, a MediaInfo with the same name,
                                // version and type already in the list is not added twice.
                                string strCurStatus = licMgrMediaNode.SelectSingleNode("descendant::DOWNLOADSTATUS").InnerText;
                                GlobalVariables.strDownloadedLMMediaLocation = localPath;

                                if (strCurStatus.ToUpper() == Constants.STATUS_DOWNLOADED.ToUpper())
                                {
                                    if (Directory.Exists(localPath))
                                    {
                                        foreach (FileUrlAndChecksum fileUrlAndChecksum in lstFileUrlAndChecksum)
                                        {
                                            Uri fileUri = new Uri(fileUrlAndChecksum.FILEURL);
                                            string localFilePath = Path.Combine(strInstallLocation + mediaOnServerPath, Path.GetFileName(fileUri.LocalPath));
                                        }
                                    }
                                    lstMediaInfo.Add(objMediaInfo);
                                }
                                else
                                {
                                    bool bFound = false;
                                    for (int i = 0; i < lstMediaInfo.Count; i++)
                                    {
                                        MediaInfo mediaVar = lstMediaInfo[i];
                                        if ((mediaVar.MEDIANAME == objMediaInfo.MEDIANAME) && (mediaVar.MEDIAVERSION == objMediaInfo.MEDIAVERSION) && (mediaVar.MEDIATYPE == objMediaInfo.MEDIATYPE))
                                        {
                                            bFound = true;
                                        }
                                    }
                                    if (!bFound)
                                    {
                                        lstMediaInfo.Add(objMediaInfo);
                                    }
                                }
                                lstFileUrlAndChecksum.Clear();
                                totalBytesToBeDownloaded = 0;
                            }
                            else
                            {
                                DMMessageBox.Show("Could not retrieve encrypted url for folder " + mediaOnServerPath, Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Information);
                            }
                        }
                        // No media means nothing can be downloaded, so the user is told and the
                        // process ends.
                        if (lstMediaInfo.Count == 0)
                        {
                            DMMessageBox.Show("Download cannot start because download manager cannot connect to the download server at this moment. Try again later.", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Information);
                            Environment.Exit(0);
                            Application.Current.Shutdown();
                        }
                        if (lstMediaInfo.Count > 0)
                        {
                            // The first use starts the manager with the media list and server
                            // path, then sets this window as its owner. Later calls add the media
                            // to the running manager.
                            if (DownloadManager.Instance.IsFirstOccurance)
                            {
                                DownloadManager.Instance.Start(lstMediaInfo, Constants.DOWNLOAD_SERVER_PATH);
                                DownloadManager.Instance.Owner = this;
                            }
                            else
                            {
                                DownloadManager.Instance.AddMediaDownloader(lstMediaInfo);
                            }
                        }
                    }
                    else
                    {
                        DMMessageBox.Show("Download cannot start because download manager cannot connect to the download server at this moment. Try again later.", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error);
                        Environment.Exit(0);
                        Application.Current.Shutdown();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("Exception occured while starting downloading.." + ex.Message.ToString());
                Environment.Exit(0);
                Application.Current.Shutdown();
            }
        }
    }
}
