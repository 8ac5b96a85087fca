/*
 * Drives one step of an installer wizard, where the user picks a per-user or all-users client
 * install, the firewall option, the server installation directory and a home directory. The
 * constructor fills the controls from GlobalVariables and limits the admin-only options. It then
 * fills both path boxes through a chain of fallbacks. The Next and Summary buttons both run
 * SaveBasicSettings first. That method checks the components file in the chosen server directory,
 * checks its release version, and reads its product list once to decide whether a footprint viewer
 * step follows. It then writes the choices back to GlobalVariables, after which the window opens
 * the next dialog and closes itself.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Diagnostics;

namespace SyreRen
{   
    /// <summary>
    /// Interaction logic for ClientInstallationDlg.xaml
    /// </summary>
    public partial class ClientInstallationDlg : Window
    {
        #region Constructors
        public ClientInstallationDlg()
        {
            InitializeComponent();

            Title = Constants.WINDOW_TITLE;
            TitleText.Text = Constants.CLIENT_SETTINGS_TITLE;
            ReleaseText.Text = Constants.RELEASE_TITLE;
            // The checkbox is set from the saved flag first, so the admin check below can still
            // clear it for users without rights.
            if (GlobalVariables.bAllowFirewall)
            {
                AllowFirewall.IsChecked = true;
            }
            else
            {
                AllowFirewall.IsChecked = false;
            }

            // The restriction applies only when both admin checks fail; if either one passes, the
            // all-users option and the firewall option stay available.
            if (!Utilities.IsUserAdministratorOnMachine() && !Utilities.CheckIfUserIsAdministrator())
            {
                AllUserRadioBtn.IsEnabled = false;
                AllUserRadioBtn.Foreground = System.Windows.Media.Brushes.Gray;
                AllowFirewall.IsEnabled = false;
                AllowFirewall.IsChecked = false;
            }

            // Any saved mode other than PerUser selects the all-users button.
            if (GlobalVariables.objSpbInstallationMode == SPB174InstallationMode.PerUser)
            {
                PerUserRadioBtn.IsChecked = true;
            }
            else
            {
                AllUserRadioBtn.IsChecked = true;
            }

            // SetPathsForInstallationAndHomeDir runs after the radio and checkbox setup and may
            // lock the server path box afterwards.
            ServerInstallationDirPath.Focus();
            SetPathsForInstallationAndHomeDir();
            MouseDown += Window_MouseDown;
        }
        #endregion

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only a left-button press starts DragMove, so the window can be moved by dragging it.
            if (e.ChangedButton == MouseButton.Left)
                DragMove();
        }

        private void BrowseServerInstallationFolderClick(object sender, RoutedEventArgs e)
        {
            Logger.WriteToLog("opening BrowseServerInstallationFolderClick");            
            using System.Windows.Forms.FolderBrowserDialog browserDlg = new System.Windows.Forms.FolderBrowserDialog();
            // The folder dialog opens at whatever the box currently holds.
            browserDlg.SelectedPath = ServerInstallationDirPath.Text;           
            System.Windows.Forms.DialogResult result = browserDlg.ShowDialog();

            // Only OK changes anything; on Cancel the box, tooltip and button state are left as
            // they were.
            switch (result)
            {
                case System.Windows.Forms.DialogResult.OK:
                    {
                        string rootPath = browserDlg.SelectedPath;    
                        ServerInstallationDirPath.Text = rootPath;                       
                        ServerInstallationDirPath.ToolTip = rootPath;
                        Logger.WriteToLog("Server Installation folder changed to " + ServerInstallationDirPath.Text);
                        EnableDisableNextInstallBtn();
                        return;
                    }
            }
        }

        private void ServerInstallationDirEntryBox_KeyUp(object sender, KeyEventArgs e)
        {
            EnableDisableNextInstallBtn();
        }

        private void EnableDisableNextInstallBtn()
        {
            // Only emptiness is checked here; whether the directory really holds a components file
            // is checked later by SaveBasicSettings. Both buttons always share one state.
            if (ServerInstallationDirPath.Text.Length == 0 ||
                HomeDirPath.Text.Length == 0)
            {
                ServerSettingNextBtn.IsEnabled = false;
                InstallationSummaryBtn.IsEnabled = false;
            }
            else
            {
                InstallationSummaryBtn.IsEnabled = true;
                ServerSettingNextBtn.IsEnabled = true;
            }
        }

        private void SetPathsForInstallationAndHomeDir()
        {
            // For an existing client install, the server path is locked but is still filled in
            // below.
            if (GlobalVariables.bIsExistingClientInstall)
            {
                ServerInstallationDirPath.IsEnabled = false;
                BrowseServerInstallationFolderBtn.IsEnabled = false;
            }

            // Precedence for the install directory: first the directory found for the GUID, then a
            // TARGET_DIR_PATH kept from earlier, then the computed default.
            string strInstallationPath = Utilities.GetInstallationDirectory(Constants.GUID_174);

            if (strInstallationPath != null)
            {
                ServerInstallationDirPath.Text = strInstallationPath;
            }
            else if (GlobalVariables.TARGET_DIR_PATH != string.Empty)
            {
                ServerInstallationDirPath.Text = GlobalVariables.TARGET_DIR_PATH;
            }
            else
            {
                SetDefaultInstallationDirPath();
            }

            // The home directory follows the same pattern. The HOME environment variable wins over
            // a saved HOME_DIR_PATH, which wins over the default.
            string strHomeDir = Environment.GetEnvironmentVariable("HOME");

            if (strHomeDir != null)
            {
                HomeDirPath.Text = strHomeDir;
            }
            else if (GlobalVariables.HOME_DIR_PATH != string.Empty)
            {
                HomeDirPath.Text = GlobalVariables.HOME_DIR_PATH;
            }
            else
            {
                SetDefaultHomeDirPath();
            }
        }

        private void SetDefaultInstallationDirPath()
        {
            string strWindowsPath = Environment.GetEnvironmentVariable("SystemRoot");
            // Only the drive letter of SystemRoot is used; for "C:\Windows" this is 'C'. No ":\"
            // is inserted here, unlike in SetDefaultHomeDirPath, so whatever follows the letter
            // comes from the constant. The result is also stored globally so later visits reuse
            // it.
            GlobalVariables.TARGET_DIR_PATH = strWindowsPath[0] + Constants.DEFAULT_LOCATION_FOR_INSTALLATION;
            ServerInstallationDirPath.Text = GlobalVariables.TARGET_DIR_PATH;
        }

        private void SetDefaultHomeDirPath()
        {
            string strWindowsPath = Environment.GetEnvironmentVariable("SystemRoot");
            // With SystemRoot "C:\Windows" this becomes "C:\" followed by the default home folder
            // constant.
            GlobalVariables.HOME_DIR_PATH = strWindowsPath[0] + ":\\" + Constants.DEFAULT_LOCATION_FOR_HOME_DIR;
            HomeDirPath.Text = GlobalVariables.HOME_DIR_PATH;
        }

        private void BrowseHomeFolderClick(object sender, RoutedEventArgs e)
        {
            Logger.WriteToLog("opening BrowseHomeFolder");
            using System.Windows.Forms.FolderBrowserDialog browserDlg = new System.Windows.Forms.FolderBrowserDialog();
            string strHomeDirEnvValue = Environment.GetEnvironmentVariable("HOME");

            // The warning appears only while the box still shows the HOME value. The dialog opens
            // afterwards regardless, since the message offers only OK.
            if (strHomeDirEnvValue != null && HomeDirPath.Text == strHomeDirEnvValue)
            {
                DMMessageBox.Show(Constants.HOME_ENV_CHANGE_WARNING, Constants.WINDOW_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Warning, false);                
            }

            browserDlg.SelectedPath = HomeDirPath.Text;
            System.Windows.Forms.DialogResult result = browserDlg.ShowDialog();
            switch (result)
            {
                case System.Windows.Forms.DialogResult.OK:
                    {
                        string rootPath = browserDlg.SelectedPath;
                        HomeDirPath.Text = rootPath;
                        HomeDirPath.ToolTip = rootPath;
                        Logger.WriteToLog("Home folder changed to " + HomeDirPath.Text);
                        EnableDisableNextInstallBtn();
                        return;
                    }
            }
        }

        private void HomeDirEntryBox_KeyUp(object sender, KeyEventArgs e)
        {
            EnableDisableNextInstallBtn();
        }

        private void ServerSettingNextBtnClickCB(object sender, RoutedEventArgs e)
        {
            //Save the settings
            if (SaveBasicSettings() == false)
                return;

            //Go to next dialog
            ShowNextDlg();
        }

        private bool SaveBasicSettings()
        {
            // Validation order matters. If the file is missing, nothing is written to
            // GlobalVariables. A failed version check comes after the paths are stored, so those
            // new paths stay saved. The mode and firewall choices are saved only after every check
            // passes.
            string strCompntsDatPath = Path.Combine(ServerInstallationDirPath.Text, GlobalVariables.strCompntsDatFileName);

            //verify the installation dir path
            if(!File.Exists(strCompntsDatPath))
            {
                DMMessageBox.Show(Constants.INVALID_SERVER_DIR, Constants.WINDOW_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, false);
                ServerInstallationDirPath.Focus();
                return false;
            }

            GlobalVariables.COMPONENTS_FILE_PATH = strCompntsDatPath;  
            GlobalVariables.HOME_DIR_PATH  = HomeDirPath.Text;
            GlobalVariables.strServerInstallationPath = ServerInstallationDirPath.Text;
            GlobalVariables.TARGET_DIR_PATH = ServerInstallationDirPath.Text;

            //verify the compnts.dat file
            bool bStatus = Utilities.VerifyCompntsDatRelVersion(GlobalVariables.COMPONENTS_FILE_PATH, "17.4");
            // A version mismatch stops the wizard here. The message names the server path, not the
            // file.
            if (bStatus == false)
            {
                DMMessageBox.Show(String.Format(Constants.UNCOMPATIBLE_VERSION, GlobalVariables.strServerInstallationPath), Constants.WINDOW_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Information, false);
                return false;
            }
                        
            //check the products in compnts.dat file
            if (!HideShowFootPrintDlg())
            {
                return false;
            }
            // If neither radio button is checked, the saved mode keeps its previous value.
            if (PerUserRadioBtn.IsChecked == true)
            {
                GlobalVariables.objSpbInstallationMode = SPB174InstallationMode.PerUser;
            }
            else if (AllUserRadioBtn.IsChecked == true)
            {
                GlobalVariables.objSpbInstallationMode = SPB174InstallationMode.AllUser;
            }

            if (AllowFirewall.IsChecked == true)
            {
                GlobalVariables.bAllowFirewall = true;
            }
            else
            {
                GlobalVariables.bAllowFirewall = false;
            }

            // The silent INI file is created only when bIsSilentIniCreated is not already set.
            if (!GlobalVariables.bIsSilentIniCreated)
            {
                Utilities.CreateSilentINIFile();
            }
            return true;
        }

        private void ShowNextDlg()
        {
            // ShowFootPrintDlg was decided by HideShowFootPrintDlg during SaveBasicSettings. If it
            // is set, the footprint viewer comes before the license input step.
            if (GlobalVariables.ShowFootPrintDlg)
            {
                FootPrintViewer footPrintViewerDlg = new FootPrintViewer();
                try
                {
                    footPrintViewerDlg.Show();
                }
                catch (Exception ex)
                {
                    Logger.WriteToLog("FootPrintViewer " + ex.Message);
                }
            }
            else
            {
                LicenseInputDlg licenseInputDlg = new LicenseInputDlg();
                try
                {
                    licenseInputDlg.Show();
                }
                catch (Exception ex)
                {
                    Logger.WriteToLog("LicenseInputDlg" + ex.Message);
                }
            }
            // This window closes in both branches, even when Show threw and the error was only
            // logged.
            Close();
        }

        private bool HideShowFootPrintDlg()
        {
            //if the compnts dat file is already read then no need to read it again
            if (GlobalVariables.bIsCmpntsDatRead == false)
            {
                GlobalVariables.bReadingCompDatFile = true;
                string[] strAllContents = Utilities.ReadSilentIniFile(GlobalVariables.COMPONENTS_FILE_PATH);
                // When the read returns null, bIsCmpntsDatRead stays false, so the next Next or
                // Summary click tries the read again.
                if (strAllContents == null)
                {
                    DMMessageBox.Show(String.Format(Constants.CLIENT_INSTALL_PROD_NOT_FOUND, ServerInstallationDirPath.Text), Constants.WINDOW_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Warning, false);
                    ServerInstallationDirPath.Focus();
                    return false;
                }

                // The contents and '=' are passed to SplitString. The loop below also tolerates a
                // null result, which simply means no products.
                GlobalVariables.strProductsInCmpntsDat = Utilities.SplitString(strAllContents, '=');
                Logger.WriteToLog("Products Found In Compnts dat file:");
                for (int iCount = 0; GlobalVariables.strProductsInCmpntsDat != null && iCount < GlobalVariables.strProductsInCmpntsDat.Length; iCount++)
                {
                    Logger.WriteToLog(GlobalVariables.strProductsInCmpntsDat[iCount]);

                    // This is a substring match against four product names. The first hit sets the
                    // flag and ends the scan. Nothing here resets the flag to false.
                    if (GlobalVariables.strProductsInCmpntsDat[iCount].Contains("Allegro Design Authoring CIS") ||
                        GlobalVariables.strProductsInCmpntsDat[iCount].Contains("OrCAD Capture CIS") ||
                        GlobalVariables.strProductsInCmpntsDat[iCount].Contains("OrCAD PCB Designer") || 
                        GlobalVariables.strProductsInCmpntsDat[iCount].Contains("OrCAD PSpice Designer"))
                    {
                        Logger.WriteToLog("Client Installation: CIS product found in compnts.dat file: " + GlobalVariables.strProductsInCmpntsDat[iCount]);
                        GlobalVariables.ShowFootPrintDlg = true;
                        break;
                    }
                }
            }
            // The flag is set even when no product matched, so a negative result is cached as
            // well.
            GlobalVariables.bIsCmpntsDatRead = true;
            return true;
        }

        /// <summary>
        /// Going back saves none of this page's settings.
        /// </summary>
        private void ServerSettingBacktBtnClickCB(object sender, RoutedEventArgs e)
        {
            LicenseAgreementDlg licAgreementDlg = new LicenseAgreementDlg();
            try
            {
                licAgreementDlg.Show();
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("License page not shown as it can be accept by command line: " + ex.Message);
            }
            Close();
        }

        private void Minimize_MouseLeftButtonClick(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void Close_MouseLeftButtonClick(object sender, RoutedEventArgs e)
        {
            // Closing ends the whole installer process with exit code 0 instead of closing only
            // this window.
            Environment.Exit(0);
            System.Windows.Application.Current.Shutdown();
        }

        private void Hyperlink_RequestNavigateInstHelp(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                // The URL is started as a separate process. A failure is only logged.
                System.Diagnostics.Process.Start(GlobalVariables.INSTALLATION_HELP_URL);
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("Error in launching Instalalltion Help: " + ex.Message);
            }
            finally
            {
                // Handled is set in finally, so the hyperlink's own navigation is suppressed
                // whether or not the launch succeeded.
                e.Handled = true;
            }
        }

        private void Hyperlink_RequestNavigateSysReq(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                // Same pattern as the installation help link, for the system requirements URL.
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
        /// Runs the same validation as Next. It then opens the summary directly, skipping the
        /// footprint and license steps whatever ShowFootPrintDlg says.
        /// </summary>
        private void WrapperInstallationSummaryBtnClickCB(object sender, RoutedEventArgs e)
        {
            //Save the settings
            if (SaveBasicSettings() == false)
                return;

            InstallationSummaryDlg installationSummaryDlg = new InstallationSummaryDlg();
            try
            {
                Logger.WriteToLog("launching InstallationSummaryDlg");
                installationSummaryDlg.Show();
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("Can't launch InstallationSummaryDlg: " + ex.Message);
            }
            Close();
        }
    }
}
