using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;

namespace SyreRen
{
    /// <summary>
    /// Progress of the removal, or of the rollback to the previous version, of the installed product.
    /// The product's setup does the work and reports its progress with window messages.
    /// </summary>
    public partial class UninstallProducts : Window
    {
        private const int WM_SETTEXT = 12;
        private System.Windows.Threading.DispatcherTimer PreparingContentTimer;
        private string[] preparingText;
        private int preparingIndex = 0;
        private int WndHandle = 0;
        private bool bUninstallationStarted = false;

        public UninstallProducts()
        {
            InitializeComponent();

            TitleText.Text = GlobalVariables.bIsRollBack ? Constants.ROLLBACK_DLG_TITLE : Constants.UNINSTALLING_DLG_TITLE;
            ReleaseText.Text = Constants.RELEASE_TITLE;
            this.Title = Constants.WINDOW_TITLE;
            this.MouseDown += new MouseButtonEventHandler(Window_MouseDown);

            if (GlobalVariables.bIsRollBack)
            {
                preparingText = new string[] { Constants.PREPARING_ROLLBACK1, Constants.PREPARING_ROLLBACK2, Constants.PREPARING_ROLLBACK3, Constants.PREPARING_ROLLBACK4, Constants.PREPARING_ROLLBACK5 };
            }
            else
            {
                preparingText = new string[] { Constants.PREPARING_UNINSTALLATION1, Constants.PREPARING_UNINSTALLATION2, Constants.PREPARING_UNINSTALLATION3, Constants.PREPARING_UNINSTALLATION4, Constants.PREPARING_UNINSTALLATION5 };
            }
            PreparingContentTimer = new System.Windows.Threading.DispatcherTimer();
            PreparingContentTimer.Tick += new EventHandler(ChangePreparingContent);
            PreparingContentTimer.Interval = new TimeSpan(0, 0, GlobalVariables.PreparingContentTimer);
            PreparingContentTimer.Start();
        }

        private void ChangePreparingContent(object sender, EventArgs e)
        {
            ProgressLabel.Content = preparingText[preparingIndex++ % preparingText.Length];
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                this.DragMove();
            }
        }

        private void Minimize_MouseLeftButtonClick(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            source.AddHook(new HwndSourceHook(WndProc));

            // An unattended removal (silent ini with OnMaintenance=REMOVEALL) starts by itself.
            if (GlobalVariables.bSilentInstallation)
            {
                StartUninstallationProcess();
            }
        }

        /// <summary>
        /// Runs the product's setup that removes the product, or restores the previous version, on a worker thread.
        /// </summary>
        public void StartUninstallationProcess()
        {
            if (bUninstallationStarted)
            {
                return;
            }
            bUninstallationStarted = true;
            WndHandle = new WindowInteropHelper(this).EnsureHandle().ToInt32();

            string strArgs = GlobalVariables.SPB174UninstallCommandLineArgs.Trim();
            if (string.IsNullOrEmpty(strArgs))
            {
                strArgs = "/hide_progress /hide_splash -removeonly !Quiet=\"" + Utilities.GetSilentIniPath() + "\"";
            }
            strArgs += " DMHandle=\"" + WndHandle + "\"";
            if (GlobalVariables.bIsRollBack)
            {
                strArgs += " -rollback";
            }

            Thread worker = new Thread(() => RunSetup(strArgs));
            worker.Start();
        }

