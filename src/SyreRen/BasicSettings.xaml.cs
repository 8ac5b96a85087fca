/*
 * Runs the installer's basic settings page, where the user picks a per-user or all-users install
 * plus the installation and home directories. Starting values come from the registry, any
 * response-file values already held in GlobalVariables, or environment-based defaults. Next,
 * Custom and Back write the choices into GlobalVariables and the silent INI file, open the
 * following dialog and close this window; Next and Custom validate the paths first, Back does not.
 * Shared flags such as bBasicSettingsLaunched, bUsingDefaultHome and
 * BasicSettingsLaunchedThroughMaintenance decide which controls are enabled and when the home path
 * may be reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Forms;
using System.IO;

namespace SyreRen
{
    public partial class BasicSettings : Window
    {
        #region Constructor

        /// <summary>
        /// InitializeComponent must run first because InitializeDefaultData reads and writes the
        /// named controls it creates; the MouseDown hook lets the window be dragged from anywhere.
        /// </summary>
        public BasicSettings()
        {
            InitializeComponent();
            InitializeDefaultData();
            this.MouseDown += Window_MouseDown;
        }

        #endregion

        #region Functions

         /// <summary>
         /// To set default values in UI
         /// </summary>
        private void InitializeDefaultData()
        {
            Title = Constants.WINDOW_TITLE;
            TitleText.Text = Constants.BASIC_SETTINGS_TITLE;
            ReleaseText.Text = Constants.RELEASE_TITLE;

            //Always install for owner's login
            if (!Utilities.IsUserAdministratorOnMachine() && !Utilities.CheckIfUserIsAdministrator())
            {
                // The all-users option is greyed out only when both administrator checks fail; the
                // radio selection below still follows the saved installation mode.
                AllUserRadioBtn.IsEnabled = false;
                AllUserRadioBtn.Foreground = System.Windows.Media.Brushes.Gray;
            }

            // Any mode other than PerUser checks the all-users button. This selection is made
            // before the paths are set, because SetDefaultHomeDirPath reads OnlyMeRadioBtn to
            // choose between an APPDATA-based and a drive-root-based home directory.
            if (GlobalVariables.objSpbInstallationMode == SPB174InstallationMode.PerUser)
            {
                OnlyMeRadioBtn.IsChecked = true;
            }
            else
            {
                AllUserRadioBtn.IsChecked = true;
            }

            //Disable these options when response file option is select from maintenance
            if (GlobalVariables.BasicSettingsLaunchedThroughMaintenance)
            {
                // In the maintenance flow the install mode is fixed, so both radio buttons are
                // locked even if the administrator check above left one enabled.
                AllUserRadioBtn.IsEnabled = false;
                AllUserRadioBtn.Foreground = System.Windows.Media.Brushes.Gray;
                OnlyMeRadioBtn.IsEnabled = false;
                OnlyMeRadioBtn.Foreground = System.Windows.Media.Brushes.Gray;
            }

            CustomInstallationBtn.IsEnabled = true;
            // Paths are filled in before bBasicSettingsLaunched is raised, and the radio click
            // handlers check that flag before they reset the home directory.
            SetPathsForInstallationAndHomeDir();

            //To limit default home directory setting
            GlobalVariables.bBasicSettingsLaunched = true;
            
        }

        private void SetDefaultInstallationDirPath()
        {
            // Only the first character of SystemRoot is used as the drive letter (for example 'C'
            // from C:\Windows). The constant is appended directly after that letter with no
            // separator added here, and the result is stored in the global as well as shown.
            string SystemDrive = System.Environment.GetEnvironmentVariable("SystemRoot");
            GlobalVariables.TARGET_DIR_PATH = SystemDrive[0] + Constants.DEFAULT_LOCATION_FOR_INSTALLATION;
            InstallationDirPath.Text = GlobalVariables.TARGET_DIR_PATH;
        }

        //this function sets default Home Dir Path (if Home Var is not set)

        private void SetDefaultHomeDirPath(bool bHomeDirNullCheck = true)
        {
            // The default is applied when HOME is unset, when HOME is not an existing directory,
            // or when the caller passes false to force it. If HOME is valid and the check is on,
            // the method changes nothing.
            String HomeDir = System.Environment.GetEnvironmentVariable("HOME");

            //Invalid or Null Home Variable
            if (HomeDir == null || ValidateHomeEnvVar(HomeDir) == false || bHomeDirNullCheck == false)
            {
                string SystemDrive = System.Environment.GetEnvironmentVariable("SystemRoot");
                string DriveLetter = SystemDrive[0].ToString();

                // Per-user installs place the home directory under the user's APPDATA folder;
                // all-users installs place it at the system drive root, e.g. "C" becomes "C:\"
                // before being combined with the default folder name.
                if (OnlyMeRadioBtn.IsChecked == true)
                {
                    GlobalVariables.HOME_DIR_PATH = System.IO.Path.Combine(System.Environment.GetEnvironmentVariable("APPDATA"), Constants.DEFAULT_LOCATION_FOR_HOME_DIR);

                }
                else
                {
                    DriveLetter = DriveLetter + ":\\";
                    GlobalVariables.HOME_DIR_PATH = System.IO.Path.Combine(DriveLetter, Constants.DEFAULT_LOCATION_FOR_HOME_DIR);
                }

                // The text box and HOME_DIR_PATH are kept the same here; later,
                // SetDirPathsAndDiskSpace copies the text box back into the global.
                HomeDirPath.Text = GlobalVariables.HOME_DIR_PATH;
                            
            }
        }

        /// <summary>
        /// Set installation directory and home directory path
        /// </summary>
        private void SetPathsForInstallationAndHomeDir()
        {
            //Disable Installation and Home directory textbox and browse button
            if (GlobalVariables.BasicSettingsLaunchedThroughMaintenance)
            {
                // In the maintenance flow the directories are already fixed, so both text boxes
                // and both browse buttons are disabled.
                InstallationDirPath.IsEnabled = false;
                BrowseInstallationFolderBtn.IsEnabled = false;

                HomeDirPath.IsEnabled = false;
                HomeDirBtn.IsEnabled = false;
            }

            //Check registry for Installation directory
            String InstallationPath = Utilities.GetInstallationDirectory(Constants.GUID_174);

            if (InstallationPath != null)
            {
                InstallationDirPath.Text = InstallationPath;
            }
            //From silent ini file if response file is provided
            else if (GlobalVariables.TARGET_DIR_PATH != String.Empty)
            {
                InstallationDirPath.Text = GlobalVariables.TARGET_DIR_PATH;
            }
            else //Set default installation directory
            {
                SetDefaultInstallationDirPath();
            }

            // The home directory is resolved after the installation directory, with its own rules.
            SetHomeDirPath();

        }
        /// <summary>
        /// Functions set home dir path according to rules. This function is called once during session
        /// </summary>

        private void SetHomeDirPath()
        {

            // A non-empty HOME_DIR_PATH at this point came from a response file or an earlier
            // visit. It is used only if the directory exists; otherwise the default is forced and
            // the error shows HomeDirPath.Text, which by then holds the replacement default.
            if (GlobalVariables.HOME_DIR_PATH != String.Empty)
            {
                if (ValidateHomeEnvVar(GlobalVariables.HOME_DIR_PATH))
                {
                    HomeDirPath.Text = GlobalVariables.HOME_DIR_PATH;
                }
                else
                {
                    SetDefaultHomeDirPath(false);
                    //Display warning message of invalid HOME_DIR from response file
                    DMMessageBox.Show(String.Format(Constants.INVALID_HOME_ENV_VALUE, HomeDirPath.Text), Constants.WINDOW_TITLE,
                     DMMessageBoxButton.OK, DMMessageBoxImage.Error, false);
                }

            }
            else
            {
                // With no stored value, the default is used only when HOME is missing or invalid;
                // with a valid HOME the text box keeps the text it already has.
                SetDefaultHomeDirPath();
            }
                    
                }


        /// <summary>
        /// To disable next button, if either of dir path is empty
        /// </summary>
        private void EnableDisableNextAndCustomInstallBtn()
        {
            // Next, Custom and Back are enabled or disabled together, based only on whether either
            // text box is empty; path validity is checked later.
            if (InstallationDirPath.Text.Length == 0 ||
                HomeDirPath.Text.Length == 0)
            {
                BasicSettingNextBtn.IsEnabled = false;
                CustomInstallationBtn.IsEnabled = false;
                BasicSettingBacktBtn.IsEnabled = false;
            }
            else
            {
                BasicSettingNextBtn.IsEnabled = true;
                CustomInstallationBtn.IsEnabled = true;
                BasicSettingBacktBtn.IsEnabled = true;
            }
        }

        /// <summary>
        /// The text boxes are copied into the globals first because ValidateDirAndDiskSpace and the
        /// Utilities checks read the globals. Returns false when a validation fails or the user
        /// declines the overwrite prompt, so the caller stays on this page.
        /// </summary>
        private bool SetDirPathsAndDiskSpace()
        {
            GlobalVariables.TARGET_DIR_PATH = InstallationDirPath.Text;
            GlobalVariables.HOME_DIR_PATH = HomeDirPath.Text;

            if (!ValidateDirAndDiskSpace()) return false;

            //Prompt warning on installation directory change, in case of fresh install.
            if (!Utilities.CheckIfProductIsInstalled(Constants.GUID_174) && !GlobalVariables.bIsClientInstall &&
                     File.Exists(Path.Combine(GlobalVariables.TARGET_DIR_PATH, GlobalVariables.strCompntsDatFileName))
                )
            {
                MessageBoxResult Result = DMMessageBox.Show(Constants.DIR_CONTAINS_PREVIOUS_INSTALLATION, Constants.WINDOW_TITLE,
                       DMMessageBoxButton.YesNo, DMMessageBoxImage.Question, false);

                if (Result == MessageBoxResult.No)
                {
                    return false;
                }

            }

            return true;
        }


        /// <summary>
        /// Function which handles the data before going to license agreement
        /// or custom settings window
        /// </summary>
        /// <param name="bNext"></param>
        private void SaveDataForNextBackBtnClick(bool bNext = false)
        {
            //Create silent ini file if not existed
            //This is to ensure if multiple instances of product manager is launched
            //It should not delete old silentInstall.ini file (causes dangling options to show in custom page)
            if (!GlobalVariables.bIsSilentIniCreated)
            {
                // bIsSilentIniCreated keeps a second pass through this page from recreating the
                // INI file and losing options already written to it.
                Utilities.CreateSilentINIFile();
            }

            if (bNext)
            {
                //Updating default product selection
                GlobalVariables.SelectedProducts = new Dictionary<string, bool>();
                // Next resets the product selection to three fixed keys, all selected, and writes
                // them to the INI. Custom and Back pass false, which leaves any existing selection
                // untouched.
                GlobalVariables.SelectedProducts.Add("Allegro Products", true);
                GlobalVariables.SelectedProducts.Add("Allegro EDM Products", true);
                GlobalVariables.SelectedProducts.Add("OrCAD Products", true);

                Utilities.UpdateProductsInSilentINIFile();
            }

            //To validate flow for license input
            GlobalVariables.LicenseInputLaunchedThroughbasic = true;

            //Updating installation option
            if (OnlyMeRadioBtn.IsChecked == true)
            {
                // The install mode is stored both in the global, which later dialogs and this page
                // read on reopen, and in the INI's State/ALLUSERS key.
                GlobalVariables.objSpbInstallationMode = SPB174InstallationMode.PerUser;
                Utilities.UpdateSilentINIFile("State", "ALLUSERS", "NO");
            }
            else
            {
                GlobalVariables.objSpbInstallationMode = SPB174InstallationMode.AllUser;
                Utilities.UpdateSilentINIFile("State", "ALLUSERS", "YES");
            }
        }

        #endregion

        #region EventHandlers

        /// <summary>
        /// Basic Setting Next Button Event Handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BasicSettingNextBtnClickCB(object sender, RoutedEventArgs e)
        {
            // When custom installation was already chosen earlier, Next takes the same path as the
            // Custom button: validate, save, then open the custom settings page.
            if (GlobalVariables.bCustomInstallation == true)
            {
                PerformCustomBtnAction();
                return;
            }

            // On validation failure the user stays here; the messages have already been shown by
            // the validation code.
            if (!SetDirPathsAndDiskSpace()) return;

            if(!GlobalVariables.BasicSettingsLaunchedThroughMaintenance)
            {
                // Outside maintenance the INI is created again here before IKNOWBEST is written;
                // SaveDataForNextBackBtnClick then skips creation if bIsSilentIniCreated is set.
                Utilities.CreateSilentINIFile();
            }
            Utilities.UpdateSilentINIFile("State", "IKNOWBEST", "YES");

            //Function to handle the data before going to license agreement
            SaveDataForNextBackBtnClick(true);

            //To show the License Input
            LicenseInputDlg InputLicense = new LicenseInputDlg();

            // A failure to show the next dialog is only logged, and this window closes anyway.
            try
            {
                InputLicense.Show();
            }
            catch (Exception Ex)
            {
                Logger.WriteToLog("BasicSettingNextBtnClickCB launching License Input Dialog: " + Ex.Message);
            }
            this.Close();
        }

        /// <summary>
        /// Returns true only for a non-empty path naming an existing directory; a null path fails
        /// the existence check. Any failure is logged with the rejected value.
        /// </summary>
        private bool ValidateHomeEnvVar(String strHomeVar)
        {
            if ((strHomeVar != String.Empty) && (Directory.Exists(strHomeVar)))
            {
                return true;
            }
            else
            {
                Logger.WriteToLog("Invalid Home Var path: " + strHomeVar);
                return false;
            }
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, which shows an error, focuses
        /// the offending text box and returns false. Path.GetPathRoot("D:\Tools") gives "D:\", so a
        /// path on a missing drive fails here; a relative path gets an empty root and is rejected
        /// too.
        /// </summary>
        private bool ValidateDirAndDiskSpace()
        {
            //To check,if valid drive is provided
            if (GlobalVariables.TARGET_DIR_PATH == String.Empty || !Directory.Exists(Path.GetPathRoot(GlobalVariables.TARGET_DIR_PATH)))
            {
                DMMessageBox.Show(Constants.INVALID_INSTALLTION_DIRECTORY + " " + GlobalVariables.TARGET_DIR_PATH, Constants.WINDOW_TITLE,
                     DMMessageBoxButton.OK, DMMessageBoxImage.Error, false);
                Logger.WriteToLog("Invalid Installation directory: " + GlobalVariables.TARGET_DIR_PATH);
                InstallationDirPath.Focus();
                return false;
            }

            // A missing target directory is created now, so it stays on disk even if a later check
            // fails. Access denial gets the write-permission message; any other failure gets the
            // generic invalid-directory message.
            if (!Directory.Exists(GlobalVariables.TARGET_DIR_PATH))
            {
                try
                {
                    Directory.CreateDirectory(GlobalVariables.TARGET_DIR_PATH);
                }
                catch (UnauthorizedAccessException Unauth)
                {
                    DMMessageBox.Show(String.Format(Constants.NO_WRITE_PERMISSION_ON_INSTALLTION_DIRECTORY, 
                        GlobalVariables.TARGET_DIR_PATH), Constants.WINDOW_TITLE,
                    DMMessageBoxButton.OK, DMMessageBoxImage.Error, false);
                    Logger.WriteToLog("User does not have write permission on selected installation directory: " + GlobalVariables.TARGET_DIR_PATH + " " + Unauth.Message);
                    InstallationDirPath.Focus();
                    return false;
                }
                catch (Exception Ex)
                {
                    DMMessageBox.Show(Constants.INVALID_INSTALLTION_DIRECTORY + " " + GlobalVariables.TARGET_DIR_PATH, Constants.WINDOW_TITLE,
                     DMMessageBoxButton.OK, DMMessageBoxImage.Error, false);
                    Logger.WriteToLog("Invalid Installation directory: " + GlobalVariables.TARGET_DIR_PATH + " " + Ex.Message);
                    InstallationDirPath.Focus();
                    return false;
                }
            }

            //To check if user has write permission on the location file
            if (!Utilities.CheckIfUserHasWritePermissions(GlobalVariables.TARGET_DIR_PATH))
            {
                DMMessageBox.Show(String.Format(Constants.NO_WRITE_PERMISSION_ON_INSTALLTION_DIRECTORY,
                    GlobalVariables.TARGET_DIR_PATH), Constants.WINDOW_TITLE,
                   DMMessageBoxButton.OK, DMMessageBoxImage.Error, false);
                Logger.WriteToLog("User does not have write permission on selected installation directory: " + GlobalVariables.TARGET_DIR_PATH);
                InstallationDirPath.Focus();
                return false;
            }

            //To check if home directory is valid
            if (GlobalVariables.HOME_DIR_PATH == String.Empty || !Directory.Exists(Path.GetPathRoot(GlobalVariables.HOME_DIR_PATH)))
            {
                DMMessageBox.Show(Constants.INVALID_HOME_DIRECTORY + " " + GlobalVariables.HOME_DIR_PATH, Constants.WINDOW_TITLE,
                      DMMessageBoxButton.OK, DMMessageBoxImage.Error, false);
                Logger.WriteToLog("Invalid Home directory: " + GlobalVariables.HOME_DIR_PATH);
                HomeDirPath.Focus();
                return false;
            }

            double dSpaceNeeded;
            // When space is short, the shown requirement is MediaSize divided by 1024³ and
            // multiplied by 2.5, rounded to two decimals; e.g. 4294967296 gives 4 × 2.5 = 10. The
            // user can still go on by answering Yes.
            if (!Utilities.CheckIfDriveHasEnoughSpace())
            {
                dSpaceNeeded = GlobalVariables.MediaSize / (1024.0 * 1024 * 1024) * 2.5;
                dSpaceNeeded = Math.Round(dSpaceNeeded, 2);

                // The maintenance message takes only the size; the fresh-install message also
                // takes the window title and installation media. Any answer other than Yes returns
                // false.
                if(GlobalVariables.bIsMaintenanceMode)
                {
                    if (DMMessageBox.Show(String.Format(Constants.NOT_ENOUGH_SPACE_AVAILABLE_INSTALLATION_DIR_MAINTENANCE_MODE, dSpaceNeeded.ToString()), Constants.WINDOW_TITLE,
                        DMMessageBoxButton.YesNo, DMMessageBoxImage.Question, false) != MessageBoxResult.Yes)
                    {
                        return false;
                    }
                }
                else
                {
                    if (DMMessageBox.Show(String.Format(Constants.NOT_ENOUGH_SPACE_AVAILABLE_INSTALLATION_DIR,
                        Constants.WINDOW_TITLE, dSpaceNeeded.ToString(), GlobalVariables.strInstallationMedia), Constants.WINDOW_TITLE,
                        DMMessageBoxButton.YesNo, DMMessageBoxImage.Question, false) != MessageBoxResult.Yes)
                    {
                        return false;
                    }
                }

                
            }

            return true;
        }

        /// <summary>
        /// Basic Setting Back Button Event Handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BasicSettingBacktBtnClickCB(object sender, RoutedEventArgs e)
        {

            //Function to handle the data before going back
            SaveDataForNextBackBtnClick(false);

            //To Go back and show the option page when selecting basic installation
            if (GlobalVariables.BasicSettingsLaunchedThroughMaintenance)
            {
                MaintenanceDlg Maintenance = new MaintenanceDlg();
                try
                {
                    Maintenance.Show();
                }
                catch (Exception Ex)
                {
                    Logger.WriteToLog("Maintenance page not shown due to exception occur at BasicSettingBacktBtnClickCB: " + Ex.Message);
                }
            }
            else
            {
                //To show the License  
                LicenseAgreementDlg Licence = new LicenseAgreementDlg();
                try
                {
                    Licence.Show();
                }
                catch (Exception Ex)
                {
                    Logger.WriteToLog("License page not shown due to exception occur at BasicSettingBacktBtnClickCB: " + Ex.Message);
                }
            }
            this.Close();
        }

        /// <summary>
        /// Exits the application
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Close_MouseLeftButtonClick(object sender, RoutedEventArgs e)
        {
            // Environment.Exit ends the process at once with exit code 0.
            System.Environment.Exit(0);
            System.Windows.Application.Current.Shutdown();

        }

        // On press of window, drags the window    
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only a left-button press starts a drag; DragMove must be called while that button is
            // down.
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
            {
                this.DragMove();
            }
        }

        /// <summary>
        /// Basic Setting Custom Button Event Handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CustomSettingtBtnClickCB(object sender, RoutedEventArgs e)
        {
            PerformCustomBtnAction();
        }

        /// <summary>
        /// Custom validates the directories the same way as Next, then saves with bNext false, so
        /// the product selection is not reset before the custom page opens.
        /// </summary>
        private void PerformCustomBtnAction()
        {
            if (!SetDirPathsAndDiskSpace()) return;

            //Function to handle the data before going to custom settings
            SaveDataForNextBackBtnClick();

            //To show Custom Setting
            CustomSettings CustomSetting = new CustomSettings();
            try
            {
                CustomSetting.Show();
            }
            catch (Exception Ex)
            {
                Logger.WriteToLog("Custom page not shown due to exception occur at CustomSettingtBtnClickCB: " + Ex.Message);
            }
            this.Close();
        }
        //Closing Basic settings page and loading Custom Setting page
        /// <summary>
        /// To enable/disable next and custom installation button accordingly
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectAllegroCheckBox_Click(object sender, RoutedEventArgs e)
        {
            // The checkbox handlers only re-run the button enable check, which looks at the two
            // directory text boxes.
            EnableDisableNextAndCustomInstallBtn();
        }
        /// <summary>
        /// To enable/disable next and custom installation button accordingly
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectOrCADCheckBox_Click(object sender, RoutedEventArgs e)
        {
            EnableDisableNextAndCustomInstallBtn();
        }
        // To minimize the basic setting dlg
        private void Minimize_MouseLeftButtonClick(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void BrowseInstallationFolderClick(object sender, RoutedEventArgs e)
        {
            Logger.WriteToLog("opening BrowseInstallationFolder");

            using FolderBrowserDialog dialog = new FolderBrowserDialog();
            // The dialog opens at the current text; a cancelled dialog leaves the path, tooltip
            // and buttons unchanged.
            dialog.SelectedPath = this.InstallationDirPath.Text;
            DialogResult result = dialog.ShowDialog();
            switch (result)
            {
                case System.Windows.Forms.DialogResult.OK:
                    String path = dialog.SelectedPath;
                    InstallationDirPath.Text = path;
                    InstallationDirPath.ToolTip = path;
                    Logger.WriteToLog("Installation folder changed to " + InstallationDirPath.Text);
                    EnableDisableNextAndCustomInstallBtn();
                    break;
                default:
                    break;
            }
        }

        // Selecting and setting new home directory
        private void BrowseHomeFolderClick(object sender, RoutedEventArgs e)
        {
            Logger.WriteToLog("opening BrowseHomeFolder");

            // The warning appears when the text box still equals the HOME environment variable,
            // and it is shown before the dialog opens, so it appears even if the user cancels.
            String HomeDir = System.Environment.GetEnvironmentVariable("HOME");
            if ((HomeDir != null) && (HomeDirPath.Text == HomeDir))
            {
                //To show warning whenever HOME variable is getting changed
                DMMessageBox.Show(Constants.HOME_ENV_CHANGE_WARNING, Constants.WINDOW_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Warning, false);
            }

            using FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.SelectedPath = this.HomeDirPath.Text;
            DialogResult result = dialog.ShowDialog();
            switch (result)
            {
                case System.Windows.Forms.DialogResult.OK:
                    String path = dialog.SelectedPath;
                    HomeDirPath.Text = path;
                    HomeDirPath.ToolTip = path;
                    Logger.WriteToLog("Home folder changed to " + HomeDirPath.Text);
                    // Once a home folder is picked here, the radio handlers no longer replace it
                    // with a default; typed edits go only through the KeyUp handler and do not
                    // clear this flag.
                    GlobalVariables.bUsingDefaultHome = false; //prevent from populating default HOME value
                    EnableDisableNextAndCustomInstallBtn();
                    break;
                default:
                    break;
            }
        }
        //Enable/disable next, custom installation buttons if something is typed in the home directory textbox
        private void HomeDirEntryBox_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Both KeyUp handlers fire after each key, so clearing a box disables navigation
            // immediately.
            EnableDisableNextAndCustomInstallBtn();
        }
        //Enable/disable next, custom installation buttons if something is typed in the installation directory textbox
        private void InstallationDirEntryBox_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            EnableDisableNextAndCustomInstallBtn();
        }

        private void Hyperlink_RequestNavigateInstHelp(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            try
            {
                // Exceptions from starting the help link are logged; marking the event handled in
                // finally stops the Hyperlink from navigating on its own whether or not the launch
                // worked.
                System.Diagnostics.Process.Start(GlobalVariables.INSTALLATION_HELP_URL);
            }
            catch (Exception Ex)
            {
               Logger.WriteToLog("Error in launching Instalalltion Help: " + Ex.Message);
            }
            finally
            {
                e.Handled = true;
            }
        }

        private void Hyperlink_RequestNavigateSysReq(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            try
            {
                // Same launch-and-log pattern as the installation help link, using the system
                // requirements address from GlobalVariables.
                System.Diagnostics.Process.Start(GlobalVariables.SYSTEM_REQUIREMENT_URL);
            }
            catch (Exception Ex)
            {
                Logger.WriteToLog("Error in launching System Requirement: " + Ex.Message);
            }
            finally
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Called when OnlyMe button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnlyMeRadioBtnClicked(object sender, RoutedEventArgs e)
        {
            // Switching mode recomputes the home path only while it is still a default and after
            // initialization finished. SetDefaultHomeDirPath is called with its check on, so a
            // valid HOME variable leaves the path as it is.
            if (OnlyMeRadioBtn.IsChecked == true && GlobalVariables.bUsingDefaultHome == true
                   && GlobalVariables.bBasicSettingsLaunched == true)
            {
                SetDefaultHomeDirPath();
            }
        }
    
        private void AllUserRadioBtnClicked(object sender, RoutedEventArgs e)
        {
            // Mirrors the per-user handler, so a default home path moves between the APPDATA
            // location and the drive-root location as the mode changes.
            if (AllUserRadioBtn.IsChecked == true && GlobalVariables.bUsingDefaultHome == true
                && GlobalVariables.bBasicSettingsLaunched == true)
            {
                SetDefaultHomeDirPath();
            }
        }
        #endregion
    }
}
