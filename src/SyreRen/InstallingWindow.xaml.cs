/*
 * Shows installation progress while a hidden setup process does the work. The constructor starts
 * rotating product graphics and "preparing" texts. When the window loads, it hooks a window
 * procedure and starts a worker thread that launches the setup with this window's handle as
 * DMHandle, then blocks until the setup exits. WndProc turns WM_USER messages, which carry numbers
 * in lParam, and message 12, which carries string pointers, into label text, GlobalVariables
 * counters and progress bar values. Completion fills the bar and shows the finish dialog, or exits
 * in silent mode. Cancelling sets bIsCancellationStarted, kills the setup process tree, deletes
 * installed files on another thread and exits.
 */
namespace SyreRen
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Management;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Interop;
    using System.Windows.Threading;

    /// <summary>
    /// Interaction logic for InstallingWindow.xaml
    /// </summary>
    public partial class InstallingWindow : Window
    {
        /// <summary>
        /// Dispatcher timer to change the product image.
        /// </summary>
        private DispatcherTimer productGraphicsTimer;

        /// <summary>
        /// Dispatcher timer to change the progress content.
        /// </summary>
        private DispatcherTimer ProgressContentTimer;

        /// <summary>
        /// Dispatcher timer to change the preparing content.
        /// </summary>
        private DispatcherTimer PreparingContentTimer;

        /// <summary>
        /// Delegate to invoke when Allegro Installation is finished.
        /// </summary>
        private event onInstallationCompleted AllegroInstallationCompleteEvnt;

        /// <summary>
        /// Delegate to invoke when OrCAD Installation is finished.
        /// </summary>
        private event onInstallationCompleted OrCADInstallationCompleteEvnt;

        /// <summary>
        /// Delegate to invoke when installation is finished.
        /// </summary>
        private event onInstallationCompleted InstallationCompleteEvnt;

        /// <summary>
        /// Delegate to invoke when installation is cancelled.
        /// </summary>
        private event onInstallationCancelled InstallationCancelCompleteEvnt;

        /// <summary>
        /// To hold the process of the AllegroInstallation.
        /// </summary>
        private Process AllegroInstallationProcess = null;

        /// <summary>
        /// To hold the process of the OrCADInstallation.
        /// </summary>
        private Process OrCADInstallationProcess = null;

        /// <summary>
        /// To hold the status of installation cancellation.
        /// </summary>
        private bool bIsCancellationStarted = false;

        private object _lockObject = new object();

        /// <summary>
        /// To hold the description header.
        /// </summary>
        private string strInstallingDescHeader = string.Empty;
        /// <summary>
        /// To hold the status of kit description.
        /// </summary>
        private bool bShowKitName = true;

        /// <summary>
        /// Gets or sets the bytes downloaded from server.
        /// </summary>
        public long BytesDownloaded { get; set; }

        /// <summary>
        /// Gets or sets the total bytes to be downloaded from the server.
        /// </summary>
        public long TotalBytesToBeDownloaded { get; set; }

        /// <summary>
        /// Intiiaize the InstallingWindow class
        /// </summary>
        public InstallingWindow()
        {
            // InitializeComponent must run first because every later step writes to named XAML
            // elements such as TitleText, Product_Graphics, TaskbarItemInfo and CloseButton.
            InitializeComponent();
            Utilities.InitializeProductGraphicsImage();
            // Both rotation indices restart at zero for each new window. The lines further down
            // show entry 0 and post-increment the indices, so the first ChangeProductGraphics tick
            // shows entry 1.
            GlobalVariables.ProductTextIndex = 0;
            GlobalVariables.ProductGraphicsIndex = 0;

            // Client installs write a silent ini before any setup is launched. Both media-install
            // methods later pass Utilities.GetSilentIniPath() as the !Quiet argument.
            if (GlobalVariables.bIsClientInstall)
            {
                Utilities.CreateSilentIniFileForClientInstall(GlobalVariables.objInstallMaintMode);
            }

            // Chooses which preparing-text rotation runs until the installer's messages take over:
            // the backup texts when bIsISRBackup is set, otherwise the installation texts. Both
            // store their timer in PreparingContentTimer, which WndProc later stops.
            if (GlobalVariables.bIsISRBackup)
            {
                this.PreparingBackupText();
            }
            else
            {
                this.PreparingInstallationText();
            }

            TitleText.Text = Constants.INSTALLING_DLG_TITLE;
            ReleaseText.Text = Constants.RELEASE_TITLE;
            this.Title = Constants.WINDOW_TITLE;

            // Handlers are attached here, before Window_Loaded starts the worker thread. As a
            // result, the null checks in StartInstallation and in both media-install methods find
            // subscribers, and the worker waits for the setup process to exit.
            this.AllegroInstallationCompleteEvnt += new onInstallationCompleted(AllegroInstallationComplete);
            this.OrCADInstallationCompleteEvnt += new onInstallationCompleted(OrCADInstallationComplete);
            this.InstallationCompleteEvnt += new onInstallationCompleted(InstallationComplete);
            this.InstallationCancelCompleteEvnt += new onInstallationCancelled(InstallationCancelledComplete);
            productGraphicsTimer = new System.Windows.Threading.DispatcherTimer();
            productGraphicsTimer.Tick += new EventHandler(ChangeProductGraphics);
            // The interval is a whole number of seconds taken from GlobalVariables;
            // TimeSpan(hours, minutes, seconds) with a value of 5 gives a five-second rotation.
            productGraphicsTimer.Interval = new TimeSpan(0, 0, GlobalVariables.ProductGraphicsTimer);
            productGraphicsTimer.Start();
            // ProgressContentTimer is created but not started here. WndProc starts it when the
            // first kit-name message (message 12 with wParam 1001) arrives.
            ProgressContentTimer = new System.Windows.Threading.DispatcherTimer();
            ProgressContentTimer.Tick += new EventHandler(ChangeProgressContent);
            ProgressContentTimer.Interval = new TimeSpan(0, 0, GlobalVariables.ProductContentTimer);

            // Shows the first entry at once instead of waiting a full interval. The
            // post-increments leave both indices at 1, and the header and body text are read with
            // the same ProductTextIndex so they stay paired.
            Product_Graphics.Source = GlobalVariables.productGraphics[GlobalVariables.ProductGraphicsIndex++];
            InstallingDescTextHeader.Text = GlobalVariables.productDescHeader[GlobalVariables.ProductTextIndex];
            InstallingDescText.Text = GlobalVariables.productDescText[GlobalVariables.ProductTextIndex++];
            this.MouseDown += new System.Windows.Input.MouseButtonEventHandler(Window_MouseDown);
            // A Normal progress state lets the taskbar button show ProgressValue, which silent
            // runs update as a fraction from 0 to 1.
            TaskbarItemInfo.ProgressState = System.Windows.Shell.TaskbarItemProgressState.Normal;

            if ((GlobalVariables.bSilentInstallation) || (GlobalVariables.bSilentQRQNInstallation))
            {
                // The handler is attached before minimizing, so in silent modes any later attempt
                // to restore or maximize the window puts it straight back to minimized.
                StateChanged += new EventHandler(Window_StateChanged);
                this.WindowState = WindowState.Minimized;
            }

            // The close button starts disabled. WndProc enables it when the component count
            // arrives (WM_USER, wParam 1000) and disables it again on wParam 1005; cancellation
            // also disables it.
            DisableCloseBtn();
        }

        /// <summary>
        /// Preparing for installation.
        /// </summary>
        private void PreparingInstallationText()
        {
            // A fresh timer replaces whatever PreparingContentTimer held before. BackUpCompleted
            // relies on this to switch from the backup texts to the installation texts.
            PreparingContentTimer = new System.Windows.Threading.DispatcherTimer();
            PreparingContentTimer.Tick += new EventHandler(ChangePreparingContent);
            PreparingContentTimer.Interval = new TimeSpan(0, 0, GlobalVariables.PreparingContentTimer);
            PreparingContentTimer.Start();
        }

        /// <summary>
        /// Preparing for Backup.
        /// </summary>
        private void PreparingBackupText()
        {
            // Same as PreparingInstallationText, but the tick handler rotates the backup texts
            // through their own index.
            PreparingContentTimer = new System.Windows.Threading.DispatcherTimer();
            PreparingContentTimer.Tick += new EventHandler(ChangePreparingBackUpContent);
            PreparingContentTimer.Interval = new TimeSpan(0, 0, GlobalVariables.PreparingContentTimer);
            PreparingContentTimer.Start();
        }

        /// <summary>
        /// To minimize  the installation dialog.
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="e">event args.</param>
        private void Window_StateChanged(object sender, EventArgs e)
        {
            // Forcing Minimized from inside StateChanged undoes every restore or maximize while
            // this handler is attached.
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// To disable the close button during installation.
        /// </summary>
        private void DisableCloseBtn()
        {
            CloseButton.IsEnabled = false;
        }

        /// <summary>
        /// Runs once the window has a native handle. The hook is added before the worker thread
        /// starts, so WndProc already sees messages that arrive as soon as the setup is running.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // HwndSource.FromHwnd needs the handle that WindowInteropHelper returns, and that
            // handle exists only once the window has been created, which is why this is done in
            // Loaded rather than in the constructor.
            HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            source.AddHook(new HwndSourceHook(WndProc));

            // StartInstallation blocks on WaitForExit, so it runs on its own thread. This keeps
            // the dispatcher free to pump the window messages that WndProc handles and to run the
            // Dispatcher.Invoke calls made from the worker.
            Thread worker = new Thread(new ThreadStart(StartInstallation));
            worker.Start();
        }

        /// <summary>
        /// Wndproc parser. Parses the windows messages coming thru wndproc.
        /// </summary>
        /// <param name="hwnd">window handle</param>
        /// <param name="msg">window message</param>
        /// <param name="wParam">other info</param>
        /// <param name="lParam">other info</param>
        /// <param name="handled">been handled?</param>
        /// <returns>pointer to the window</returns>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // WM_USER messages carry plain numbers in lParam: the component count, a value that is
            // only logged, or the number of files to back up.
            if (msg == Constants.WM_USER)
            {
                switch ((int)wParam)
                {
                    // Clearing bIsISRBackup switches UpdateInstallationProgress from the
                    // file-based backup formula to the component-based one.
                    case 1000:
                        GlobalVariables.bIsISRBackup = false;
                        this.PreparingContentTimer.Stop();
                        GlobalVariables.NumberOfComponentsToBeInstalled = (long)lParam;

                        Logger.WriteToLog("NumberOfComponentsToBeInstalled = " + GlobalVariables.NumberOfComponentsToBeInstalled);

                        // A zero count outside ISR and maintenance modes cancels without the
                        // confirmation prompt. CancelInstallationAndExit waits for the setup
                        // processes and then starts cleanup on another thread, so control returns
                        // here and the rest of this case still runs.
                        if (GlobalVariables.NumberOfComponentsToBeInstalled == 0 && !GlobalVariables.bIsISRIntsallation && !GlobalVariables.bIsMaintenanceMode)
                        {
                            Logger.WriteToLog("Cancelling installation because numberofcomponents to be installed is 0");
                            this.CancelInstallationAndExit(false);
                        }

                        // From here the close button is enabled, unless maintenance mode and ISR
                        // installation are both set.
                        if (!(GlobalVariables.bIsMaintenanceMode && GlobalVariables.bIsISRIntsallation))
                        {
                            CloseButton.IsEnabled = true;
                        }

                        // Pads the total by 5 percent, rounded up, and credits the padding as
                        // already installed. Worked example: lParam 40 sets Installed to 40, ToBe
                        // becomes 40 × 1.05 = 42, then Installed = 42 − 40 = 2, so the bar opens
                        // at 2/42 of the product's share. With lParam 7: 7.35 rounds up to 8 and
                        // Installed becomes 1.
                        GlobalVariables.NumberOfComponentsInstalled = GlobalVariables.NumberOfComponentsToBeInstalled;
                        GlobalVariables.NumberOfComponentsToBeInstalled *= 1.05;
                        GlobalVariables.NumberOfComponentsToBeInstalled = Math.Ceiling(GlobalVariables.NumberOfComponentsToBeInstalled);
                        GlobalVariables.NumberOfComponentsInstalled = GlobalVariables.NumberOfComponentsToBeInstalled - GlobalVariables.NumberOfComponentsInstalled;
                        GlobalVariables.NumberOfComponentsInstalled = Math.Ceiling(GlobalVariables.NumberOfComponentsInstalled);

                        Logger.WriteToLog("Updated NumberOfComponentsToBeInstalled = " + GlobalVariables.NumberOfComponentsToBeInstalled);
                        Logger.WriteToLog("Updated NumberOfComponentsInstalled = " + GlobalVariables.NumberOfComponentsInstalled);
                        break;

                    // This case never returns normally. It stops the preparing texts, reports the
                    // abort with Constants.ABORTING_INSTLLATION_DUE_TO_SPACE, and exits with the
                    // error code.
                    case 1001:
                        this.PreparingContentTimer.Stop();
                        // Here lParam is a number and is only written to the log; the size shown
                        // to the user comes from GlobalVariables.MediaSize.
                        Logger.WriteToLog("Out of Memory abort message received from Installer: " + (double)((long)lParam));
                        // Dividing by 1073741824 (1024³) turns bytes into gigabytes, and the
                        // result is scaled by 2.5 for the message; 4294967296 bytes gives 4 × 2.5
                        // = 10.
                        double dMediaSizeInGb = (GlobalVariables.MediaSize / 1073741824d) * 2.5;
                        // Interactive runs see a message box first, while silent runs only log the
                        // text. Environment.Exit then ends the process either way.
                        if ((GlobalVariables.bSilentInstallation == false) && (GlobalVariables.bSilentQRQNInstallation == false))
                        {
                            DMMessageBox.Show(
                            string.Format(Constants.ABORTING_INSTLLATION_DUE_TO_SPACE, dMediaSizeInGb),
                            Constants.MESSAGEBOX_TITLE,
                            DMMessageBoxButton.OK,
                            DMMessageBoxImage.Error,
                            false);
                        }
                        else
                        {
                            Logger.WriteToLog(string.Format(Constants.ABORTING_INSTLLATION_DUE_TO_SPACE, dMediaSizeInGb));
                        }
                        Environment.Exit((int)Constants.ExitCode.ExitError);
                        break;

                    // Stores the backup file total that UpdateInstallationProgress divides by
                    // while bIsISRBackup is set.
                    case INSTALLER_MSG.MSG_BACKUP_NUMBER_OF_FILES:
                        GlobalVariables.NumberOfFilesForBackup = (long)lParam;
                        Logger.WriteToLog("Files to backup: " + GlobalVariables.NumberOfFilesForBackup);
                        break;
                }
            }

            // Message 12 carries a pointer to a string in lParam, read with
            // Marshal.PtrToStringAuto. Once cancellation has started these messages are ignored
            // entirely, so nothing overwrites the cancel text or moves the bar.
            if (msg == 12 && !bIsCancellationStarted)
            {
                switch ((int)wParam)
                {
                    // A new kit has started. The installed-component count used by the progress
                    // formula goes up by one, and the kit name is stored for
                    // ChangeProgressContent. Stopping and starting ProgressContentTimer gives a
                    // full interval before its next tick, and setting bShowKitName makes that tick
                    // show the "Installing kit" sentence.
                    case 1001:
                        this.PreparingContentTimer.Stop();
                        GlobalVariables.NumberOfComponentsInstalled = GlobalVariables.NumberOfComponentsInstalled + 1;
                        ProgressLabel.Content = strInstallingDescHeader + System.Runtime.InteropServices.Marshal.PtrToStringAuto(lParam);
                        GlobalVariables.StrProgressKitName = System.Runtime.InteropServices.Marshal.PtrToStringAuto(lParam);
                        ProgressContentTimer.Stop();
                        ProgressContentTimer.Start();
                        bShowKitName = true;
                        break;

                    // Prefixes the string with the current header, which is set by whichever
                    // media-install method ran last, and logs the result.
                    case 1002:
                        ProgressLabel.Content = strInstallingDescHeader + System.Runtime.InteropServices.Marshal.PtrToStringAuto(lParam);
                        Logger.WriteToLog(ProgressLabel.Content.ToString());
                        break;

                    case 1004:
                        ProgressLabel.Content = strInstallingDescHeader + System.Runtime.InteropServices.Marshal.PtrToStringAuto(lParam);
                        Logger.WriteToLog(ProgressLabel.Content.ToString());
                        break;

                    // After 1005 the close button stays disabled and the kit-name rotation stops,
                    // so the label keeps whatever the last message put there.
                    case 1005:
                        CloseButton.IsEnabled = false;
                        this.ProgressContentTimer.Stop();
                        Logger.WriteToLog("Feature transfer complete..disabling close button");
                        break;

                    // The file-count step adds a fixed 20 to the bar and the manifest step adds 5,
                    // while the later file copy is worth up to 70 in UpdateInstallationProgress.
                    // Both steps clear bActualFileCopyStart, so they do not trigger the copy-based
                    // update at the end of this block.
                    case INSTALLER_MSG.MSG_BACKUP_CREATING_FILES_COUNT:
                        GlobalVariables.bActualFileCopyStart = false;
                        ProgressLabel.Content = System.Runtime.InteropServices.Marshal.PtrToStringAuto(lParam);
                        Logger.WriteToLog(ProgressLabel.Content.ToString());
                        pbStatus.Value += 20;
                        if ((GlobalVariables.bSilentInstallation) || (GlobalVariables.bSilentQRQNInstallation))
                        {
                            // TaskbarItemInfo.ProgressValue takes a fraction from 0 to 1, hence
                            // the division by 100. Only silent runs, where the window stays
                            // minimized, update it.
                            TaskbarItemInfo.ProgressValue = pbStatus.Value / 100;
                        }
                        break;

                    case INSTALLER_MSG.MSG_BACKUP_CREATING_MANIFEST:
                        GlobalVariables.bActualFileCopyStart = false;
                        ProgressLabel.Content = System.Runtime.InteropServices.Marshal.PtrToStringAuto(lParam);
                        Logger.WriteToLog(ProgressLabel.Content.ToString());
                        // The manifest message also stops the rotating backup texts, so from here
                        // the label shows only the installer's own strings.
                        this.PreparingContentTimer.Stop();
                        pbStatus.Value += 5;
                        if ((GlobalVariables.bSilentInstallation) || (GlobalVariables.bSilentQRQNInstallation))
                        {
                            TaskbarItemInfo.ProgressValue = pbStatus.Value / 100;
                        }
                        break;

                    // Setting bActualFileCopyStart makes every later message-12 message recompute
                    // the bar through UpdateInstallationProgress.
                    case INSTALLER_MSG.MSG_BACKUP_START:
                        GlobalVariables.bActualFileCopyStart = true;
                        ProgressLabel.Content = System.Runtime.InteropServices.Marshal.PtrToStringAuto(lParam);
                        Logger.WriteToLog(ProgressLabel.Content.ToString());
                        break;

                    // BackUpCompleted resets the bar and starts the installation preparing texts.
                    // bIsISRBackup stays set until the WM_USER 1000 message clears it.
                    case INSTALLER_MSG.MSG_BACKUP_COMPLETED:
                        ProgressLabel.Content = System.Runtime.InteropServices.Marshal.PtrToStringAuto(lParam);
                        Logger.WriteToLog(ProgressLabel.Content.ToString());
                        this.BackUpCompleted();
                        break;

                    // Each message counts as 100 saved files, whatever lParam holds. With 2000
                    // files to back up, 5 messages give 500 / 2000 × 70 = 17.5 on the bar.
                    case INSTALLER_MSG.MSG_BACKUP_NUMBER_OF_FILES_SAVED:
                        GlobalVariables.NumberOfFilesSaved = GlobalVariables.NumberOfFilesSaved + 100;
                        Logger.WriteToLog("Number of files saved: " + GlobalVariables.NumberOfFilesSaved);
                        break;

                    case INSTALLER_MSG.MSG_REBOOT_REQUIRED:
                        // The flag is only recorded here; this window does not act on it.
                        GlobalVariables.bRebootMsgRequired = true;
                        break;

                    // 1099 never returns normally: the text in lParam is logged, shown to
                    // interactive users, and the process exits with the error code.
                    case 1099:
                        Logger.WriteToLog(System.Runtime.InteropServices.Marshal.PtrToStringAuto(lParam));
                        if ((GlobalVariables.bSilentInstallation == false) && (GlobalVariables.bSilentQRQNInstallation == false))
                        {
                            DMMessageBox.Show(
                                System.Runtime.InteropServices.Marshal.PtrToStringAuto(lParam),
                                Constants.MESSAGEBOX_TITLE,
                                DMMessageBoxButton.OK,
                                DMMessageBoxImage.Error,
                                false);
                        }
                        Environment.Exit((int)Constants.ExitCode.ExitError);
                        break;
                }

                // Runs after every message-12 message while the copy flag is set, whatever its
                // wParam, so the bar follows the counters the cases above have just changed.
                if (GlobalVariables.bActualFileCopyStart == true)
                {
                    this.UpdateInstallationProgress();
                }
            }

            // Returns zero without setting handled, so every message, including those handled
            // here, still reaches the window's normal processing.
            return IntPtr.Zero;
        }

        /// <summary>
        /// In charge of taking action after the ISR Backup completion .
        /// </summary>
        private void BackUpCompleted()
        {
            // The bar goes back to 0 because installation progress uses a fresh 0–100 scale.
            // PreparingInstallationText then replaces the stopped backup timer with one that
            // rotates the installation texts.
            pbStatus.Value = 0;
            ProgressLabel.Content = "Preparing ISR Installation";
            this.PreparingInstallationText();
        }

        /// <summary>
        /// Window mouse down event to move the window with mouse position.
        /// </summary>
        /// <param name="sender">sendor object.</param>
        /// <param name="e">Mouse event args.</param>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove works only while the left button is down, so other buttons are ignored.
            // With this check, the borderless surface can be dragged from any point.
            if (e.ChangedButton == MouseButton.Left)
                DragMove();
        }

        /// <summary>
        /// Product graphics images changing timer function.
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="e">EventHandler.</param>
        private void ChangeProductGraphics(object sender, EventArgs e)
        {
            // Each index wraps at its own maximum, so the image list and the text list may differ
            // in length. With ProductGraphicsIndexMax 3, the ticks after the constructor show
            // images 1, 2, 0, 1.
            if (GlobalVariables.ProductGraphicsIndex >= GlobalVariables.ProductGraphicsIndexMax)
                GlobalVariables.ProductGraphicsIndex = 0;

            if (GlobalVariables.ProductTextIndex >= GlobalVariables.ProductTextIndexMax)
                GlobalVariables.ProductTextIndex = 0;

            Product_Graphics.Source = GlobalVariables.productGraphics[GlobalVariables.ProductGraphicsIndex++];
            InstallingDescTextHeader.Text = GlobalVariables.productDescHeader[GlobalVariables.ProductTextIndex];
            InstallingDescText.Text = GlobalVariables.productDescText[GlobalVariables.ProductTextIndex++];
        }

        /// <summary>
        /// To  change the preparing for installation text.
        /// </summary>
        /// <param name="sender">sendor object.</param>
        /// <param name="e">EventHandler.</param>
        private void ChangePreparingContent(object sender, EventArgs e)
        {
            // Uses the same wrap rule. The index lives in GlobalVariables and is not reset by the
            // constructor, so a new window continues from where the last rotation stopped.
            if (GlobalVariables.PreparingIndex >= GlobalVariables.PreparingIndexMax)
                GlobalVariables.PreparingIndex = 0;

            ProgressLabel.Content = GlobalVariables.preparingText[GlobalVariables.PreparingIndex++];
        }

        /// <summary>
        /// The backup texts use their own index but share PreparingIndexMax with the installation
        /// texts, so both lists are read up to the same count.
        /// </summary>
        private void ChangePreparingBackUpContent(object sender, EventArgs e)
        {
            if (GlobalVariables.PreparingBackUpIndex >= GlobalVariables.PreparingIndexMax)
                GlobalVariables.PreparingBackUpIndex = 0;

            ProgressLabel.Content = GlobalVariables.preparingBackUpText[GlobalVariables.PreparingBackUpIndex++];
        }

        /// <summary>
        /// Progress line changing timer function.
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="e">EventHandler.</param>
        private void ChangeProgressContent(object sender, EventArgs e)
        {
            // On each tick while the bar is below 100, the label alternates between the long
            // "Installing kit" sentence and the header plus kit name. Once the bar reaches 100,
            // the label is left alone.
            if (pbStatus.Value < 100)
            {
                if (bShowKitName)
                {
                    ProgressLabel.Content = "Installing kit " + GlobalVariables.StrProgressKitName + ". This might take a few minutes.";
                    bShowKitName = false;
                }
                else
                {
                    ProgressLabel.Content = strInstallingDescHeader + GlobalVariables.StrProgressKitName;
                    bShowKitName = true;
                }
            }
        }

        /// <summary>
        /// To  Update the installation progress.
        /// </summary>
        private void UpdateInstallationProgress()
        {
            try
            {
                // The result is a 0–100 value for pbStatus. Any exception during the calculation
                // or the bar and taskbar updates is logged, and the bar keeps its previous value.
                double dPercentage = 0;

                // Backup progress is saved files over total files times 70. Before a total arrives
                // the bar is set to 0 instead of dividing by zero.
                if (GlobalVariables.bIsISRBackup)
                {
                    if (GlobalVariables.NumberOfFilesForBackup > 0)
                        dPercentage = (((double)GlobalVariables.NumberOfFilesSaved / GlobalVariables.NumberOfFilesForBackup) * 70d);
                    else
                        dPercentage = 0;

                    pbStatus.Value = dPercentage;

                    if ((GlobalVariables.bSilentInstallation) || (GlobalVariables.bSilentQRQNInstallation))
                    {
                        TaskbarItemInfo.ProgressValue = dPercentage / 100;
                    }
                }
                else
                {
                    if (GlobalVariables.ProductsInstalled > 0)
                    {
                        // Finished products count as whole shares of 100 / ProductsTobeInstalled.
                        // The current product adds its component fraction (0 to 1, despite the
                        // variable name) multiplied by one share.
                        double dPrevProgPercentage = GlobalVariables.ProductsInstalled / GlobalVariables.ProductsTobeInstalled * 100;
                        double dCurrentProgPercentage = GlobalVariables.NumberOfComponentsInstalled / GlobalVariables.NumberOfComponentsToBeInstalled;
                        double dCurrentProgPercentageFactor = 100d / GlobalVariables.ProductsTobeInstalled;
                        dPercentage = dPrevProgPercentage + (dCurrentProgPercentage * dCurrentProgPercentageFactor);
                    }
                    else
                    {
                        // For the first product only the component fraction counts; with one
                        // product, 21 of 42 components gives 21 / 42 × 100 = 50.
                        dPercentage = (GlobalVariables.NumberOfComponentsInstalled / GlobalVariables.NumberOfComponentsToBeInstalled) * (100d / GlobalVariables.ProductsTobeInstalled);
                    }

                    pbStatus.Value = dPercentage;

                    if ((GlobalVariables.bSilentInstallation) || (GlobalVariables.bSilentQRQNInstallation))
                    {
                        TaskbarItemInfo.ProgressValue = dPercentage / 100;
                    }
                }
            }
            catch (System.Exception ex)
            {
                Logger.WriteToLog("Exception While updating Status: " + ex.Message);
            }
        }

        /// <summary>
        /// To install the OrCAD media.
        /// </summary>
        private void InstallOrCADMedia()
        {
            // WndProc and ChangeProgressContent read this header on the UI thread to prefix kit
            // names, so it is set before the setup is started.
            strInstallingDescHeader = "Installing OrCAD Products: ";

            string strArgs = string.Empty;
            int WndHandle = 0;

            // WindowInteropHelper must be used on the window's own thread, so the handle is
            // fetched through a blocking Dispatcher.Invoke. The value is therefore ready when the
            // arguments are built below.
            Application.Current.Dispatcher.Invoke(
                    new Action(
                    () =>
                    {
                        IntPtr Handle = new WindowInteropHelper(this).Handle;
                        WndHandle = Handle.ToInt32();
                        Logger.WriteToLog(Handle.ToString() + " " + WndHandle);
                    }));

            // The numeric handle goes into DMHandle, the same window whose WndProc hook reads
            // installer messages. The client variant adds -client, and both variants point !Quiet
            // at the silent ini path.
            if (GlobalVariables.bIsClientInstall)
            {
                strArgs = "/hide_progress /hide_splash DMHandle=\"" + WndHandle + "\" -Wrapper -client !Quiet=\"" + Utilities.GetSilentIniPath() + "\"";
            }
            else
            {
                strArgs = "/hide_progress /hide_splash DMHandle=\"" + WndHandle + "\" -Wrapper !Quiet=\"" + Utilities.GetSilentIniPath() + "\"";
            }

            ProcessStartInfo StartInfo = new ProcessStartInfo();
            StartInfo.Arguments = strArgs;
            StartInfo.CreateNoWindow = true;
            StartInfo.UseShellExecute = true;
            // If full media is present but this media is not, nothing is launched. The process
            // field stays null, so there is nothing to wait for or kill, and the caller moves on.
            if (true == GlobalVariables.bFullMediaFound)
            {
                if (true == GlobalVariables.bOrCADMediaFound)
                {
                    StartInfo.FileName = GlobalVariables.strOrCADSetupExePath;
                }
                else
                {
                    Logger.WriteToLog("OrCAD Media Not Found");
                    return;
                }
            }
            else
            {
                StartInfo.FileName = @"D:\17.4 test installshield project\SPB_install\Media\Default\Disk Images\Disk1\setup.exe";
            }

            StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

            // A failed launch is reported on the UI thread, with a message box only outside the
            // silent modes, and the process then exits with the error code.
            try
            {
                OrCADInstallationProcess = Process.Start(StartInfo);
                // The logged pid matches the "Killing Process ID" lines written during
                // cancellation.
                Logger.WriteToLog("OrCAD Installation Start pid: " + OrCADInstallationProcess.Id.ToString());
            }
            catch (Exception ex)
            {
                Application.Current.Dispatcher.Invoke(
                    new Action(
                    () =>
                    {
                        Logger.WriteToLog("Wrapper Installing: Installer process return exception" + ex.Message);
                        if ((GlobalVariables.bSilentInstallation == false) && (GlobalVariables.bSilentQRQNInstallation == false))
                        {
                            DMMessageBox.Show(
                                ex.Message,
                                Constants.MESSAGEBOX_TITLE,
                                DMMessageBoxButton.OK,
                                DMMessageBoxImage.Error,
                                false);
                        }
                    }));
                Environment.Exit((int)Constants.ExitCode.ExitError);
                Application.Current.Shutdown();
            }

            // The constructor subscribes this event, so the check passes and the worker thread
            // blocks until the setup exits. This stops StartInstallation from reporting completion
            // while the setup is still running.
            if (null != OrCADInstallationCompleteEvnt)
            {
                OrCADInstallationProcess.WaitForExit();
            }
        }

        /// <summary>
        /// To install the Allegro media.
        /// </summary>
        private void InstallAllegroMedia()
        {
            // This media uses a shorter header; it prefixes each kit name shown in the label.
            strInstallingDescHeader = "Installing: ";

            string strArgs = string.Empty;
            int WndHandle = 0;

            // Fetches the window handle on the UI thread, the same way as the other media method,
            // before building the DMHandle argument.
            Application.Current.Dispatcher.Invoke(
                    new Action(
                    () =>
                    {
                        IntPtr Handle = new WindowInteropHelper(this).Handle;
                        WndHandle = Handle.ToInt32();
                        Logger.WriteToLog(Handle.ToString() + " " + WndHandle);
                    }));

            if (GlobalVariables.bIsClientInstall)
            {
                strArgs = "/hide_progress /hide_splash DMHandle=\"" + WndHandle + "\" -Wrapper -client !Quiet=\"" + Utilities.GetSilentIniPath() + "\"";
            }
            else
            {
                strArgs = "/hide_progress /hide_splash DMHandle=\"" + WndHandle + "\" -Wrapper !Quiet=\"" + Utilities.GetSilentIniPath() + "\"";
            }

            ProcessStartInfo StartInfo = new ProcessStartInfo();
            StartInfo.Arguments = strArgs;
            StartInfo.CreateNoWindow = true;
            StartInfo.UseShellExecute = true;
            // With full media, the setup path comes from GlobalVariables only when bAllMediaFound
            // is set; otherwise this method returns without launching. Without full media, the
            // path is the downloaded media location plus the setup file name from Constants.
            if (GlobalVariables.bFullMediaFound)
            {
                if (GlobalVariables.bAllMediaFound)
                {
                    StartInfo.FileName = GlobalVariables.strAllegroSetupExePath;
                }
                else
                {
                    Logger.WriteToLog("Media Not Found at: " + GlobalVariables.strAllegroSetupExePath);
                    return;
                }
            }
            else
            {
                StartInfo.FileName = GlobalVariables.strDownloadedMediaLocation + Constants.INSTALLSHIELD_SETUP_EXE;
            }

            Logger.WriteToLog("Setup exe path: " + StartInfo.FileName);

            StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

            try
            {
                AllegroInstallationProcess = Process.Start(StartInfo);
                Logger.WriteToLog("Allegro Installation Start pid: " + AllegroInstallationProcess.Id.ToString());
            }
            catch (Exception ex)
            {
                Application.Current.Dispatcher.Invoke(
                    new Action(
                    () =>
                    {
                        Logger.WriteToLog("Wrapper Installing: Installer process return exception" + ex.Message);
                        if ((GlobalVariables.bSilentInstallation == false) && (GlobalVariables.bSilentQRQNInstallation == false))
                        {
                            DMMessageBox.Show(
                                ex.Message,
                                Constants.MESSAGEBOX_TITLE,
                                DMMessageBoxButton.OK,
                                DMMessageBoxImage.Error,
                                false);
                        }
                    }));
                Environment.Exit((int)Constants.ExitCode.ExitError);
                Application.Current.Shutdown();
            }

            // The worker blocks here until the setup exits, as in the other media method.
            if (null != AllegroInstallationCompleteEvnt)
            {
                AllegroInstallationProcess.WaitForExit();
            }
        }

        /// <summary>
        /// Install products.
        /// </summary>
        private void InstallOrCADAndAllegro()
        {
            // Two products each get half the bar. After the first setup returns, ProductsInstalled
            // rises to 1 and the component count restarts at 0 for the second.
            GlobalVariables.ProductsTobeInstalled = 2;
            // A launch is skipped once cancellation has begun. A cancel during the first setup
            // therefore kills it and stops the second one from starting.
            if (false == bIsCancellationStarted)
            {
                this.InstallOrCADMedia();
            }
            GlobalVariables.ProductsInstalled++;
            GlobalVariables.NumberOfComponentsInstalled = 0;
            if (false == bIsCancellationStarted)
            {
                this.InstallAllegroMedia();
            }
        }

        /// <summary>
        /// Install products.
        /// </summary>
        private void InstallAllegro()
        {
            // With a single product, the whole 0–100 bar belongs to the one setup.
            GlobalVariables.ProductsTobeInstalled = 1;
            if (false == bIsCancellationStarted)
            {
                this.InstallAllegroMedia();
            }
        }

        /// <summary>
        /// Install products.
        /// </summary>
        private void InstallOrCAD()
        {
            GlobalVariables.ProductsTobeInstalled = 1;
            if (false == bIsCancellationStarted)
            {
                this.InstallOrCADMedia();
            }
        }

        /// <summary>
        /// Checks the media type and do the appropriate action.
        /// </summary>
        private void StartInstallation()
        {
            // Runs on the worker thread. It installs, calls Utilities.PrepareUninstallation when
            // Utilities.CheckIfProductIsInstalled reports Constants.GUID_174 as installed, and
            // then reports completion.
            this.InstallAllegro();
            if (Utilities.CheckIfProductIsInstalled(Constants.GUID_174))
            {
                Utilities.PrepareUninstallation();
            }

            // A cancelled run never reports completion; that run ends through the cancellation
            // path instead.
            if ((null != this.InstallationCompleteEvnt) && (false == bIsCancellationStarted))
            {
                InstallationCompleteEvnt();
            }
        }

        #region Event Handling
        /// <summary>
        /// Allegro Installation Complete callback function to inform Allegro installation completed.
        /// </summary>
        private void AllegroInstallationComplete()
        {
            Application.Current.Dispatcher.Invoke(
                new Action(
                () =>
                {
                }));
        }

        /// <summary>
        /// OrCAD Installation Complete callback function to inform OrCAD Installation completed.
        /// </summary>
        private void OrCADInstallationComplete()
        {
            Application.Current.Dispatcher.Invoke(
                new Action(
                () =>
                {
                }));
        }

        /// <summary>
        /// Installation Complete callback function to inform installation completed.
        /// </summary>
        private void InstallationComplete()
        {
            // Called from the worker thread, so the bar, taskbar and dialog updates are marshalled
            // to the UI thread. Invoke blocks the worker until they finish.
            Application.Current.Dispatcher.Invoke(
                new Action(
                () =>
                {
                    pbStatus.Value = 100;

                    if ((GlobalVariables.bSilentInstallation) || (GlobalVariables.bSilentQRQNInstallation))
                    {
                        TaskbarItemInfo.ProgressValue = 1;
                    }
                    this.LaunchInstallerFinishDlg();
                }));
        }
        #endregion

        /// <summary>
        /// Launch Installer Finish Dialog after installation completed.
        /// </summary>
        private void LaunchInstallerFinishDlg()
        {
            // Interactive runs hand over to the finish dialog and close this window; if the dialog
            // fails to show, the error is logged and the window still closes. Silent runs end the
            // process with the success code.
            if ((GlobalVariables.bSilentInstallation == false) && (GlobalVariables.bSilentQRQNInstallation == false))
            {
                InstallationFinishDlg installingFinish = new InstallationFinishDlg();
                try
                {
                    installingFinish.Show();
                }
                catch (System.Exception ex)
                {
                    Logger.WriteToLog("LaunchInstallerFinishDlg " + ex.Message);
                }
                this.Close();
            }
            else
            {
                Environment.Exit((int)Constants.ExitCode.ExitSuccess);
                Application.Current.Shutdown();
            }
        }

        /// <summary>
        /// Event handler for clicking minimize button.
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="e">Mouse event.</param>
        private void Minimize_MouseLeftButtonClick(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Event handler for clicking close button.
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="e">Mouse event.</param>
        private void Close_MouseLeftButtonClick(object sender, RoutedEventArgs e)
        {
            // The close button always asks for confirmation first. Only the zero-component path in
            // WndProc cancels without asking.
            CancelInstallationAndExit(true);
        }

        /// <summary>
        /// To  cancel and exit the installation.
        /// </summary>
        private void CancelInstallationAndExit(bool bShowMsgBox = true)
        {
            // Any answer other than Yes returns here and leaves the installation running
            // untouched.
            if (bShowMsgBox)
            {
                if (DMMessageBox.Show(
                Constants.CANCEL_AND_EXIT_INSTALLATION,
                Constants.WINDOW_TITLE,
                DMMessageBoxButton.YesNo,
                DMMessageBoxImage.Question,
                false) != MessageBoxResult.Yes)
                {
                    return;
                }
            }

            // The timer stops before the wait text is set, so a pending tick cannot overwrite it.
            this.ProgressContentTimer.Stop();
            ProgressLabel.Content = "Please wait while we cancel Installation...this may take a few minutes";
            DisableCloseBtn();
            Logger.WriteToLog("Cancelling installation");
            // The flag is set before the setup processes are killed. When the worker's WaitForExit
            // returns, it finds the flag and skips any further launch and the completion callback,
            // and WndProc ignores further message-12 messages.
            bIsCancellationStarted = true;

            // Each setup's whole process tree is killed. A failure is logged, and the code still
            // waits for the process to exit and releases it. These waits run on the UI thread, so
            // the window stops responding until the processes end.
            if (this.OrCADInstallationProcess != null)
            {
                try
                {
                    KillProcessAndChildren(this.OrCADInstallationProcess.Id);
                }
                catch (System.Exception ex)
                {
                    Logger.WriteToLog("Exception occured while killing OrCAD Installation: " + ex.Message);
                }
                this.OrCADInstallationProcess.WaitForExit();
                this.OrCADInstallationProcess.Close();
            }
            if (this.AllegroInstallationProcess != null)
            {
                try
                {
                    KillProcessAndChildren(this.AllegroInstallationProcess.Id);
                }
                catch (System.Exception ex)
                {
                    Logger.WriteToLog("Exception occured while killing OrCAD Installation: " + ex.Message);
                }
                this.AllegroInstallationProcess.WaitForExit();
                this.AllegroInstallationProcess.Close();
            }

            Logger.WriteToLog("Installation Process Killed");

            // File cleanup runs on its own thread and finishes by raising the cancel event, which
            // exits the process.
            Thread deleteInstalledFilesThread = new Thread(new ThreadStart(DeleteInstalledFiles));
            deleteInstalledFilesThread.Start();
        }

        /// <summary>
        /// Kill the child process of allegro & orcad installaion process forcefully.
        /// </summary>
        /// <param name="pid"></param>
        static void KillProcessAndChildren(int pid)
        {
            // A zero id returns at once, so it never starts a WMI query or a kill.
            if (pid == 0)
            {
                return;
            }
            using ManagementObjectSearcher searcher = new ManagementObjectSearcher
                    ("Select * From Win32_Process Where ParentProcessID=" + pid);
            using ManagementObjectCollection moc = searcher.Get();
            // Children are found through WMI by parent id and killed depth first. Every descendant
            // found at query time is therefore killed before the process itself.
            foreach (ManagementObject mo in moc)
            {
                KillProcessAndChildren(Convert.ToInt32(mo["ProcessID"]));
            }
            // GetProcessById throws ArgumentException when the id no longer names a running
            // process, and that is ignored. Other exceptions reach the caller, which logs them.
            // WaitForExit after Kill makes sure the process is gone before control returns to the
            // parent level.
            try
            {
                Process proc = Process.GetProcessById(pid);
                Logger.WriteToLog("Killing Process ID:" + pid);
                proc.Kill();
                proc.WaitForExit();
            }
            catch (ArgumentException)
            {
                // Process already exited.
            }
        }

        /// <summary>
        /// To clear and uninstall the products after cancel is selected.
        /// </summary>
        private void DeleteInstalledFiles()
        {
            // Runs on the cancellation thread. It removes the installation directory and temporary
            // folder, copies the registry file through Utilities, then raises the cancel event.
            Utilities.DeleteInstallationDir();
            Utilities.DeleteTempFolder();
            Utilities.CopyRegFile();
            if (null != InstallationCancelCompleteEvnt)
            {
                InstallationCancelCompleteEvnt();
            }
        }

        /// <summary>
        /// Installation cancellation callback , invoked once the installation is cancelled.
        /// </summary>
        private void InstallationCancelledComplete()
        {
            Logger.WriteToLog("Cancellation done..exiting");
            // A cancelled run exits with the same success code as a completed silent run.
            Environment.Exit((int)Constants.ExitCode.ExitSuccess);
        }

        /// <summary>
        /// Delete the directories recursively.
        /// </summary>
        /// <param name="dirToDelete"></param>
        private void DeleteInstallationDir(string dirToDelete)
        {
            // Deletes depth first. Files are reset to Normal attributes because File.Delete
            // refuses read-only files, subdirectories are emptied by recursion, and the
            // non-recursive Directory.Delete then succeeds only on an empty directory. Any
            // exception is logged and ends this level, so its parent's delete then fails and logs
            // too.
            try
            {
                String[] files = System.IO.Directory.GetFiles(dirToDelete);
                String[] dirs = System.IO.Directory.GetDirectories(dirToDelete);

                foreach (String file in files)
                {
                    System.IO.File.SetAttributes(file, FileAttributes.Normal);
                    System.IO.File.Delete(file);
                }

                foreach (String dir in dirs)
                {
                    DeleteInstallationDir(dir);
                }

                System.IO.Directory.Delete(dirToDelete, false);
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("Exception occur while deleting files: " + ex.Message);
            }
        }

        /// <summary>
        /// To Minimize the window on mouse 'Left Button Up'.
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="e">Mouse event.</param>
        private void Minimize_MouseLeftButtonUP(object sender, MouseButtonEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Event handler for Installation Help Hyperlink command invoked.
        /// </summary>
        /// <param name="sender">sendor object.</param>
        /// <param name="e">Mouse event.</param>
        private void Hyperlink_RequestNavigateInstHelp(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            try
            {
                // The help URL comes from GlobalVariables; a failed launch is logged, not shown.
                Process.Start(GlobalVariables.INSTALLATION_HELP_URL);
            }
            catch (System.Exception ex)
            {
                Logger.WriteToLog("Error in launching Instalalltion Help: " + ex.Message);
            }
            finally
            {
                // Marking the request handled in finally stops further routing of the navigation,
                // whether or not the launch worked.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Event handler for System Requirement Hyperlink command invoked.
        /// </summary>
        /// <param name="sender">sendor object.</param>
        /// <param name="e">Mouse event.</param>
        private void Hyperlink_RequestNavigateSysReq(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            try
            {
                // Uses the same pattern as the help link, with the system requirements URL from
                // GlobalVariables.
                Process.Start(GlobalVariables.SYSTEM_REQUIREMENT_URL);
            }
            catch (System.Exception ex)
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