        private void RunSetup(string strArgs)
        {
            int exitCode = (int)Constants.ExitCode.ExitError;
            try
            {
                // The setup that installed the product keeps a copy of itself for its removal.
                string setupExe = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "InstallShield Installation Information"),
                                               Constants.GUID_174 + "\\" + Constants.DEFAULT_SETUP_FILE);
                Logger.WriteToLog("Setup exe path: " + setupExe + " " + strArgs);
                ProcessStartInfo StartInfo = new ProcessStartInfo(setupExe, strArgs);
                StartInfo.UseShellExecute = true;
                StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                using (Process setupProcess = Process.Start(StartInfo))
                {
                    setupProcess.WaitForExit();
                    exitCode = setupProcess.ExitCode;
                }
                Logger.WriteToLog((GlobalVariables.bIsRollBack ? "Rollback" : "Uninstallation") + " finished with exit code " + exitCode);
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("Uninstallation could not be started: " + ex.Message);
            }

            Application.Current.Dispatcher.Invoke(() => UninstallationCompleted(exitCode));
        }

        private void UninstallationCompleted(int exitCode)
        {
            PreparingContentTimer.Stop();
            if (!GlobalVariables.bSilentInstallation)
            {
                string strResult = exitCode == 0
                    ? (GlobalVariables.bIsRollBack ? "The previous version of " : "") + Constants.PRODUCT_NAME + (GlobalVariables.bIsRollBack ? " has been restored." : " has been removed.")
                    : "The " + (GlobalVariables.bIsRollBack ? "rollback" : "uninstallation") + " of " + Constants.PRODUCT_NAME + " did not complete. Refer to cdsdwmlog.txt for details.";
                DMMessageBox.Show(strResult, Constants.WINDOW_TITLE, DMMessageBoxButton.OK,
                                  exitCode == 0 ? DMMessageBoxImage.Information : DMMessageBoxImage.Error, false);
                if (GlobalVariables.bRebootMsgRequired &&
                    DMMessageBox.Show("The uninstallation of " + Constants.PRODUCT_NAME + " requires a reboot. Restart now?", Constants.WINDOW_TITLE,
                                      DMMessageBoxButton.YesNo, DMMessageBoxImage.Question, false) == MessageBoxResult.Yes)
                {
                    Process.Start("shutdown.exe", "-r -t 0");
                }
            }
            Environment.Exit(exitCode == 0 ? (int)Constants.ExitCode.ExitSuccess : (int)Constants.ExitCode.ExitError);
        }

        private void UpdateProgress(double dPercentage)
        {
            pbStatus.Value = Math.Min(100, dPercentage);
        }

        /// <summary>
        /// The messages of the product's setup, as InstallingWindow reads them, and the rollback messages.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == Constants.WM_USER)
            {
                switch ((int)wParam)
                {
                    case 1000:
                        PreparingContentTimer.Stop();
                        GlobalVariables.NumberOfFeaturesToBeUninstalled = (int)lParam;
                        GlobalVariables.NumberOfFeaturesUninstalled = 0;
                        Logger.WriteToLog("NumberOfFeaturesToBeUninstalled = " + GlobalVariables.NumberOfFeaturesToBeUninstalled);
                        break;

                    case INSTALLER_MSG.MSG_ROLLBACK_NUMBER_OF_FILES:
                        GlobalVariables.NumberOfFilesForRollback = (long)lParam;
                        Logger.WriteToLog("Files to roll back: " + GlobalVariables.NumberOfFilesForRollback);
                        break;
                }
            }

            if (msg == WM_SETTEXT)
            {
                switch ((int)wParam)
                {
                    case 1002:
                    case 1004:
                        PreparingContentTimer.Stop();
                        ProgressLabel.Content = System.Runtime.InteropServices.Marshal.PtrToStringAuto(lParam);
                        Logger.WriteToLog(ProgressLabel.Content.ToString());
                        if (!GlobalVariables.bActualFileRollBackStart && GlobalVariables.NumberOfFeaturesToBeUninstalled > 0)
                        {
                            GlobalVariables.NumberOfFeaturesUninstalled++;
                            UpdateProgress(GlobalVariables.NumberOfFeaturesUninstalled * 100.0 / GlobalVariables.NumberOfFeaturesToBeUninstalled);
                        }
                        break;

                    case INSTALLER_MSG.MSG_PREPARING_ROLLBACK:
                        PreparingContentTimer.Stop();
                        GlobalVariables.bActualFileRollBackStart = true;
                        GlobalVariables.NumberOfFilesRolledBack = 0;
                        ProgressLabel.Content = System.Runtime.InteropServices.Marshal.PtrToStringAuto(lParam);
                        Logger.WriteToLog(ProgressLabel.Content.ToString());
                        UpdateProgress(0);
                        break;

                    case INSTALLER_MSG.MSG_ROLLBACK_NUMBER_OF_FILES_SAVED:
                        GlobalVariables.NumberOfFilesRolledBack += 100;
                        if (GlobalVariables.NumberOfFilesForRollback > 0)
                        {
                            UpdateProgress(GlobalVariables.NumberOfFilesRolledBack * 100.0 / GlobalVariables.NumberOfFilesForRollback);
                        }
                        break;

                    case INSTALLER_MSG.MSG_ROLLBACK_COMPLETED:
                        GlobalVariables.bActualFileRollBackStart = false;
                        ProgressLabel.Content = System.Runtime.InteropServices.Marshal.PtrToStringAuto(lParam);
                        Logger.WriteToLog(ProgressLabel.Content.ToString());
                        UpdateProgress(100);
                        break;

                    case INSTALLER_MSG.MSG_REBOOT_REQUIRED:
                        GlobalVariables.bRebootMsgRequired = true;
                        break;

                    case 1099:
                        Logger.WriteToLog(System.Runtime.InteropServices.Marshal.PtrToStringAuto(lParam));
                        if (!GlobalVariables.bSilentInstallation)
                        {
                            DMMessageBox.Show(System.Runtime.InteropServices.Marshal.PtrToStringAuto(lParam), Constants.MESSAGEBOX_TITLE,
                                              DMMessageBoxButton.OK, DMMessageBoxImage.Error, false);
                        }
                        Environment.Exit((int)Constants.ExitCode.ExitError);
                        break;
                }
            }

            return IntPtr.Zero;
        }
    }
}
